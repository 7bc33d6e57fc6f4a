namespace ViewModels
{
    /// <summary>
    /// One product line of a consumable order.
    /// </summary>
    public class ConsumableOrderDetailViewModel
    {
        public string ProductName { get; set; }
    }
}
