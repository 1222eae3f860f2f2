/*
 * Maps one application: the "id" key plus "vols" and "reoProperties" lists, which stay null when
 * the JSON omits them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DTO
{
    public class ApplicationInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("vols")]
         public List<VolsInfo> Vols { get; set; } = null;

        [JsonProperty("reoProperties")]
         public List<ReoProperty> ReoProperties { get; set; } = null;
    }
}
