/*
 * One CDOConfig.BranchConfig entry: a company name with its own Authorization and XAPIKEY values.
 */
namespace DTO
{
    public class BranchConfig
    {
        public string CompanyName { get; set; }
        public string Authorization { get; set; }
        public string XAPIKEY { get; set; }
    }
}
