/*
 * Maps a get_fecha element; its fechor child is kept as unparsed text.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "get_fecha")]
    public class GetFecha
    {
        [XmlElement(ElementName = "fechor")]
        public string Fechor { get; set; }
    }
}
