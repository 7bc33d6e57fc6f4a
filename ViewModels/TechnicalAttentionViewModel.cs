/*
 * Describes a technical attention with its description, ticket type code and text, status code and
 * name, ticket id, date and survey flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class TechnicalAttentionViewModel
    {
        public int Id { get; set; }

        /// <summary>
        /// Description has no length cap and maps to a text column type.
        /// </summary>
        [Column(TypeName = "text")]
        public string Description { get; set; }

        public string DescriptionTypeTicket { get; set; }

        public int Typeticket { get; set; }

        public int Status { get; set; }

        public string StatusName { get; set; }

        /// <summary>
        /// TicketId is a separate field from Id.
        /// </summary>
        public int TicketId { get; set; }

        public DateTime Date { get; set; }

        public bool IsCompleteSurvey { get; set; }
    }
}
