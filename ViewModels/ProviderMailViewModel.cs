/*
 * Groups shipping information, the product list, and the commerce id and name for a provider mail.
 */
using System.Collections.Generic;

namespace ViewModels
{
    public class ProviderMailViewModel
    {
        public ConsumableOrderShipmentViewModel ShippingInformation { get; set; }
        public List<ProductViewModel> ProductList { get; set; }
        public string CommerceId { get; set; }
        public string CommerceName { get; set; }
    }
}
