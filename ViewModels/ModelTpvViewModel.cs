/*
 * Pairs a string terminal model id with its model name.
 */
namespace ViewModels
{
    public class ModelTpvViewModel
    {
        public string Id { get; set; }

        //nombre del modelo
        public string Name { get; set; }
    }
}
