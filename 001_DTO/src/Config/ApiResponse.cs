/*
 * Wraps a typed result with a success flag, error details and the response headers.
 */
using System.Net.Http.Headers;


namespace Config
{
    public class ApiResponse<T>
    {
        public T Data { get; set; }
        public bool Success { get; set; }
        public ErrorResponse Error { get; set; }
        public HttpResponseHeaders HttpResponseHeaders { get; set; }
    }
}
