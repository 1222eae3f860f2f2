/*
 * Wraps one EntityId string; DocumentResponse nests it as Application.
 */
namespace LoanHeaderPlugin.DTO
{
    public class Application
    {
        public string EntityId { get; set; }
    }
}
