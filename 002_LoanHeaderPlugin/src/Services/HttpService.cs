/*
 * Sends GET, POST, PUT, PATCH and DELETE requests and folds every outcome into an ApiResponse<T>
 * instead of throwing. Each call builds a fresh HttpClient through GetHttpClient, whose flags pick
 * the target and the authorization: Basic credentials for the token request, the stored token for
 * API calls, a caller-supplied header for attachments, or the default server's key headers.
 * Replies go through GetApiResponseAsync, which can reject even a 2xx body. Any exception becomes
 * an error with code 500. The flags read the shared CdoConfig and AuthInfo values, so
 * configuration, and for encAPI calls a token, must be in place before a request is sent.
 */
using Config;
using LoanHeaderPlugin.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using static LoanHeaderPlugin.Common.AppData;

namespace Services
{
    public class HttpService : IHttpService
    {
        /// <summary>
        /// A non-empty attachmentAuth selects the attachment client when no other flag is set. It
        /// also makes a successful reply be kept as raw bytes in FileResult instead of being parsed
        /// as JSON.
        /// </summary>
        public async Task<ApiResponse<T>> GetAsync<T>(string apiURL, string attachmentAuth = null, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();

            try
            {
                using (HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI, attachmentAuth))
                using (HttpResponseMessage httpResponseMessage = await client.GetAsync(apiURL))
                {
                    response = await GetApiResponseAsync<T>(httpResponseMessage, attachmentAuth);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable host or a bad URL, ends here with Success
                // false and code 500 carrying the exception message.
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        public async Task<ApiResponse<T>> PostAsync<T>(string apiURL, object request = null, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();

            try
            {
                HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI);
                HttpContent content;

                // The token request ignores request and instead posts the three form fields from
                // config, relying on the Basic credentials set by GetHttpClient.
                if (encTokenAPI)
                {
                    content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("instance_id", CdoConfig.EncompassServiceConfig.InstanceId),
                        new KeyValuePair<string, string>("scope", CdoConfig.EncompassServiceConfig.Scope),
                        new KeyValuePair<string, string>("grant_type", CdoConfig.EncompassServiceConfig.GrantType)
                    });
                }
                else
                {
                    // Any other POST sends request as a JSON body; a null request serializes to
                    // the JSON text null.
                    content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                }

                // The client is created before this using block so that content can be chosen
                // first; it is still disposed once the reply has been handled.
                using (client)
                using (var httpResponseMessage = await client.PostAsync(apiURL, content).ConfigureAwait(false))
                    response = await GetApiResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        /// <summary>
        /// Sends caller-built content with no serialization here. With a non-empty attachmentAuth
        /// only that Authorization header is sent; otherwise the default server's headers apply. In
        /// both cases apiURL must be absolute, because it is wrapped in a Uri.
        /// </summary>
        public async Task<ApiResponse<T>> PutAsync<T>(string apiURL, string attachmentAuth = null, HttpContent httpContent = null)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                using (HttpClient client = GetHttpClient(false, false, false, attachmentAuth))
                using (var httpResponseMessage = await client.PutAsync(new Uri(apiURL), httpContent).ConfigureAwait(false))
                    response = await GetApiResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        /// <summary>
        /// PATCH goes out through SendAsync with an explicit method object. Unlike the other verbs,
        /// a 2xx body here is deserialized directly and skips the error-text check in
        /// GetApiResponseAsync.
        /// </summary>
        public async Task<ApiResponse<T>> PatchAsync<T>(string apiURL, object request, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI);
                HttpResponseMessage httpResponseMessage;
                HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                HttpRequestMessage httpRequestMessage = new HttpRequestMessage(new HttpMethod("PATCH"), apiURL);
                httpRequestMessage.Content = httpContent;
                using (client)
                using (httpResponseMessage = await client.SendAsync(httpRequestMessage).ConfigureAwait(false))
                {
                    if (httpResponseMessage.IsSuccessStatusCode)
                    {
                        string result = await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                        response.Data = JsonConvert.DeserializeObject<T>(result);
                        response.Success = true;
                    }
                    else
                        response = await GetApiErrorResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }
        public async Task<ApiResponse<T>> DeleteAsync<T>(string apiURL, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false)
        {
            ApiResponse<T> response = new ApiResponse<T>();
            try
            {
                using (HttpClient client = GetHttpClient(encTokenAPI, encAPI, floAPI))
                using (var httpResponseMessage = await client.DeleteAsync(apiURL).ConfigureAwait(false))
                    response = await GetApiResponseAsync<T>(httpResponseMessage).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                SetExceptionToResponse(ref response, ex);
            }

            return response;
        }

        #region Private Methods

        /// <summary>
        /// Turns a reply into an ApiResponse. A 2xx reply still counts as an error when its body
        /// mentions an error or one of several outage phrases, unless it also contains firstName.
        /// Otherwise the body becomes FileResult when attachmentAuth is set, or is deserialized
        /// into Data.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiResponseAsync<T>(HttpResponseMessage httpResponseMessage, string attachmentAuth = null)
        {
            ApiResponse<T> response = new ApiResponse<T>();

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                string result = await httpResponseMessage.Content.ReadAsStringAsync();

                // The word error is matched case-sensitively, while the other phrases are matched
                // after lowercasing. For example, a 200 body with an error field but no firstName
                // goes to the error path, whereas a body that has firstName is accepted even if it
                // also has an error field.
                if ((result.Contains("error") || result.ToLower().Contains("bad gateway") || result.ToLower().Contains("floify maintenance") || result.ToLower().Contains("floify engineers")) && !result.Contains("firstName"))
                {
                    response = await GetApiCustomErrorResponseAsync<T>(result, httpResponseMessage);
                    return response;
                }
                else if (!string.IsNullOrEmpty(attachmentAuth))
                {
                    // The content was already read as text above; reading it again as bytes works
                    // because HttpClient buffers response content by default.
                    response.ContentType = httpResponseMessage.Content.Headers.ContentType.ToString();
                    response.FileResult = await httpResponseMessage.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
                else
                {
                    response.Data = JsonConvert.DeserializeObject<T>(result);
                }
                response.Success = true;
            }
            else
            {
                response = await GetApiErrorResponseAsync<T>(httpResponseMessage);
            }
            return response;
        }
        /// <summary>
        /// Builds a failed response for a non-2xx reply. It uses the server's summary and details
        /// when the body parses into an ErrorInfo that has details, and otherwise the HTTP reason
        /// phrase.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiErrorResponseAsync<T>(HttpResponseMessage httpResponseMessage)
        {
            // A body that is not JSON, such as an HTML gateway page, gives no error info.
            LoanHeaderPlugin.Common.ErrorInfo errorInfo = null;
            string body = await httpResponseMessage.Content.ReadAsStringAsync();
            try { errorInfo = JsonConvert.DeserializeObject<LoanHeaderPlugin.Common.ErrorInfo>(body); } catch (JsonException) { }

            ApiResponse<T> apiResponse = new ApiResponse<T>() { Success = false };

            SetErrorResponse(ref apiResponse, errorInfo, httpResponseMessage.ReasonPhrase, httpResponseMessage);

            return apiResponse;
        }
        /// <summary>
        /// The body is read again instead of reusing result; a body that is not JSON gives no
        /// error info, as above.
        /// </summary>
        private async Task<ApiResponse<T>> GetApiCustomErrorResponseAsync<T>(string result, HttpResponseMessage httpResponseMessage)
        {
            LoanHeaderPlugin.Common.ErrorInfo errorInfo = null;
            string body = await httpResponseMessage.Content.ReadAsStringAsync();
            try { errorInfo = JsonConvert.DeserializeObject<LoanHeaderPlugin.Common.ErrorInfo>(body); } catch (JsonException) { }

            ApiResponse<T> apiResponse = new ApiResponse<T>() { Success = false };

            SetErrorResponse(ref apiResponse, errorInfo, result, httpResponseMessage);

            return apiResponse;
        }
        /// <summary>
        /// Example: a 404 reply whose body has summary Not Found and details Loan missing gives
        /// code 404 and the message Not Found : Loan missing. Without details, errMsg is used
        /// instead, which is either the reason phrase or the whole 2xx body from the custom check.
        /// </summary>
        private void SetErrorResponse<T>(ref ApiResponse<T> response, LoanHeaderPlugin.Common.ErrorInfo errInfo, string errMsg, HttpResponseMessage httpResponseMessage)
        {
            response.Success = false;

            if (errInfo != null && errInfo.details != null)
            {
                response.Error = Common.ErrorHandling.GetErrorResponse((int)httpResponseMessage.StatusCode, errInfo.summary + " : " + errInfo.details);
            }
            else
            {
                response.Error = Common.ErrorHandling.GetErrorResponse((int)httpResponseMessage.StatusCode, errMsg);
            }
        }
        /// <summary>
        /// Every thrown exception is reported as code 500 with its message, so a transport failure
        /// and a real server 500 share the same code.
        /// </summary>
        private void SetExceptionToResponse<T>(ref ApiResponse<T> response, Exception exception)
        {
            response.Success = false;
            response.Error = Common.ErrorHandling.GetErrorResponse(500, exception.Message);
        }
        /// <summary>
        /// Builds a new client on each call, and the caller must dispose it. The first match wins,
        /// in the order encTokenAPI, encAPI, attachmentAuth, default. For example, encAPI with
        /// attachmentAuth also set still gets the token header and base address, and the attachment
        /// header is ignored.
        /// </summary>
        public HttpClient GetHttpClient(bool encTokenAPI = false, bool encAPI = false, bool floAPI = false, string attachmentAuth = null)
        {
            HttpClient client = null;
            if (encTokenAPI)
            {
                client = new HttpClient { BaseAddress = new Uri(CdoConfig.EncompassServiceConfig.EncompassAPIServer) };
                string keyValues = CdoConfig.EncompassServiceConfig.UserName + ":" + CdoConfig.EncompassServiceConfig.UserPassword;
                // Example: UserName u and UserPassword p give u:p, which encodes to dTpw. ASCII
                // encoding turns any non-ASCII character in the credentials into a question mark.
                string credentials = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(keyValues));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            }
            else if (encAPI)
            {
                client = new HttpClient { BaseAddress = new Uri(CdoConfig.EncompassServiceConfig.EncompassAPIServer) };
                // Reads the shared AuthInfo token, so a token request must have filled it in
                // before any encAPI call.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AuthInfo.TokenType, AuthInfo.AccessToken);
            }
            else if (!string.IsNullOrEmpty(attachmentAuth))
            {
                // No base address is set, so attachment URLs must be absolute.
                client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The attachment value becomes the whole Authorization header, with no scheme
                // added.
                client.DefaultRequestHeaders.Add("Authorization", attachmentAuth);
            }
            else
            {
                // Used when no flag is set and attachmentAuth is empty, which includes PutAsync
                // calls without an attachment header.
                client = new HttpClient { BaseAddress = new Uri(CdoConfig.FloifyServiceConfig.FloifyAPIServer) };
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("Authorization", CdoConfig.FloifyServiceConfig.Authorization);
                client.DefaultRequestHeaders.Add("X-API-KEY", CdoConfig.FloifyServiceConfig.XAPIKEY);
            }

            return client;
        }
        #endregion
    }


}
