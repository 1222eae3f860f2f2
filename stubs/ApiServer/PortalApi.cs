// Stand-in for the borrower portal's web API (small working replacement): loan flows, borrower-pair
// records, the stored 1003 and the metadata update, all kept in portal.json in the data folder.
// A branch's credentials (Authorization and X-API-KEY headers) see only that branch's loans.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApiStandIn
{
    internal class PortalApi
    {
        /// <summary>The borrower fields an update may change.</summary>
        private static readonly string[] PairFields =
        {
            "firstName", "middleName", "lastName", "phone", "mail",
            "coFirstName", "coMiddleName", "coLastName", "coPhone", "coMail"
        };

        private readonly string storePath;

        public PortalApi(string dataFolder)
        {
            storePath = Path.Combine(dataFolder, "portal.json");
        }

        public bool Handle(Call call)
        {
            JObject store = DataFiles.Read(storePath);
            string authorization = call.Header("Authorization");
            string apiKey = call.Header("X-API-KEY");
            JToken branch = store["Branches"].FirstOrDefault(b =>
                !string.IsNullOrEmpty(authorization) && (string)b["Authorization"] == authorization
                && !string.IsNullOrEmpty(apiKey) && (string)b["XAPIKEY"] == apiKey);
            if (branch == null)
                return call.Fail(401, "Unauthorized", "Authorization and X-API-KEY do not match a branch");

            List<JToken> loans = store["Loans"].Where(l => (string)l["Branch"] == (string)branch["CompanyName"]).ToList();

            if (call.Is("GET", "loan-files/*/flows"))
                return call.Reply(200, new JArray(loans.Select(l => l["Flow"]).Where(f => (string)f["LosLoanFileNumber"] == call.Arg(0))));
            if (call.Is("GET", "flows/*/borrower-pair"))
                return Answer(call, loans.Where(l => (string)l["Flow"]["Id"] == call.Arg(0)), "BorrowerPair", "flow");
            if (call.Is("GET", "loans/*/1003"))
                return Answer(call, ByLoanId(loans, call.Arg(0)), "Form1003", "loan");
            if (call.Is("GET", "loans/*/metadata"))
                return Answer(call, ByLoanId(loans, call.Arg(0)), "BorrowerPair", "loan");
            if (call.Is("POST", "loans/*/metadata"))
                return Update(call, store, ByLoanId(loans, call.Arg(0)).ToList());
            return false;
        }

        private static IEnumerable<JToken> ByLoanId(IEnumerable<JToken> loans, string loanId)
        {
            return loans.Where(l => (string)l["BorrowerPair"]["loanId"] == loanId);
        }

        private static bool Answer(Call call, IEnumerable<JToken> found, string part, string what)
        {
            JToken entry = found.FirstOrDefault();
            return entry == null
                ? call.Fail(404, "Not Found", "No " + what + " " + call.Arg(0))
                : call.Reply(200, entry[part]);
        }

        /// <summary>Copies the posted borrower fields into the loan's record(s) and saves the store.</summary>
        private bool Update(Call call, JObject store, List<JToken> found)
        {
            if (found.Count == 0)
                return call.Fail(404, "Not Found", "No loan " + call.Arg(0));
            if (!(call.Json is JObject posted))
                return call.Fail(400, "Bad Request", "The body must be a JSON object");
            string mail = (string)posted["mail"];
            if (string.IsNullOrWhiteSpace(mail) || !mail.Contains("@"))
                return call.Fail(400, "Bad Request", "A valid mail is required");

            foreach (JToken entry in found)
            {
                foreach (string name in PairFields)
                {
                    if (posted.TryGetValue(name, out JToken value))
                        entry["BorrowerPair"][name] = (string)value ?? string.Empty;
                }
            }
            DataFiles.Write(storePath, store);
            return call.Reply(200, new { loanId = call.Arg(0), message = "Loan updated" });
        }
    }
}
