/*
 * Builds an ErrorResponse by nesting an Error that holds the given status code and message;
 * nothing is checked, so a null message passes through.
 */
using Config;

namespace Common
{
    public class ErrorHandling
    {
        public static ErrorResponse GetErrorResponse(int statusCode, string errorMessage)
        {
            var errorResponse = new ErrorResponse
            {
                Error = new Error
                {
                    Code = statusCode,
                    Message = errorMessage
                }
            };

            return errorResponse;
        }
    }
}
