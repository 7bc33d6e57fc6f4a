using ViewModels;

namespace SyvaNix.Models
{
    /// <summary>
    /// A flexi-payment plan with the amounts the simulator works out for it.
    /// </summary>
    public class FlexiPayment : FlexiPaymentViewModel
    {
        public string TpvCodeString { get; set; }
        public string ImportMensualClient { get; set; }
        public string ImportMensualCommerce { get; set; }
    }
}
