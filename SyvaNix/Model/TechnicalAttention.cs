using System;
using Newtonsoft.Json;

namespace SyvaNix.Model
{
	public class TechnicalAttention
	{
		[JsonProperty("Id")]
		public string Id { get; set; }
		[JsonProperty("ModelId")]
		public string ModelId { get; set; }
		[JsonProperty("ReasonId")]
		public int ReasonId { get; set; }
		[JsonProperty("Description")]
		public string Description { get; set; }
		[JsonProperty("DescriptionTypeTicket")]
		public string DescriptionTypeTicket { get; set; }
		[JsonProperty("AudioFile")]
		public object AudioFile { get; set; }
		[JsonProperty("ImageFile")]
		public object ImageFile { get; set; }
		[JsonProperty("Status")]
        public int StatusCode { get; set; }
        [JsonProperty("StatusName")]
        public string Status { get; set; }

        /// <summary>
        /// Throws NullReferenceException when StatusName is missing or null in the JSON. ToUpper
        /// uses the current culture. Kept out of serialized output, where Status may be null.
        /// </summary>
        [JsonIgnore]
        public string UpperCaseStatus { get { return Status.ToUpper(); } }

		[JsonProperty("Reason")]
		public string Reason { get; set; }
		[JsonProperty("Date")]
        public DateTime CreatedDate { get; set; }
        [JsonProperty("TicketId")]
        public int TicketId { get; set; }
        [JsonProperty("IsCompleteSurvey")]
		public bool IsCompleteSurvey { get; set; }

        /// <summary>
        /// Computed only, so JsonIgnore keeps it out of serialized output. True when StatusCode is
        /// 3 and the survey is not yet complete; a completed survey always yields false whatever
        /// the status.
        /// </summary>
        [JsonIgnore]
        public bool IsReadyToSurvey => !IsCompleteSurvey && StatusCode == 3;
	}
}
