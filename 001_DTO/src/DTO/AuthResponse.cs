/*
 * Token reply with access_token and token_type, the field names of an OAuth 2.0 token response.
 */
using System.Net.Http;
using System.Security.Policy;

namespace DTO
{
    public class AuthResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
    }

}
