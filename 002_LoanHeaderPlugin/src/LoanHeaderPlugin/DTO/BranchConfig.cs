/*
 * Holds a company name with Authorization and XAPIKEY strings, without JSON attributes.
 */
namespace LoanHeaderPlugin.DTO
{
    public class BranchConfig
    {
        public string CompanyName { get; set; }
        public string Authorization { get; set; }
        public string XAPIKEY { get; set; }
    }
}
