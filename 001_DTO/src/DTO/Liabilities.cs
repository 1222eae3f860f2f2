/*
 * One liability record; amounts are double, so sums carry binary rounding, and any missing amount
 * reads as 0.
 */
namespace DTO
{
    public class Liabilities
    {
        public string institutionName { get; set; }
        public double monthlyPayment { get; set; }
        public double creditLimit { get; set; }
        public string accountNumber { get; set; }
        public string type { get; set; }
        public double balance { get; set; }
        public bool isToBePaidOff { get; set; } 
        public bool subjectLoanResubordinationIndicator { get; set; }
    }
}
