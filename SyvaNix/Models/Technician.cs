namespace SyvaNix.Models
{
    /// <summary>
    /// A technician of the bank, as the shop checks him by his code.
    /// </summary>
    public class Technician
    {
        public string Id { get; set; }
        public string FullName { get; set; }
        public string Identification { get; set; }
        public string Phone { get; set; }
        public string Photo { get; set; }
    }
}
