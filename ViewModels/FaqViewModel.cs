/*
 * Describes one FAQ entry, carrying both a numeric category id and a category name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class FaqViewModel
    {
        public int CategoryId { get; set; }
        
        [StringLength(250)]
        public string Title { get; set; }
        
        /// <summary>
        /// Answer has no length cap and maps to a text column type.
        /// </summary>
        [Column(TypeName = "text")]
        public string Answer { get; set; }

        [StringLength(250)]
        public string Category { get; set; }
    }
}
