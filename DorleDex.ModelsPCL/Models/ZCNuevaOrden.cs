/*
 * Request payload that Body carries as the ZCNuevaOrden element in the service namespace. Every
 * field is a string or a byte array, so XmlSerializer leaves out any field that is null, and no
 * element is forced into the message.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ZCNuevaOrden", Namespace = "http://pi.example/")]
    public class ZCNuevaOrden
    {
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Comercio { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entidad { get; set; }
        [XmlElement(ElementName = "tipo_orden", Namespace = "http://pi.example/")]
        public string Tipo_orden { get; set; }
        [XmlElement(ElementName = "incidencia", Namespace = "http://pi.example/")]
        public string Incidencia { get; set; }
        /// <summary>
        /// num_serie has the same element name that Terminal.Id is read from, and it is sent as
        /// text.
        /// </summary>
        [XmlElement(ElementName = "num_serie", Namespace = "http://pi.example/")]
        public string Num_serie { get; set; }
        [XmlElement(ElementName = "observaciones", Namespace = "http://pi.example/")]
        public string Observaciones { get; set; }
        /// <summary>
        /// Image and audio are written as base64 text only when they are set.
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
