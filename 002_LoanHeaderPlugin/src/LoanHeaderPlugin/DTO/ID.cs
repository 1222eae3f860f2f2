/*
 * Maps a JSON object's id field; LoanLockInfo keeps a list of these.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class ID
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
