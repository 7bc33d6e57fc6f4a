/*
 * Name and integer id pair; the explicit empty constructor adds no setup.
 */
namespace DorleDex.ModelsPCL.Models
{
    public class Prioridad
    {
        public Prioridad()
        {

        }

        public string Name { get; set; }
        public int Id { get; set; }
    }
}
