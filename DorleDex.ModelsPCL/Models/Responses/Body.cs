/*
 * Maps the Body element of a SOAP envelope for XmlSerializer, with one property per expected
 * response element and its namespace; an element absent from the reply leaves its property null.
 */
using System.Xml;
using System.Xml.Serialization;


namespace DorleDex.ModelsPCL.Models.Responses
{
    /// <summary>
    /// Clase que contiene la respuesta de un web service
    /// </summary>
    [XmlRoot (Namespace = "http://schemas.xmlsoap.org/soap/envelope/", ElementName = "Body")]
    public class Body
    {

        [XmlElement (Namespace = "http://pi.branolio.net/", ElementName = "ZCNuevaOrdenResponse")]
        public ZcNuevaOrdenResponse ZcNuevaOrdenResponse { get; set; }

        [XmlElement (Namespace = "http://pi.branolio.net/", ElementName = "ZCrearTicketSAUResponse")]
        public ZCrearTicketSAUResponse ZCrearTicketSauResponse { get; set; }

    }
}
