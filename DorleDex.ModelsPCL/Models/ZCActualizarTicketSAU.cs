/*
 * Request payload that Body carries as the ZCActualizarTicketSAU element. Unlike the order
 * requests, it has no image or audio fields.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ZCActualizarTicketSAU", Namespace = "http://pi.example/")]
    public class ZCActualizarTicketSAU
    {
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Comercio { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entidad { get; set; }
        /// <summary>
        /// num_ticket is an int here, so it is always written, as 0 if unset, while null string
        /// fields are left out.
        /// </summary>
        [XmlElement(ElementName = "num_ticket", Namespace = "http://pi.example/")]
        public int NumTicket { get; set; }
        [XmlElement(ElementName = "observaciones", Namespace = "http://pi.example/")]
        public string Observaciones { get; set; }
        [XmlElement(ElementName = "fechor", Namespace = "http://pi.example/")]
        public string Fechor { get; set; }
        [XmlElement(ElementName = "firma", Namespace = "http://pi.example/")]
        public string Firm { get; set; }
        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
    }
}
