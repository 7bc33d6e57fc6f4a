/*
 * Describes a message for list display, with id, title, content, an optional date and a read flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class MessageListViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// The Column attribute fixes the column name and maps it to a text type.
        /// </summary>
        [Column("MessageContent", TypeName = "text")]
        public string MessageContent { get; set; }
        /// <summary>
        /// Date is nullable, so a message may carry no date.
        /// </summary>
        public DateTime? Date { get; set; }
        public bool IsRead { get; set; }
    }
}
