namespace ViewModels
{
    /// <summary>
    /// Where a courier order is sent. Every member is text, so an empty one means the form is incomplete.
    /// </summary>
    public class ConsumableOrderShipmentViewModel
    {
        public string Address { get; set; }

        public string City { get; set; }

        public string Phone { get; set; }

        public string PostalCode { get; set; }

        public string Province { get; set; }

        public string TpvModel { get; set; }

        public string TpvModelId { get; set; }

        public string Mail { get; set; }
    }
}
