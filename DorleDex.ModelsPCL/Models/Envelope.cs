/*
 * Outer SOAP 1.1 envelope that wraps a Body for XmlSerializer.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Envelope
    {
        [XmlElement(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Body Body { get; set; }
        /// <summary>
        /// These three map to the xmlns:xsi, xmlns:xsd and xmlns:soap declarations on the envelope.
        /// Each value that is set becomes the URI bound to that prefix, and a null one is left out.
        /// </summary>
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }
        [XmlAttribute(AttributeName = "xsd", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsd { get; set; }
        [XmlAttribute(AttributeName = "soap", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Soap { get; set; }
    }
}
