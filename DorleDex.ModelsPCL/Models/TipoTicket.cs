/*
 * Maps one tipo_ticket element, the item type of Zc_tiposticketsau.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "tipo_ticket")]
    public class TipoTicket
    {
        [XmlElement(ElementName = "id_tipo_ticket")]
        public int Id { get; set; }
        [XmlElement(ElementName = "descri_tipo_ticket")]
        public string Name { get; set; }
        /// <summary>
        /// The subtype, service and category ids stay strings here, but ZCrearTicketSAU takes them
        /// as int, so they must be parsed when copied into a request.
        /// </summary>
        [XmlElement(ElementName = "id_subtipo_ticket")]
        public string SubId { get; set; }
        [XmlElement(ElementName = "servicio")]
        public string ServiceId { get; set; }
        [XmlElement(ElementName = "categoria")]
        public string CategoryId { get; set; }
        [XmlElement(ElementName = "descri_subtipo_ticket")]
        public string ShortName { get; set; }
    }
}
