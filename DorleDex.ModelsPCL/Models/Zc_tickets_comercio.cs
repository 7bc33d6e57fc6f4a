/*
 * Maps the zc_tickets_comercio response; resultado, msg_error and cont_regs stay as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_tickets_comercio")]
    public class Zc_tickets_comercio
    {
        [XmlElement(ElementName = "resultado")]
        public string Resultado { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
        [XmlElement(ElementName = "cont_regs")]
        public string Cont_regs { get; set; }
        /// <summary>
        /// Each ticket sibling becomes one Ticket item, with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "ticket")]
        public List<Ticket> Tickets { get; set; }
    }
}
