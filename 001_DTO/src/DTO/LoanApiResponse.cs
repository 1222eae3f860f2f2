/*
 * Top of a loan response; Applications stays null when "applications" is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DTO
{
    public class LoanApiResponse
    {
        [JsonProperty("applications")]
        public List<ApplicationInfo> Applications { get; set; } = null;
    }
}
