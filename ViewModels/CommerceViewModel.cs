/*
 * Describes a commerce with string fields whose lengths data-annotation validation caps.
 * CommercePid is its one required field.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class CommerceViewModel
    {
        /// <summary>
        /// Id is a string of up to 255 characters, not a numeric key.
        /// </summary>
        [StringLength(255)]
        public string Id { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        [StringLength(20)]
        public string Phone { get; set; }

        /// <summary>
        /// Address has no length cap; the Column attribute maps it to a text column type.
        /// </summary>
        [Column(TypeName = "text")]
        public string Address { get; set; }

        [StringLength(250)]
        public string Province { get; set; }

        [StringLength(250)]
        public string City { get; set; }

        /// <summary>
        /// Validation rejects a null, empty or whitespace-only CommercePid.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string CommercePid { get; set; }
    }
}
