/*
 * Repeats the list message fields and adds targeting data: commerce Pids, a broadcast level, a
 * province, a terminal model id and a FucImportFile string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ViewModels
{
    public class MessageViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }

        [Column("MessageContent", TypeName = "text")]
        public string MessageContent { get; set; }
        public DateTime? Date { get; set; }
        public bool IsRead { get; set; }
        public List<string> CommercesPids { get; set; }
        /// <summary>
        /// BroadcastLevel, TPVModelId and Date are nullable, so each may be absent when a message
        /// is not targeted that way.
        /// </summary>
        public byte? BroadcastLevel { get; set; }
        public string Province { get; set; }
        public short? TPVModelId { get; set; }
        public string FucImportFile { get; set; }
    }
}
