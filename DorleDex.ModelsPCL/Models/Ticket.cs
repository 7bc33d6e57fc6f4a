/*
 * Maps one ticket element, the item type of Zc_tickets_comercio.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "ticket")]
    public class Ticket
    {
        /// <summary>
        /// num_ticket, estado and tipo_ticket must be integers or deserialization fails.
        /// fechor_etapa stays raw text and is not parsed as a date.
        /// </summary>
        [XmlElement(ElementName = "num_ticket")]
        public int NumTicket { get; set; }
        [XmlElement(ElementName = "estado")]
        public int Status { get; set; }
        [XmlElement(ElementName = "descri_etapa")]
        public string Description { get; set; }
        [XmlElement(ElementName = "descri_tipo_ticket")]
        public string DescriptionTypeTicket { get; set; }
        [XmlElement(ElementName = "tipo_ticket")]
        public int Typeticket { get; set; }
        [XmlElement(ElementName = "fechor_etapa")]
        public string Date { get; set; }
    }
}
