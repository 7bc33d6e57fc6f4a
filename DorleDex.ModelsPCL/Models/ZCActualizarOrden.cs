/*
 * Request payload that Body carries as the ZCActualizarOrden element in the service namespace. All
 * its fields are strings or byte arrays, so XmlSerializer leaves out any field that is null.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ZCActualizarOrden", Namespace = "http://pi.example/")]
    public class ZCActualizarOrden
    {
        /// <summary>
        /// comercio, entidad and orden_int are strings, so numeric identifiers must be turned into
        /// text by the caller.
        /// </summary>
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Comercio { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entidad { get; set; }
        [XmlElement(ElementName = "orden_int", Namespace = "http://pi.example/")]
        public string Orden_int { get; set; }
        [XmlElement(ElementName = "observaciones", Namespace = "http://pi.example/")]
        public string Observaciones { get; set; }
        /// <summary>
        /// Image and audio bytes are written as base64 text; a null array leaves the element out.
        /// </summary>
        [XmlElement(ElementName = "imagen", Namespace = "http://pi.example/")]
        public byte[] Imagen { get; set; }
        [XmlElement(ElementName = "audio", Namespace = "http://pi.example/")]
        public byte[] Audio { get; set; }
        /// <summary>
        /// fechor and firma are plain strings; no date format or signature is worked out here.
        /// </summary>
        [XmlElement(ElementName = "fechor", Namespace = "http://pi.example/")]
        public string Fechor { get; set; }
        [XmlElement(ElementName = "firma", Namespace = "http://pi.example/")]
        public string Firm { get; set; }
        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
    }
}
