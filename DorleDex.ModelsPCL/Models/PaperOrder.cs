/*
 * Plain data class with no XML mapping. Applicant is nullable, while the other numeric fields
 * default to zero.
 */
using System;

namespace DorleDex.ModelsPCL.Models
{
    public class PaperOrder
    {
        public int ID { get; set; }
        public int PID { get; set; }
        public int Product { get; set; }
        public string ProductName { get; set; }
        public int? Applicant { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
