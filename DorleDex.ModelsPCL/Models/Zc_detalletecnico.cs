/*
 * Maps the zc_detalletecnico response into flat string fields, so no element here can fail to
 * parse, and a missing one is left null.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models
{
    [XmlRoot(ElementName = "zc_detalletecnico")]
    public class Zc_detalletecnico
    {
        /// <summary>
        /// Contact fields are copied as received, with no formatting or checking of phone, postal
        /// code or email.
        /// </summary>
        [XmlElement(ElementName = "nombre")]
        public string Name { get; set; }
        [XmlElement(ElementName = "dir")]
        public string Adrress { get; set; }
        [XmlElement(ElementName = "pob")]
        public string City { get; set; }
        [XmlElement(ElementName = "prov")]
        public string Province { get; set; }
        [XmlElement(ElementName = "cp")]
        public string PostalCode { get; set; }
        [XmlElement(ElementName = "telf1")]
        public string Phone1 { get; set; }
        [XmlElement(ElementName = "telf2")]
        public string Phone2 { get; set; }
        [XmlElement(ElementName = "e_mail")]
        public string Email { get; set; }
        /// <summary>
        /// resultado and msg_error are text and are not interpreted here.
        /// </summary>
        [XmlElement(ElementName = "resultado")]
        public string Result { get; set; }
        [XmlElement(ElementName = "msg_error")]
        public string Msg_error { get; set; }
    }
}
