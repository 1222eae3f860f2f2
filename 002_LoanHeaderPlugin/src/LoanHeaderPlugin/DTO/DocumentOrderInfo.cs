/*
 * A document order read from JSON: its id, a status string and the list of Document entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class DocumentOrderInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("documents")]
        public List<Document> Documents { get; set; }
    }
}
