/*
 * Holds a borrower-pair reply: contact fields for the primary person and the co- person, plus
 * borrowerPairs, where each BorrowerInfo pairs a losBorrowerPairId with an optional coBorrower.
 */
using System.Collections.Generic;

namespace DTO
{
    public class BorrowerInfo
    {
        public string losBorrowerPairId { get; set; }
        public CoBorrowerInfo coBorrower { get; set; }
    }

    public class BorrowerPairResponse
    {
        public string loanId { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string mail { get; set; }
        public string phone { get; set; }
        public string coFirstName { get; set; }
        public string coMiddleName { get; set; }
        public string coLastName { get; set; }
        public string coMail { get; set; }
        public string coPhone { get; set; }
        /// <summary>
        /// Null when the reply has no list, so it needs a null check before iterating.
        /// </summary>
        public List<BorrowerInfo> borrowerPairs { get; set; }
}
}
