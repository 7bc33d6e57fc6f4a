/*
 * Maps the zc_tiposticketsau response: repeated tipo_ticket elements with no wrapper become
 * TypeList, and resultado and msg_error stay as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_tiposticketsau")]
    public class Zc_tiposticketsau
    {
        [XmlElement(ElementName = "tipo_ticket")]
        public List<TipoTicket> TypeList { get; set; }
        [XmlElement(ElementName = "resultado")]
        public string Result { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
    }
}
