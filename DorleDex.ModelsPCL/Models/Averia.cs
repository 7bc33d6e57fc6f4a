/*
 * Maps one averia element: cod_averia must parse as an int, and descri_averia is kept as text.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "averia")]
    public class Averia
    {
        [XmlElement(ElementName = "cod_averia")]
        public int Id { get; set; }
        [XmlElement(ElementName = "descri_averia")]
        public string ShortName { get; set; }
    }
}
