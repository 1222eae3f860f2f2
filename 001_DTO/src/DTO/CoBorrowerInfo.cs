/*
 * Co-borrower detail inside BorrowerInfo, carrying only a sharesEmailAddress flag.
 */
namespace DTO
{
    public class CoBorrowerInfo
    {
        public bool sharesEmailAddress { get; set; }
    }
}
