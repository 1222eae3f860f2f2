/*
 * Reads the JSON status field into Status through a JsonProperty mapping.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class ApplyPlanCodeInfo
    {
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
