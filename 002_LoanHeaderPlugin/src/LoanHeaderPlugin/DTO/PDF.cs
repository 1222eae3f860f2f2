/*
 * Maps a PDF's url and authorizationHeader JSON fields; Document nests it under pdf.
 */
using Newtonsoft.Json;

namespace LoanHeaderPlugin.DTO
{
    public class PDF
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("authorizationHeader")]
        public string AuthorizationHeader { get; set; }
    }
}
