/*
 * Request payload that Body carries as the ZCCancelarOrden element in the service namespace. It
 * has the same fields as ZCActualizarOrden, plus motivo_cancelacion.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ZCCancelarOrden", Namespace = "http://pi.example/")]
    public class ZCCancelarOrden
    {
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Comercio { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entidad { get; set; }
        /// <summary>
        /// orden_int is a string, so an order number has to be turned into text before it is set.
        /// </summary>
        [XmlElement(ElementName = "orden_int", Namespace = "http://pi.example/")]
        public string Orden_int { get; set; }
        [XmlElement(ElementName = "motivo_cancelacion", Namespace = "http://pi.example/")]
        public string Motivo_cancelacion { get; set; }
        [XmlElement(ElementName = "observaciones", Namespace = "http://pi.example/")]
        public string Observaciones { get; set; }
        /// <summary>
        /// Both byte arrays are sent as base64 text, so each one grows the message by about a third
        /// more than its own size; a null array leaves the element out.
        /// </summary>
        [XmlElement(ElementName = "imagen", Namespace = "http://pi.example/")]
        public byte[] Imagen { get; set; }
        [XmlElement(ElementName = "audio", Namespace = "http://pi.example/")]
        public byte[] Audio { get; set; }
        [XmlElement(ElementName = "fechor", Namespace = "http://pi.example/")]
        public string Fechor { get; set; }
        [XmlElement(ElementName = "firma", Namespace = "http://pi.example/")]
        public string Firm { get; set; }
        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
    }
}
