namespace SyvaNix.Models
{
    /// <summary>
    /// A new incidence, or more information for the one named by PID; the photo and the audio
    /// note travel as bytes.
    /// </summary>
    public class Incidence
    {
        public string PID { get; set; }
        public string Description { get; set; }
        public int Incidencia { get; set; }
        public int IncidenceType { get; set; }
        public string ModelTpv { get; set; }
        public byte[] Image { get; set; }
        public byte[] Audio { get; set; }
    }
}
