/*
 * Outer response element; the ticket creation details sit two levels down, in
 * ZCrearTicketSAUResult and then its zc_crearticketsau child.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models.Responses
{
    [XmlRoot(ElementName = "ZCrearTicketSAUResponse", Namespace = "http://pi.example/")]
    public class ZCrearTicketSAUResponse
    {
        [XmlElement(ElementName = "ZCrearTicketSAUResult", Namespace = "http://pi.example/")]
        public ZCrearTicketSAUResult ZCrearTicketSauResult { get; set; }
    }
}
