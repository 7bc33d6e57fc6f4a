using System.Collections.Generic;

namespace SyvaNix.Models
{
    /// <summary>
    /// The supplies catalogue and the fare of a courier shipment.
    /// </summary>
    public class ProductList
    {
        public List<ProductSupplie> ProductSupplieList { get; set; }
        public double ShippingFare { get; set; }
    }
}
