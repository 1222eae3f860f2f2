/*
 * A party's contact details from JSON: an email plus separate cell and home phone numbers, all
 * strings.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class PartyContact
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneCell")]
        public string PhoneCell { get; set; }

        [JsonProperty("phoneHome")]
        public string PhoneHome { get; set; }
    }
}
