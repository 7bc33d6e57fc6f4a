/*
 * Maps the ZCNuevaOrdenResponse element in the service namespace. The ZCNuevaOrdenResult child is
 * read whole as one string, with no further structure.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models.Responses
{
    [XmlRoot(ElementName = "ZCNuevaOrdenResponse", Namespace = "http://pi.example/")]
    public class ZcNuevaOrdenResponse
    {
        [XmlElement(ElementName = "ZCNuevaOrdenResult", Namespace = "http://pi.example/")]
        public string ZcNuevaOrdenResult { get; set; }
        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
    }
}
