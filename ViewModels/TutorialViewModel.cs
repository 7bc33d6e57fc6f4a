/*
 * Describes a tutorial with its title, text description, type, URL and date, and the terminal
 * model it belongs to, given by short id and by name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class TutorialViewModel
    {
        public string Title { get; set; }

        [Column(TypeName = "text")]
        public string Description { get; set; }

        [StringLength(250)]
        public string Type { get; set; }

        /// <summary>
        /// Url is capped at 250 characters, so longer links fail validation.
        /// </summary>
        [StringLength(250)]
        public string Url { get; set; }
        public DateTime Date { get; set; }
        public short ModelTpvId { get; set; }

        /// <summary>
        /// ModelTpvName is capped at 40 characters by validation.
        /// </summary>
        [StringLength(40)]
        public string ModelTpvName { get; set; }
    }
}
