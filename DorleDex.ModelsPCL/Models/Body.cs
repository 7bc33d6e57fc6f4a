/*
 * Holds the payload of a SOAP 1.1 body, with one property per request type, all in the same
 * service namespace. XmlSerializer leaves out null properties, so a body carries only the requests
 * that were set.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Body
    {
        /// <summary>
        /// Inside Body, the element name and namespace that get written come from these XmlElement
        /// attributes. A class's own XmlRoot only counts when that class is serialized on its own.
        /// </summary>
        [XmlElement(ElementName = "ZCNuevaOrden", Namespace = "http://pi.example/")]
        public ZCNuevaOrden ZCNuevaOrden { get; set; }
        [XmlElement(ElementName = "ZCCancelarOrden", Namespace = "http://pi.example/")]
        public ZCCancelarOrden ZCCancelarOrden { get; set; }
        /// <summary>
        /// These names must match the root names of their classes exactly.
        /// </summary>
        [XmlElement(ElementName = "ZCancelarTicketSAU", Namespace = "http://pi.example/")]
        public ZCancelarTicketSAU ZCancelarTicketSAU { get; set; }
        [XmlElement(ElementName = "ZCActualizarOrden", Namespace = "http://pi.example/")]
        public ZCActualizarOrden ZCActualizarOrden { get; set; }
        [XmlElement(ElementName = "ZCrearTicketSAU", Namespace = "http://pi.example/")]
        public ZCrearTicketSAU ZCrearTicketSAU { get; set; }
        [XmlElement(ElementName = "ZCActualizarTicketSAU", Namespace = "http://pi.example/")]
        public ZCActualizarTicketSAU ZCActualizarTicketSAU { get; set; }
    }
}
