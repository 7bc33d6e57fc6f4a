/*
 * Pairs a numeric reason id with its display name.
 */
namespace ViewModels
{
    public class TechnicalAttentionReasonViewModel
    {
        public int Id { get; set; }

        // Descripcion del motivo
        public string Name { get; set; }
    }
}
