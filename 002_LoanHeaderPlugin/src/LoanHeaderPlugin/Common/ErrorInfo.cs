/*
 * Carries an error's code, summary and details as plain strings.
 */
namespace LoanHeaderPlugin.Common
{
    public class ErrorInfo
    {
        public string code { get; set; }
        public string summary { get; set; }
        public string details { get; set; }
    }
}
