/*
 * Maps one reg_orden entry. Most fields stay as text, but two are typed, and deserialization fails
 * if their content does not parse.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "reg_orden")]
    public class Reg_orden
    {
        [XmlElement(ElementName = "num_orden")]
        public string Num_orden { get; set; }
        [XmlElement(ElementName = "fecha_hora")]
        public string Date { get; set; }
        [XmlElement(ElementName = "descri_modelo")]
        public string Descri_modelo { get; set; }
        [XmlElement(ElementName = "descri_inc_indicada")]
        public string Descri_inc_indicada { get; set; }
        [XmlElement(ElementName = "descri_estado")]
        public string Descri_estado { get; set; }
        /// <summary>
        /// prevision_visita accepts only true, false, 1 or 0.
        /// </summary>
        [XmlElement(ElementName = "prevision_visita")]
        public bool prevision_visita { get; set; }
        /// <summary>
        /// cod_estado must be an integer; if the element is missing, the value stays 0.
        /// </summary>
        [XmlElement(ElementName = "cod_estado")]
        public int cod_estado { get; set; }
    }
}
