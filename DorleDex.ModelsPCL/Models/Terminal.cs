/*
 * Maps one terminal element; num_serie becomes the string Id.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "terminal")]
    public class Terminal
    {
        [XmlElement(ElementName = "num_serie")]
        public string Id { get; set; }
        [XmlElement(ElementName = "descri_marca")]
        public string Brand { get; set; }
        [XmlElement(ElementName = "descri_modelo")]
        public string Name { get; set; }
        /// <summary>
        /// id_modelo must fit a short, from -32768 to 32767, or deserialization fails.
        /// </summary>
        [XmlElement(ElementName = "id_modelo")]
        public short TpvModelId { get; set; }
    }
}
