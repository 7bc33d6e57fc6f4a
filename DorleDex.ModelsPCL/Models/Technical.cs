/*
 * Plain set of five string fields, with no XML mapping attributes.
 */
namespace DorleDex.ModelsPCL.Models
{
    public class Technical
    {
        public string ID { get; set; }
        public string Image { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public string PhoneNumber { get; set; }
    }
}
