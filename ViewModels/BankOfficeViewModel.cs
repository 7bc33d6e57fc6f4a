namespace ViewModels
{
    /// <summary>
    /// Bank office where an order can be picked up; Default marks the shop's own office.
    /// </summary>
    public class BankOfficeViewModel
    {
        public int BankOfficeId { get; set; }

        public string OfficeCode { get; set; }

        public string Address { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public bool Default { get; set; }
    }
}
