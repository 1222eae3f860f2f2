// Stand-in for the loan platform's web API: access token, loan applications and VOL links, plan
// codes, loan audits, document orders with their PDF files, and loan locks. Settings come from
// hostapi.json and loans from loans/*.json in the data folder, both read on each request; tokens,
// audits, orders and locks live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ApiStandIn
{
    internal class PlatformApi
    {
        private readonly string dataFolder;
        private readonly string baseUrl;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Dictionary<string, Job> audits = new Dictionary<string, Job>();
        private readonly Dictionary<string, Job> orders = new Dictionary<string, Job>();
        private readonly Dictionary<string, string> documents = new Dictionary<string, string>();
        private readonly Dictionary<string, string> locks = new Dictionary<string, string>();

        public PlatformApi(string dataFolder, string baseUrl)
        {
            this.dataFolder = dataFolder;
            this.baseUrl = baseUrl;
        }

        public bool Handle(Call call)
        {
            JObject settings = DataFiles.Read(Path.Combine(dataFolder, "hostapi.json"));
            if (call.Is("POST", "oauth2/token"))
                return IssueToken(call, (JObject)settings["Account"]);
            if (!tokens.Contains(call.Header("Authorization") ?? string.Empty))
                return call.Fail(401, "Unauthorized", "A valid access token is required");

            if (call.Is("GET", "loans/*"))
                return GetLoan(call);
            if (call.Is("PATCH", "loans/*/applications/*/vols"))
                return LinkVols(call);
            if (call.Is("GET", "plan-codes"))
                return call.Reply(200, new JObject { ["Plan"] = settings["PlanCodes"] });
            if (call.Is("GET", "closing/plan-codes"))
                return call.Reply(200, new JObject { ["Plan"] = settings["ClosingPlanCodes"] });
            if (call.Is("POST", "plan-codes/*/apply"))
                return ApplyPlanCode(call, settings);
            if (call.Is("POST", "audits") || call.Is("POST", "closing/audits"))
                return StartAudit(call, call.Path.StartsWith("closing/"));
            if (call.Is("GET", "audits/*") || call.Is("GET", "closing/audits/*"))
                return AuditResult(call, settings, call.Path.StartsWith("closing/"));
            if (call.Is("POST", "document-orders") || call.Is("POST", "closing/document-orders"))
                return StartOrder(call, settings, call.Path.StartsWith("closing/"));
            if (call.Is("GET", "document-orders/*") || call.Is("GET", "closing/document-orders/*"))
                return OrderStatus(call, call.Path.StartsWith("closing/"));
            if (call.Is("GET", "documents/*/pdf"))
                return documents.TryGetValue(call.Arg(0), out string title)
                    ? call.Reply(200, "application/pdf", PdfFile.Make(title))
                    : call.Fail(404, "Not Found", "No document " + call.Arg(0));
            if (call.Is("POST", "locks"))
                return Lock(call);
            if (call.Is("GET", "locks"))
                return call.Reply(200, new JArray(locks.Where(l => l.Value == DataFiles.PlainGuid(call.Query("loanId")))
                    .Select(l => new JObject { ["id"] = l.Key })));
            if (call.Is("DELETE", "locks/*"))
                return locks.TryGetValue(call.Arg(0), out string guid) && guid == DataFiles.PlainGuid(call.Query("loanId")) && locks.Remove(call.Arg(0))
                    ? call.Reply(204, null, null)
                    : call.Fail(404, "Not Found", "No lock " + call.Arg(0) + " on loan " + call.Query("loanId"));
            return false;
        }

        /// <summary>Basic user:password plus the instance, scope and grant form fields give a token.</summary>
        private bool IssueToken(Call call, JObject account)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(account["UserName"] + ":" + account["UserPassword"]));
            if (call.Header("Authorization") != expected)
                return call.Fail(401, "Unauthorized", "The user name or password is not valid");
            if (call.Form("instance_id") != (string)account["InstanceId"] || call.Form("scope") != (string)account["Scope"]
                || call.Form("grant_type") != (string)account["GrantType"])
                return call.Fail(400, "Bad Request", "The instance_id, scope or grant_type is not accepted");

            string token = Guid.NewGuid().ToString("N");
            tokens.Add("Bearer " + token);
            return call.Reply(200, new { access_token = token, token_type = "Bearer" });
        }

        private bool GetLoan(Call call)
        {
            JObject loan = DataFiles.FindLoan(dataFolder, call.Arg(0), out _);
            if (loan == null)
                return call.Fail(404, "Not Found", "No loan " + call.Arg(0));
            return call.Reply(200, new JObject
            {
                ["id"] = DataFiles.PlainGuid((string)loan["Guid"]),
                ["applications"] = loan["Applications"] ?? new JArray()
            });
        }

        /// <summary>Body [{id, linkedLiability: {id, type}}]: links each VOL to an REO property and saves the loan.</summary>
        private bool LinkVols(Call call)
        {
            JObject loan = DataFiles.FindLoan(dataFolder, call.Arg(0), out string path);
            JToken application = loan?["Applications"]?.FirstOrDefault(a => (string)a["id"] == call.Arg(1));
            if (application == null)
                return call.Fail(404, "Not Found", "No application " + call.Arg(1) + " on loan " + call.Arg(0));
            if (!(call.Json is JArray links))
                return call.Fail(400, "Bad Request", "The body must be a JSON array");

            foreach (JToken link in links)
            {
                JToken vol = application["vols"]?.FirstOrDefault(v => (string)v["id"] == (string)link["id"]);
                string reoId = (string)link["linkedLiability"]?["id"];
                if (vol == null || !(application["reoProperties"]?.Any(r => (string)r["id"] == reoId) ?? false))
                    return call.Fail(400, "Bad Request", "No VOL " + link["id"] + " or REO property " + reoId + " in application " + call.Arg(1));
                vol["linkedLiability"] = link["linkedLiability"].DeepClone();
            }
            if (links.Count > 0)
                DataFiles.Write(path, loan);
            return call.Reply(200, application["vols"]);
        }

        private bool ApplyPlanCode(Call call, JObject settings)
        {
            string loanId = (string)(call.Json as JObject)?["resource"]?["id"];
            if (DataFiles.FindLoan(dataFolder, loanId, out _) == null)
                return call.Fail(404, "Not Found", "No loan " + loanId);
            bool known = settings["PlanCodes"].Concat(settings["ClosingPlanCodes"]).Any(p => (string)p["code"] == call.Arg(0));
            // The plan code and the loan are only checked for existence, and the loan file is
            // never changed, unlike the real platform, where applying a plan code fills in the
            // loan's fields from that plan.
            return known
                ? call.Reply(200, new { status = "SUCCESS" })
                : call.Fail(404, "Not Found", "No plan code " + call.Arg(0));
        }

        /// <summary>Body {loan: {id}, loanPair: {id = borrower EID}}: starts an audit and answers its id.</summary>
        private bool StartAudit(Call call, bool closing)
        {
            var body = call.Json as JObject;
            string loanId = (string)body?["loan"]?["id"];
            string pairId = (string)body?["loanPair"]?["id"];
            JObject loan = DataFiles.FindLoan(dataFolder, loanId, out _);
            if (loan == null)
                return call.Fail(404, "Not Found", "No loan " + loanId);
            if (pairId != null && FindPair(loan, pairId) == null)
                return call.Fail(404, "Not Found", "No borrower pair " + pairId + " on loan " + loanId);

            string id = Guid.NewGuid().ToString();
            audits[id] = new Job { Loan = loanId, Pair = pairId, Closing = closing };
            return call.Reply(201, new { id });
        }

        /// <summary>The first poll answers RUNNING; later polls check the loan against the required fields.</summary>
        private bool AuditResult(Call call, JObject settings, bool closing)
        {
            if (!audits.TryGetValue(call.Arg(0), out Job audit) || audit.Closing != closing)
                return call.Fail(404, "Not Found", "No audit " + call.Arg(0));
            if (audit.Polls++ == 0)
                return call.Reply(200, new { id = call.Arg(0), status = "RUNNING" });
            JObject loan = DataFiles.FindLoan(dataFolder, audit.Loan, out _);
            if (loan == null)
                return call.Fail(404, "Not Found", "No loan " + audit.Loan);

            JToken rules = settings[closing ? "ClosingAudit" : "Audit"];
            JArray data = Missing(loan, audit.Pair, rules["Required"]);
            JArray compliance = Missing(loan, audit.Pair, rules["ComplianceRequired"]);
            audit.Passed = data.Count == 0 && compliance.Count == 0;
            var reply = new JObject
            {
                ["id"] = call.Arg(0),
                ["status"] = "COMPLETED",
                ["dataAuditResult"] = new JObject
                {
                    ["status"] = audit.Passed ? "Success" : "Fatal",
                    ["message"] = data.Count + compliance.Count + " required field(s) missing",
                    ["auditRuleMessages"] = data
                }
            };
            if (closing)
                reply["complianceReviewResult"] = new JObject { ["auditRuleMessages"] = compliance };
            return call.Reply(200, reply);
        }

        /// <summary>Body {auditId}: orders the documents listed in the settings for a passed audit.</summary>
        private bool StartOrder(Call call, JObject settings, bool closing)
        {
            string auditId = (string)(call.Json as JObject)?["auditId"] ?? string.Empty;
            if (!audits.TryGetValue(auditId, out Job audit) || audit.Closing != closing)
                return call.Fail(404, "Not Found", "No audit " + auditId);
            if (!audit.Passed)
                return call.Fail(409, "Conflict", "Audit " + auditId + " has not passed");

            var ordered = new JArray();
            foreach (JToken document in settings[closing ? "ClosingDocuments" : "Documents"])
            {
                string documentId = Guid.NewGuid().ToString();
                documents[documentId] = (string)document["name"];
                ordered.Add(new JObject
                {
                    ["id"] = documentId,
                    ["name"] = document["name"],
                    ["type"] = document["type"],
                    ["pdf"] = new JObject
                    {
                        ["url"] = baseUrl + "documents/" + documentId + "/pdf",
                        ["authorizationHeader"] = call.Header("Authorization")
                    }
                });
            }
            string id = Guid.NewGuid().ToString();
            orders[id] = new Job { Loan = audit.Loan, Pair = audit.Pair, Closing = closing, Documents = ordered };
            return call.Reply(201, new { id });
        }

        private bool OrderStatus(Call call, bool closing)
        {
            if (!orders.TryGetValue(call.Arg(0), out Job order) || order.Closing != closing)
                return call.Fail(404, "Not Found", "No document order " + call.Arg(0));
            return call.Reply(200, new JObject { ["id"] = call.Arg(0), ["status"] = "SUCCEEDED", ["documents"] = order.Documents });
        }

        /// <summary>Body {loan: {id}, lockType}: records a lock on the loan and answers its id.</summary>
        private bool Lock(Call call)
        {
            string loanId = (string)(call.Json as JObject)?["loan"]?["id"];
            if (DataFiles.FindLoan(dataFolder, loanId, out _) == null)
                return call.Fail(404, "Not Found", "No loan " + loanId);
            string id = Guid.NewGuid().ToString();
            locks[id] = DataFiles.PlainGuid(loanId);
            return call.Reply(201, new { id });
        }

        private static JToken FindPair(JObject loan, string borrowerEid)
        {
            return loan["BorrowerPairs"]?.FirstOrDefault(p => (string)p["Borrower"]?["EID"] == borrowerEid);
        }

        /// <summary>One Required message per rule {id, description} whose field is empty for the pair and the loan.</summary>
        private static JArray Missing(JObject loan, string borrowerEid, JToken rules)
        {
            JToken pair = FindPair(loan, borrowerEid) ?? loan["BorrowerPairs"]?.FirstOrDefault();
            var messages = new JArray();
            foreach (JToken rule in rules ?? new JArray())
            {
                string field = (string)rule["id"];
                string value = (string)pair?["Fields"]?[field] ?? (string)loan["Fields"]?[field];
                if (string.IsNullOrWhiteSpace(value))
                    messages.Add(new JObject { ["description"] = rule["description"], ["fields"] = new JArray(field), ["severity"] = "Required" });
            }
            return messages;
        }

        private class Job
        {
            public string Loan;
            public string Pair;
            public bool Closing;
            public int Polls;
            public bool Passed;
            public JArray Documents;
        }
    }
}
