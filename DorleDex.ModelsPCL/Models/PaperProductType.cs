/*
 * Plain id and name pair with no XML mapping attributes.
 */
namespace DorleDex.ModelsPCL.Models
{
    public class PaperProductType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
