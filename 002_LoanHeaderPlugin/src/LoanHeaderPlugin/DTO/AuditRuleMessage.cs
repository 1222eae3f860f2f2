/*
 * One audit rule result read from JSON: its description text, a list of field id strings, and a
 * severity string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class AuditRuleMessage
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("fields")]
        public List<string> Fields { get; set; }

        [JsonProperty("severity")]
        public string Severity { get; set; }
    }
}
