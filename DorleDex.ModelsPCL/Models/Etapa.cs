/*
 * Maps one etapa element. The stage time arrives as text and is turned into a DateTime only when
 * asked for.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "etapa")]
    public class Etapa
    {
        [XmlElement(ElementName = "accion")]
        public int Action { get; set; }
        [XmlElement(ElementName = "descri_accion")]
        public string ActionDescription { get; set; }
        /// <summary>
        /// fechor_etapa is kept as a string. StageDateTime parses it with the invariant culture on
        /// every read, and it throws if the text is null or not a valid date.
        /// </summary>
        [XmlElement(ElementName = "fechor_etapa")]
        public string StageDate { get; set; }
        [XmlElement(ElementName = "descri_etapa")]
        public string StageDescription { get; set; }
        /// <summary>
        /// StageDate read as a date, to put stages in order.
        /// </summary>
        [XmlIgnore]
        public DateTime StageDateTime => DateTime.Parse(StageDate, CultureInfo.InvariantCulture);
    }
}
