/*
 * Body holding one Incidence, read under the property name Incidence.
 */
namespace SyvaNix.Models
{
    public class CreateIncidenceResponse
    {
        public Incidence Incidence { get; set; }
    }
}
