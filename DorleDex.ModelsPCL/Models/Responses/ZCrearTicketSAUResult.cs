/*
 * Middle layer of the ticket creation response, holding only the zc_crearticketsau element; it is
 * null when that element is absent.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models.Responses
{
    [XmlRoot(ElementName = "ZCrearTicketSAUResult", Namespace = "http://pi.example/")]
    public class ZCrearTicketSAUResult
    {
        [XmlElement(ElementName = "zc_crearticketsau", Namespace = "http://pi.example/")]
        public Zc_crearticketsau ZcCrearticketsau { get; set; }
    }
}
