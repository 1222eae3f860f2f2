/*
 * Builds the nested ErrorInfo, holding a status code and a message, that HttpService stores in
 * ApiResponse.Error.
 */
using Config;
using System.Dynamic;
using System.Net.Http;

namespace Common
{
    public class ErrorHandling
    {
        public static ErrorInfo GetErrorResponse(int statusCode, string errorMessage)
        {
            return new ErrorInfo
            {
                Error = new Error
                {
                    Code = statusCode,
                    Message = errorMessage
                }

            };
        }

    }
}
