/*
 * Groups a commerce id and name with the products listed in an office mail.
 */
using System.Collections.Generic;

namespace ViewModels
{
    public class OfficeMailViewModel
    {
        public string CommerceId { get; set; }
        public string CommerceName { get; set; }
        public List<ProductViewModel> ProductList { get; set; }
    }
}
