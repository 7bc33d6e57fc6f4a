/*
 * Maps the zc_averias_comunes response; its status fields stay as text, and cont_regs is not
 * parsed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_averias_comunes")]
    public class Zc_averias_comunes
    {
        [XmlElement(ElementName = "resultado")]
        public string Resultado { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
        [XmlElement(ElementName = "cont_regs")]
        public string Cont_regs { get; set; }
        /// <summary>
        /// averia items repeat directly under the root, with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "averia")]
        public List<Averia> Averias { get; set; }
    }
}
