/*
 * Pairs a list of product ids with a single office id.
 */
using System.Collections.Generic;

namespace ViewModels
{
    public class NewConsumableOfficeViewModel
    {
        public List<int> ProductIds { get; set; }
        public int OfficeId { get; set; }
    }
}
