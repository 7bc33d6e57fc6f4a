/*
 * Carries a new commerce registration. It holds the same capped commerce fields as
 * CommerceViewModel except Id, plus a required UserPhone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class NewCommerceViewModel
    {
        [StringLength(250)]
        public string Name { get; set; }

        [StringLength(20)]
        public string Phone { get; set; }

        [Column(TypeName = "text")]
        public string Address { get; set; }

        [StringLength(250)]
        public string Province { get; set; }

        [StringLength(250)]
        public string City { get; set; }

        [Required]
        [StringLength(255)]
        public string CommercePid { get; set; }

        /// <summary>
        /// UserPhone is required but has no length cap, unlike Phone, which validation limits to 20
        /// characters.
        /// </summary>
        [Required]
        public string UserPhone { get; set; }
    }
}
