/*
 * Serialized inside Body. All six fields are strings, so a null one is left out of the message.
 * Unlike the other request classes, it has no property for an xmlns attribute.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    /// <summary>
    /// Request body that cancels a ticket. Its element name must stay identical to the one in Body.
    /// </summary>
    [XmlRoot(ElementName = "ZCancelarTicketSAU", Namespace = "http://pi.example/")]
    public class ZCancelarTicketSAU
    {
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Commerce { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entity { get; set; }
        /// <summary>
        /// TicketNumber is a string, while ZCActualizarTicketSAU sends num_ticket as an int, so the
        /// number must be turned into text before it is set here.
        /// </summary>
        [XmlElement(ElementName = "num_ticket", Namespace = "http://pi.example/")]
        public string TicketNumber { get; set; }
        [XmlElement(ElementName = "observaciones", Namespace = "http://pi.example/")]
        public string Description { get; set; }
        [XmlElement(ElementName = "fechor", Namespace = "http://pi.example/")]
        public string Fechor { get; set; }
        [XmlElement(ElementName = "firma", Namespace = "http://pi.example/")]
        public string Firm { get; set; }
    }
}
