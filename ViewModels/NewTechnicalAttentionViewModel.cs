/*
 * Carries a new technical attention request: a required model and reason, a free-text description,
 * and optional audio and image bytes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class NewTechnicalAttentionViewModel
    {
        public int Id { get; set; }

        [Required]
        public string ModelId { get; set; }

        [Required]
        public int ReasonId { get; set; }
        
        /// <summary>
        /// Description has no length cap and maps to a text column type.
        /// </summary>
        [Column(TypeName = "text")]
        public string Description { get; set; }

        public byte[] AudioFile { get; set; }
        public byte[] ImageFile { get; set; }
    }
}
