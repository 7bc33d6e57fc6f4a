/*
 * Maps the zc_detalleincidencia response: header fields as text, followed by a list of etapa
 * stages.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_detalleincidencia")]
    public class Zc_detalleincidencia
    {
        /// <summary>
        /// num_orden is kept as the string Pid.
        /// </summary>
        [XmlElement(ElementName = "num_orden")]
        public string Pid { get; set; }
        [XmlElement(ElementName = "estado")]
        public string Status { get; set; }
        [XmlElement(ElementName = "fechor_recepcion")]
        public string ReceptionDate { get; set; }
        [XmlElement(ElementName = "descri_ult_etapa")]
        public string StageDescription { get; set; }
        [XmlElement(ElementName = "resultado")]
        public string Result { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
        /// <summary>
        /// etapa elements appear as siblings with no wrapper. Each Etapa can be put in order by its
        /// StageDateTime, which parses on read.
        /// </summary>
        [XmlElement(ElementName = "etapa")]
        public List<Etapa> Stages { get; set; }
    }
}
