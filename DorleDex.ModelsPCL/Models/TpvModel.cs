/*
 * Name and string id pair; the empty constructor does nothing.
 */
namespace DorleDex.ModelsPCL.Models
{
    public class TpvModel
    {
        public TpvModel()
        {

        }

        public string Name { get; set; }
        public string Id { get; set; }
    }
}
