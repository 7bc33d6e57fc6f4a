/*
 * Pairs a numeric incidence type id with its short name.
 */
namespace ViewModels
{
    public class IncidenceTypeViewModel
    {
        public int Id { get; set; }
        public string ShortName { get; set; }
    }
}
