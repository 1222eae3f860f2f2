/*
 * Sends GET, POST, PATCH and DELETE requests through HttpClient and turns each outcome into an
 * ApiResponse<T>. Each verb method builds a fresh client through GetHttpClient, whose flags choose
 * a base address and authorization headers from AppData. It then sends the request and hands the
 * reply to GetApiResponseAsync or to the error helpers. A success status is not enough, because
 * GET, POST and DELETE bodies are also scanned for error text before deserializing. Any exception
 * inside a verb method, including a failed client build or a JSON parse error, is caught and
 * reported as a 500 error.
 */
using Common;
using Config;
using DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Services
{
    public class HttpService : IHttpService
    {
        /// <summary>
        /// The three flags go straight to GetHttpClient to pick the server and the credentials. A
        /// relative apiURL is resolved against that client's base address.
        /// </summary>
        public async Task<ApiResponse<T>> GetAsync<T>(string apiURL, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            // Created up front so the catch block has an instance to mark as failed, even when
            // building the client throws.
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                using (HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI))
                using (var httpResponseMessage = await client.GetAsync(apiURL))
                {
                    response = await GetApiResponseAsync<T>(httpResponseMessage);
                }
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }

        public async Task<ApiResponse<T>> PostAsync<T>(string apiURL, object request = null, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            HttpContent stringContent;
            try
            {
                HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI);

                // A token request sends three form fields taken from configuration instead of
                // JSON, and the request argument is ignored. With this flag the client also
                // carries Basic credentials.
                if (encTokenAPI)
                {
                    var urlEncodedData = new[]
                    {
                        new KeyValuePair<string, string>("instance_id", AppData.CdoConfig.EncompassServiceConfig.InstanceId),
                        new KeyValuePair<string, string>("scope", AppData.CdoConfig.EncompassServiceConfig.Scope),
                        new KeyValuePair<string, string>("grant_type", AppData.CdoConfig.EncompassServiceConfig.GrantType)
                    };
                    stringContent = new FormUrlEncodedContent(urlEncodedData);
                }
                else
                {
                    // A null request serializes to the JSON literal null, so the body is the text
                    // null rather than empty.
                    stringContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                }

                using (client)
                using (var httpResponseMessage = await client.PostAsync(apiURL, stringContent).ConfigureAwait(false))
                {
                    response = await GetApiResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        public async Task<ApiResponse<T>> PatchAsync<T>(string apiURL, object request, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI);
                var content = JsonConvert.SerializeObject(request);
                // The verb is built from the string PATCH and sent through SendAsync on a
                // hand-built request message.
                var updateRequest = new HttpRequestMessage(new HttpMethod("PATCH"), apiURL);
                updateRequest.Content = new StringContent(content, Encoding.UTF8, "application/json");
                using (client)
                using (var patchResponse = await client.SendAsync(updateRequest).ConfigureAwait(false))
                {
                    // Unlike GetApiResponseAsync, a 2xx body here is deserialized without the
                    // error-text scan. An error payload returned with a success status therefore
                    // becomes Data, or its parse failure reaches the catch block.
                    if (patchResponse.IsSuccessStatusCode)
                    {
                        var result = await patchResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                        response.Data = JsonConvert.DeserializeObject<T>(result);
                        response.Success = true;
                    }
                    else
                    {
                        response = await GetApiErrorResponseAsync<T>(patchResponse).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        /// <summary>
        /// No flags are passed, so GetHttpClient takes its last branch: the default configured
        /// server, with an Accept header, an Authorization value and an API key header.
        /// </summary>
        public async Task<ApiResponse<T>> DeleteAsync<T>(string apiURL)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                using (HttpClient client = GetHttpClient())
                using (var httpResponseMessage = await client.DeleteAsync(apiURL).ConfigureAwait(false))
                {
                    response = await GetApiResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }
            return response;
        }

        #region Private Method

        /// <summary>
        /// The body of a success status is read as text and checked before it is deserialized.
        /// Other statuses are reported without reading the body.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiResponseAsync<T>(HttpResponseMessage httpResponseMessage)
        {
            ApiResponse<T> response = new ApiResponse<T>();

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                var result = await httpResponseMessage.Content.ReadAsStringAsync();

                // The body counts as an error when it contains "error" (case-sensitive) or one of
                // the gateway or maintenance phrases (case-insensitive), unless it also contains
                // "firstName". For example, a 200 reply with {"error":"x"} becomes a failed
                // response whose message is that body, while {"firstName":"error"} deserializes
                // normally.
                if ((result.Contains("error") || result.ToLower().Contains("bad gateway") || result.ToLower().Contains("floify maintenance") || result.ToLower().Contains("floify engineers")) && !result.Contains("firstName"))
                {
                    response = await GetApiCustomErrorResponseAsync<T>(result, httpResponseMessage);
                }
                else
                {
                    // Malformed JSON throws here, and the calling verb method's catch turns it
                    // into a 500 error.
                    response.Data = JsonConvert.DeserializeObject<T>(result);
                    response.Success = true;
                }
            }
            else
            {
                response = await GetApiErrorResponseAsync<T>(httpResponseMessage);
            }

            return response;
        }

        /// <summary>
        /// Declared async with no await, so it completes synchronously. Only the status and reason
        /// phrase are reported.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiErrorResponseAsync<T>(HttpResponseMessage httpResponseMessage)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            response.Success = false;

            // GetHashCode on the status enum yields its numeric code; for example, NotFound gives
            // 404.
            response.Error = ErrorHandling.GetErrorResponse(httpResponseMessage.StatusCode.GetHashCode(), httpResponseMessage.ReasonPhrase);

            return response;
        }

        /// <summary>
        /// The raw body text becomes the message, and the status passed on is the original success
        /// code, for example 200.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiCustomErrorResponseAsync<T>(string result, HttpResponseMessage httpResponseMessage)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            response.Success = false;

            response.Error = ErrorHandling.GetErrorResponse(httpResponseMessage.StatusCode.GetHashCode(), result);

            return response;
        }

        /// <summary>
        /// Always reports 500 whatever the real cause, with the exception message as the text. It
        /// sets fields on the existing response, so any Data already present is kept.
        /// </summary>
        private void SetExceptionToResponse<T>(ref ApiResponse<T> response, Exception exception)
        {
            response.Success = false;
            response.Error = ErrorHandling.GetErrorResponse(500, exception.Message);
        }

        /// <summary>
        /// Branch order decides precedence: encTokenAPI wins over encAPI, and when neither is set
        /// the last branch is used.
        /// </summary>
        public HttpClient GetHttpClient(bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            HttpClient client = null;
            if (encTokenAPI)
            {
                client = new HttpClient
                {
                    BaseAddress = new Uri(AppData.CdoConfig.EncompassServiceConfig.EncompassAPIServer),
                };

                // Basic credentials are user:password in ASCII, then Base64-encoded; for user a
                // and password b, the header value is YTpi.
                var authenticationString = $"{AppData.CdoConfig.EncompassServiceConfig.UserName}:{AppData.CdoConfig.EncompassServiceConfig.UserPassword}";
                var base64EncodedAuthenticationString = Convert.ToBase64String(Encoding.ASCII.GetBytes(authenticationString));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", base64EncodedAuthenticationString);
            }
            else if (encAPI)
            {
                client = new HttpClient
                {
                    BaseAddress = new Uri(AppData.CdoConfig.EncompassServiceConfig.EncompassAPIServer),
                };
                // Requires AppData.AuthResponse to be populated. If it is null, this access throws
                // and the calling verb method reports a 500 error.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AppData.AuthResponse.token_type, AppData.AuthResponse.access_token);
            }
            else
            {
                client = new HttpClient
                {
                    BaseAddress = new Uri(AppData.CdoConfig.FloifyServiceConfig.FloifyAPIServer),
                };
                // These are default headers, so they travel with every request this client sends.
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("Authorization", AppData.CdoConfig.FloifyServiceConfig.Authorization);
                client.DefaultRequestHeaders.Add("X-API-KEY", AppData.CdoConfig.FloifyServiceConfig.XAPIKEY);
            }
            return client;
        }
        #endregion
    }
}
