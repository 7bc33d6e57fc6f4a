/*
 * Describes one incidence: Pid, terminal model, type id and name, user, description, and status as
 * both text and code. It also carries visit and survey flags, a date and optional image bytes.
 */
using System;

namespace ViewModels
{
    public class IncidenceViewModel
    {
        public string Pid { get; set; }

        public string ModelId { get; set; }

        public int TypeId { get; set; }

        public string IncidenceTypeName { get; set; }
        
        public int UserId { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public int StatusCode { get; set; }

        public bool Visit { get; set; }

        public bool IsCompleteSurvey { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Image stays null when no image is set.
        /// </summary>
        public byte[] Image { get; set; }
    }
}
