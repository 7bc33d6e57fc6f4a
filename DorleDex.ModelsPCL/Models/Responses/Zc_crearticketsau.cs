/*
 * Innermost ticket creation response. Every field, including the ticket number, is kept as a
 * string, so no value here can fail to parse.
 */
using System.Xml.Serialization;

namespace DorleDex.ModelsPCL.Models.Responses
{
    [XmlRoot(ElementName = "zc_crearticketsau", Namespace = "http://pi.example/")]
    public class Zc_crearticketsau
    {
        /// <summary>
        /// num_ticket stays text here, unlike the int NumTicket used by Ticket and
        /// ZCActualizarTicketSAU.
        /// </summary>
        [XmlElement(ElementName = "num_ticket", Namespace = "http://pi.example/")]
        public string num_ticket { get; set; }
        [XmlElement(ElementName = "respuesta_automatica", Namespace = "http://pi.example/")]
        public string respuesta_automatica { get; set; }
        [XmlElement(ElementName = "texto_respuesta_automatica", Namespace = "http://pi.example/")]
        public string texto_respuesta_automatica { get; set; }
        [XmlElement(ElementName = "resultado", Namespace = "http://pi.example/")]
        public string resultado { get; set; }
        [XmlElement(ElementName = "msg_error", Namespace = "http://pi.example/")]
        public string msg_error { get; set; }
    }
}
