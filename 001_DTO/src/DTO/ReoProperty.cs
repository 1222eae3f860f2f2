/*
 * Binds only the "id" key of each reoProperties entry; other keys are ignored.
 */
using Newtonsoft.Json;

namespace DTO
{
    public class ReoProperty
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
