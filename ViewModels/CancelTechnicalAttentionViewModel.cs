/*
 * Pairs a numeric attention ticket with a cancellation reason string.
 */
namespace ViewModels
{
    public class CancelTechnicalAttentionViewModel
    {
        public int AttentionTicket { get; set; }
        public string ReasonCancellation { get; set; }
    }
}
