/*
 * Holds an access token and its type, read from access_token and token_type.
 */
using Newtonsoft.Json;

namespace DTO
{
    public class AuthInfo
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }
    }
}
