// Stand-in for the host program's SDK (loan data engine and loan logs). A loan is a plain JSON
// file: {"Guid", "Fields": {id: value}, "BorrowerPairs": [{"Id", "Borrower": {"Id", "EID"},
// "CoBorrower": {...} or null, "Fields": {id: value}}], "Lists": {name: [entry]}, "Applications":
// [...], "Logs": {...}}. "Lists" holds the loan's repeating groups (liabilities, employers, ...).
// A field that any pair holds is a borrower field and follows the current pair.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EllieMae.EMLite.DataEngine.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EllieMae.EMLite.DataEngine
{
    public class LoanData
    {
        private Dictionary<string, string> fields = new Dictionary<string, string>();
        private List<BorrowerPair> pairs = new List<BorrowerPair>();
        private Dictionary<string, List<JToken>> lists;
        private LogList logList;

        public LoanData(string filePath)
        {
            FilePath = filePath;
            Calculator = new LoanCalculator();
            Load();
        }

        public string FilePath { get; }
        public string Guid { get; private set; }
        public BorrowerPair CurrentBorrowerPair { get; private set; }
        public LoanCalculator Calculator { get; }

        public BorrowerPair[] GetBorrowerPairs()
        {
            return pairs.ToArray();
        }

        public void SetBorrowerPair(BorrowerPair pair)
        {
            CurrentBorrowerPair = pairs.First(p => p.Id == pair.Id);
        }

        public string GetField(string id)
        {
            return GetFieldForPair(id, CurrentBorrowerPair);
        }

        public string GetSimpleField(string id)
        {
            return GetField(id);
        }

        public void SetField(string id, string value)
        {
            if (IsBorrowerField(id))
                CurrentBorrowerPair.Fields[id] = value;
            else
                fields[id] = value;
        }

        public void SetCurrentField(string id, string value)
        {
            SetField(id, value);
        }

        /// <summary>Null for a field that the loan's data does not hold.</summary>
        public string GetFieldForPair(string id, BorrowerPair pair)
        {
            string value;
            (IsBorrowerField(id) ? pair.Fields : fields).TryGetValue(id, out value);
            return value;
        }

        /// <summary>The entries of a repeating group, by the group's name.</summary>
        public List<JToken> GetList(string name)
        {
            List<JToken> list;
            if (!lists.TryGetValue(name, out list))
                lists[name] = list = new List<JToken>();
            return list;
        }

        public LogList GetLogList()
        {
            return logList;
        }

        public void DisclosureTracking2015Created(DisclosureTracking2015Log log)
        {
            log.Created = true;
        }

        /// <summary>Alternate names are kept as "URLA.X<n>" fields of the pair, n from 1.</summary>
        public int GetNumberOfURLAAlternateNames(bool borrower)
        {
            string prefix = borrower ? "URLA.X1" : "URLA.X2";
            return CurrentBorrowerPair.Fields.Keys.Count(k => k.StartsWith(prefix + "."));
        }

        private bool IsBorrowerField(string id)
        {
            return pairs.Any(p => p.Fields.ContainsKey(id));
        }

        /// <summary>Reads the file again; the current pair stays the same pair.</summary>
        public void Load()
        {
            string currentId = CurrentBorrowerPair?.Id;
            JObject data = JObject.Parse(File.ReadAllText(FilePath));
            Guid = (string)data["Guid"];
            fields = data["Fields"].ToObject<Dictionary<string, string>>();
            pairs = data["BorrowerPairs"].Select(p => new BorrowerPair(
                (string)p["Id"],
                p["Fields"].ToObject<Dictionary<string, string>>(),
                p["Borrower"], p["CoBorrower"])).ToList();
            CurrentBorrowerPair = pairs.FirstOrDefault(p => p.Id == currentId) ?? pairs.FirstOrDefault();
            lists = data["Lists"]?.ToObject<Dictionary<string, List<JToken>>>() ?? new Dictionary<string, List<JToken>>();
            logList = new LogList(this);
            JToken logs = data["Logs"];
            if (logs != null)
            {
                foreach (var log in logs["Disclosures"].ToObject<List<DisclosureTracking2015Log>>())
                    logList.AddRecord(log, false);
                foreach (var log in logs["Documents"].ToObject<List<DocumentLog>>())
                    logList.AddRecord(log, false);
            }
        }

        /// <summary>Writes fields, pairs and logs; other parts of the file (written by the web API) stay.</summary>
        public void Save()
        {
            JObject data = JObject.Parse(File.ReadAllText(FilePath));
            data["Fields"] = JObject.FromObject(fields);
            var savedPairs = (JArray)data["BorrowerPairs"];
            foreach (BorrowerPair pair in pairs)
                savedPairs.First(p => (string)p["Id"] == pair.Id)["Fields"] = JObject.FromObject(pair.Fields);
            data["Lists"] = JObject.FromObject(lists);
            data["Logs"] = new JObject
            {
                ["Disclosures"] = JArray.FromObject(logList.OfType<DisclosureTracking2015Log>()),
                ["Documents"] = JArray.FromObject(logList.OfType<DocumentLog>())
            };
            File.WriteAllText(FilePath, data.ToString(Formatting.Indented));
        }
    }

    public class BorrowerPair
    {
        internal BorrowerPair(string id, Dictionary<string, string> fields, JToken borrower, JToken coBorrower)
        {
            Id = id;
            Fields = fields;
            Borrower = new Borrower(this, borrower, "4000", "4002");
            CoBorrower = new Borrower(this, coBorrower, "4004", "4006");
        }

        public string Id { get; }
        public Borrower Borrower { get; }

        /// <summary>Never null: a pair without a co-borrower has one with blank names.</summary>
        public Borrower CoBorrower { get; }

        internal bool HasCoBorrower => !string.IsNullOrEmpty(CoBorrower.Id);
        internal Dictionary<string, string> Fields { get; }

        public override string ToString()
        {
            return HasCoBorrower ? Borrower + " / " + CoBorrower : Borrower.ToString();
        }
    }

    public class Borrower
    {
        private readonly BorrowerPair pair;
        private readonly string firstNameField;
        private readonly string lastNameField;

        internal Borrower(BorrowerPair pair, JToken data, string firstNameField, string lastNameField)
        {
            this.pair = pair;
            this.firstNameField = firstNameField;
            this.lastNameField = lastNameField;
            Id = (string)(data as JObject)?["Id"];
            EID = (string)(data as JObject)?["EID"];
        }

        public string Id { get; }
        public string EID { get; }
        public string FirstName => Field(firstNameField);
        public string LastName => Field(lastNameField);

        private string Field(string id)
        {
            string value;
            return pair.Fields.TryGetValue(id, out value) ? value ?? "" : "";
        }

        public override string ToString()
        {
            return (FirstName + " " + LastName).Trim();
        }
    }

    /// <summary>Keeps what the calculations were asked to record.</summary>
    public class LoanCalculator
    {
        public bool ChangeOfCircumstanceModified { get; private set; }
        public DisclosureTracking2015Log LastDisclosed { get; private set; }
        public DisclosureTracking2015Log LatestDisclosure { get; private set; }

        public void COCInLECDIsModified(bool modified)
        {
            ChangeOfCircumstanceModified = modified;
        }

        public string GetUCD(bool includeLoanEstimate, bool includeClosingDisclosure)
        {
            return "<UCD LE=\"" + includeLoanEstimate + "\" CD=\"" + includeClosingDisclosure + "\"/>";
        }

        public void CalculateLastDisclosedCDorLE(DisclosureTracking2015Log log)
        {
            LastDisclosed = log;
        }

        public void CalculateLatestDisclosure2015(DisclosureTracking2015Log log)
        {
            LatestDisclosure = log;
        }
    }
}

namespace EllieMae.EMLite.DataEngine.Log
{
    public class LogList : List<object>
    {
        private readonly LoanData loanData;

        public LogList(LoanData loanData)
        {
            this.loanData = loanData;
        }

        public void AddRecord(object record, bool fromServer)
        {
            var document = record as DocumentLog;
            if (document != null && document.PairId == null)
                document.PairId = loanData.GetBorrowerPairs().FirstOrDefault(p => p.Borrower.Id == document.BorrowerId)?.Id;
            Add(record);
        }

        public bool ContainsRecord(string guid)
        {
            return this.OfType<DisclosureTracking2015Log>().Any(l => l.Guid == guid)
                || this.OfType<DocumentLog>().Any(l => l.Guid == guid);
        }

        public DocumentLog[] GetDocumentsByTitle(string title)
        {
            return this.OfType<DocumentLog>().Where(d => d.Title == title).ToArray();
        }

        /// <summary>The newest log of that kind and type for the pair, or null.</summary>
        public DisclosureTracking2015Log GetIDisclosureTracking2015LogByType(DisclosureTracking2015Log.DisclosureTrackingType trackingType, DisclosureTracking2015Log.DisclosureTypeEnum disclosureType, bool activeOnly, string pairId)
        {
            return this.OfType<DisclosureTracking2015Log>()
                .Where(l => l.DisclosureType == disclosureType && l.BorrowerPairID == pairId
                    && (trackingType == DisclosureTracking2015Log.DisclosureTrackingType.LE ? l.DisclosedForLE : l.DisclosedForCD))
                .OrderBy(l => l.Date).LastOrDefault();
        }
    }

    public class DocumentLog
    {
        public DocumentLog(string userId, string borrowerId)
        {
            AddedBy = userId;
            BorrowerId = borrowerId;
            Guid = System.Guid.NewGuid().ToString();
            Files = new FileAttachmentList();
            AttachmentTitles = new List<string>();
        }

        public string Guid { get; set; }
        public string AddedBy { get; set; }
        public string BorrowerId { get; set; }
        public string PairId { get; set; }
        public string Title { get; set; }
        public bool OpeningDocument { get; set; }
        public FileAttachmentList Files { get; set; }
        public List<string> AttachmentTitles { get; set; }
    }

    public class FileAttachmentList : List<string>
    {
        public void Add(string fileId, string userId, bool active, DateTime date)
        {
            Add(fileId);
        }
    }

    public class DisclosureTrackingFormItem
    {
        public enum FormType { None, eDisclosure, Standard, Custom, NeedsAttention, Closing, eFolder, Cover }

        public string Name { get; set; }
        public FormType Type { get; set; }
    }

    public class DisclosureTracking2015Log
    {
        public enum DisclosedMethod { ByMail, eDisclosure, Fax, InPerson, Other, Email, SDK }
        public enum DisclosureTypeEnum { Initial, ReDisclosed, PostConsummation }
        public enum DisclosureTrackingType { LE, CD }

        [JsonConstructor]
        private DisclosureTracking2015Log()
        {
        }

        public DisclosureTracking2015Log(DateTime date, LoanData loanData, bool disclosedForLE, bool disclosedForCD, bool includeFields, bool fromServer, bool withLoanEstimate, bool withSafeHarbor)
        {
            Date = date;
            DisclosedForLE = disclosedForLE;
            DisclosedForCD = disclosedForCD;
            Guid = System.Guid.NewGuid().ToString();
            FormItems = new List<DisclosureTrackingFormItem>();
            DisclosedFields = new Dictionary<string, string>();
        }

        public string Guid { get; set; }
        public DateTime Date { get; set; }
        public bool DisclosedForLE { get; set; }
        public bool DisclosedForCD { get; set; }
        public bool Created { get; set; }
        public List<DisclosureTrackingFormItem> FormItems { get; set; }
        public Dictionary<string, string> DisclosedFields { get; set; }
        public string DisclosedBy { get; set; }
        public string DisclosedByFullName { get; set; }
        public string BorrowerPairID { get; set; }
        public string DisclosedMethodOther { get; set; }
        public string BorrowerDisclosedMethodOther { get; set; }
        public string CoBorrowerDisclosedMethodOther { get; set; }
        public string eDisclosureBorrowerName { get; set; }
        public string eDisclosureCoBorrowerName { get; set; }
        public string FulfillmentOrderedBy { get; set; }
        public string FulfillmentOrderedBy_CoBorrower { get; set; }
        public string eDisclosureBorrowerEmail { get; set; }
        public string eDisclosureCoBorrowerEmail { get; set; }
        public string eDisclosureLOUserId { get; set; }
        public string eDisclosurePackageViewableFile { get; set; }
        public string EDSRequestGuid { get; set; }
        public string eDisclosurePackageID { get; set; }
        public string eDisclosureConsentPDF { get; set; }
        public DisclosedMethod DisclosureMethod { get; set; }
        public DisclosedMethod BorrowerDisclosedMethod { get; set; }
        public DisclosedMethod CoBorrowerDisclosedMethod { get; set; }
        public DisclosureTypeEnum DisclosureType { get; set; }
        public bool IsBorrowerTypeLocked { get; set; }
        public bool IsCoBorrowerTypeLocked { get; set; }
        public bool IsDisclosedDailyInterestLocked { get; set; }
        public bool IsDisclosedAPRLocked { get; set; }
        public bool IsDisclosedFinanceChargeLocked { get; set; }
        public bool eDisclosureApplicationPackage { get; set; }
        public bool eDisclosureApprovalPackage { get; set; }
        public bool eDisclosureLockPackage { get; set; }
        public bool eDisclosureThreeDayPackage { get; set; }
        public string UCD { get; set; }
        public DateTime DisclosedDate { get; set; }
        public DateTime eDisclosurePackageCreatedDate { get; set; }

        public void AddDisclosedFormItem(string name, DisclosureTrackingFormItem.FormType type)
        {
            FormItems.Add(new DisclosureTrackingFormItem { Name = name, Type = type });
        }

        public void SetDisclosedField(string id, string value)
        {
            DisclosedFields[id] = value;
        }
    }
}
