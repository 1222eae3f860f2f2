/*
 * PlanCodeInfo maps one plan code's code, loan type, amortization type and lien position from
 * JSON. PlanCodeList gathers them under Plan, which has no JsonProperty and so binds by its own
 * name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LoanHeaderPlugin.DTO
{
    public class PlanCodeList
    {
        public List<PlanCodeInfo> Plan { get; set; }
    }

    public class PlanCodeInfo
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("loanType")]
        public string LoanType { get; set; }

        [JsonProperty("amortizationType")]
        public string AmortizationType { get; set; }

        [JsonProperty("lienPosition")]
        public string LienPosition { get; set; }
    }
}
