/*
 * Maps the zc_terminales_comercio response; resultado, msg_error and cont_regs stay as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_terminales_comercio")]
    public class Zc_terminales_comercio
    {
        [XmlElement(ElementName = "resultado")]
        public string Resultado { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
        [XmlElement(ElementName = "cont_regs")]
        public string Cont_regs { get; set; }
        /// <summary>
        /// Each terminal sibling becomes one Terminal item; no wrapper element is used.
        /// </summary>
        [XmlElement(ElementName = "terminal")]
        public List<Terminal> Terminales { get; set; }
    }
}
