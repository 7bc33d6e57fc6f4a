/*
 * Maps the zc_ordenes_comercio response; resultado, msg_error and cont_regs stay as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_ordenes_comercio")] 
    public class Zc_ordenes_comercio
    {
        [XmlElement(ElementName = "resultado")]
        public string Resultado { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
        [XmlElement(ElementName = "cont_regs")]
        public string Cont_regs { get; set; }
        /// <summary>
        /// Each reg_orden sibling becomes one Reg_orden item; no wrapper element is used.
        /// </summary>
        [XmlElement(ElementName = "reg_orden")]
        public List<Reg_orden> Reg_orden { get; set; }
    }
}
