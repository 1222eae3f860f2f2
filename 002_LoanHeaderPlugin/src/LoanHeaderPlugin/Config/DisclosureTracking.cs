/*
 * Holds only the id string of a disclosure tracking record.
 */
namespace LoanHeaderPlugin.Config
{
    public class DisclosureTracking
    {
        public string id { get; set; }
    }
}
