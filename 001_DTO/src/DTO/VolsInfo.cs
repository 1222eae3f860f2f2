/*
 * Binds only the "id" key of each vols entry in an application.
 */
using Newtonsoft.Json;

namespace DTO
{
    public class VolsInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
