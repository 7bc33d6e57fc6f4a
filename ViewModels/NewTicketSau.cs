/*
 * Carries a new ticket of a given type, with a description, a required model and reason, and
 * optional audio and image files given as raw bytes.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    public class NewTicketSau
    {
        public int TypeTicketId { get; set; }
        public string Description { get; set; }

        [Required]
        public string ModelId { get; set; }

        [Required]
        public int ReasonId { get; set; }

        public byte[] AudioFile { get; set; }
        public byte[] ImageFile { get; set; }

    }
}
