/*
 * Request payload that Body carries as the ZCrearTicketSAU element in the service namespace. The
 * four classification fields are int, so XmlSerializer always writes them, as 0 when unset, while
 * null strings and byte arrays are left out.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ZCrearTicketSAU", Namespace = "http://pi.example/")]
    public class ZCrearTicketSAU
    {
        [XmlElement(ElementName = "comercio", Namespace = "http://pi.example/")]
        public string Commerce { get; set; }
        [XmlElement(ElementName = "entidad", Namespace = "http://pi.example/")]
        public string Entity { get; set; }
        [XmlElement(ElementName = "tipo_ticket", Namespace = "http://pi.example/")]
        public int Type_ticket { get; set; }
        /// <summary>
        /// TipoTicket reads elements of these names as strings, so those values must be parsed to
        /// int before they can be assigned here.
        /// </summary>
        [XmlElement(ElementName = "subtipo_ticket", Namespace = "http://pi.example/")]
        public int Subtype_ticket { get; set; }
        [XmlElement(ElementName = "servicio", Namespace = "http://pi.example/")]
        public int ServiceId { get; set; }
        [XmlElement(ElementName = "categoria", Namespace = "http://pi.example/")]
        public int CategoryId { get; set; }
        [XmlElement(ElementName = "texto_consulta", Namespace = "http://pi.example/")]
        public string QueryText { get; set; }
        /// <summary>
        /// Attachments are sent as base64 text.
        /// </summary>
        [XmlElement(ElementName = "imagen", Namespace = "http://pi.example/")]
        public byte[] Imagen { get; set; }
        [XmlElement(ElementName = "audio", Namespace = "http://pi.example/")]
        public byte[] Audio { get; set; }
        [XmlElement(ElementName = "fechor", Namespace = "http://pi.example/")]
        public string Fechor { get; set; }
        [XmlElement(ElementName = "firma", Namespace = "http://pi.example/")]
        public string Firm { get; set; }
    }
}
