/*
 * Maps the zc_detalleticketsau response. The class name is lower case, but XmlSerializer matches
 * on the XML root name, not the class name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_detalleticketsau")]
    public class zc_detalleticketsau
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        [XmlElement(ElementName = "estado")]
        public string Status { get; set; }
        [XmlElement(ElementName = "tipo_ticket")]
        public string TypeTicket { get; set; }
        [XmlElement(ElementName = "fechor_recepcion")]
        public string Date { get; set; }
        [XmlElement(ElementName = "descri_ult_etapa")]
        public string Description { get; set; }
        /// <summary>
        /// Stages come from repeated etapa elements with no wrapper; Etapa's StageDateTime parses
        /// each stage time when it is read.
        /// </summary>
        [XmlElement(ElementName = "etapa")]
        public List<Etapa> Stages { get; set; }
        [XmlElement(ElementName = "resultado")]
        public string Result { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Error { get; set; }
    }
}
