namespace ViewModels
{
    /// <summary>
    /// Cost and Courier are separate, so a line total is Cost plus Courier, e.g. 10.5 + 3 = 13.5.
    /// </summary>
    public class ProductViewModel
    {
        public int ProductId { get; set; }
        //descripcion del producto
        public string ProductDescription { get; set; }
        //costo del producto
        public double Cost { get; set; }
        //costo al de envio
        public double Courier { get; set; }
    }
}
