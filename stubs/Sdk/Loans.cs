// Stand-in for the host program's SDK (the loan object). It reads and writes the loan's data
// file through EllieMae.EMLite.DataEngine.LoanData; attachments are kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EllieMae.EMLite.DataEngine.Log;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using DataEngine = EllieMae.EMLite.DataEngine;

namespace EllieMae.Encompass.BusinessObjects.Loans
{
    public class Loan
    {
        public Loan(Client.Session session, string filePath)
        {
            Session = session;
            LoanData = new DataEngine.LoanData(filePath);
            Fields = new LoanFields(this);
            Attachments = new AttachmentList();
            Log = new LoanLog(this);
        }

        /// <summary>Not public, as in the host: the two parts read it by reflection.</summary>
        internal DataEngine.LoanData LoanData { get; }

        public Client.Session Session { get; }
        public string Guid => LoanData.Guid;
        public bool Locked { get; private set; }
        public LoanFields Fields { get; }
        public AttachmentList Attachments { get; }
        public LoanLog Log { get; }

        public LoanItemList Liabilities => new LoanItemList(LoanData.GetList("Liabilities"));
        public LoanItemList Mortgages => new LoanItemList(LoanData.GetList("Mortgages"));
        public LoanItemList Deposits => new LoanItemList(LoanData.GetList("Deposits"));
        public LoanItemList BorrowerEmployers => new LoanItemList(LoanData.GetList("BorrowerEmployers"));
        public LoanItemList CoBorrowerEmployers => new LoanItemList(LoanData.GetList("CoBorrowerEmployers"));
        public LoanItemList URLAAdditionalLoans => new LoanItemList(LoanData.GetList("URLAAdditionalLoans"));
        public LoanItemList URLAGiftsGrants => new LoanItemList(LoanData.GetList("URLAGiftsGrants"));
        public LoanItemList URLAOtherAssets => new LoanItemList(LoanData.GetList("URLAOtherAssets"));
        public LoanItemList URLAOtherLiabilities => new LoanItemList(LoanData.GetList("URLAOtherLiabilities"));
        public LoanItemList URLAOtherIncome => new LoanItemList(LoanData.GetList("URLAOtherIncome"));

        public BorrowerPairs BorrowerPairs => new BorrowerPairs(LoanData.GetBorrowerPairs().Select(p => new BorrowerPair(p)));

        public void Lock()
        {
            Locked = true;
        }

        public void Unlock()
        {
            Locked = false;
        }

        public void Commit()
        {
            LoanData.Save();
        }

        public void Refresh()
        {
            LoanData.Load();
        }
    }

    public class LoanFields
    {
        private readonly Loan loan;

        internal LoanFields(Loan loan)
        {
            this.loan = loan;
        }

        public Field this[string id] => new Field(loan, id);
    }

    public class Field
    {
        private readonly Loan loan;

        internal Field(Loan loan, string id)
        {
            this.loan = loan;
            ID = id;
        }

        public string ID { get; }

        /// <summary>Values are strings; a date is kept as MM/dd/yyyy.</summary>
        public object Value
        {
            get { return loan.LoanData.GetField(ID); }
            set { loan.LoanData.SetField(ID, value is DateTime ? ((DateTime)value).ToString("MM/dd/yyyy") : value?.ToString()); }
        }

        public string GetValueForBorrowerPair(BorrowerPair pair)
        {
            return loan.LoanData.GetFieldForPair(ID, pair.Pair);
        }
    }

    public class BorrowerPairs : IEnumerable<BorrowerPair>
    {
        private readonly List<BorrowerPair> pairs;

        internal BorrowerPairs(IEnumerable<BorrowerPair> pairs)
        {
            this.pairs = pairs.ToList();
        }

        public int Count => pairs.Count;
        public BorrowerPair this[int index] => pairs[index];

        public IEnumerator<BorrowerPair> GetEnumerator()
        {
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class BorrowerPair
    {
        internal BorrowerPair(DataEngine.BorrowerPair pair)
        {
            Pair = pair;
            Borrower = new Borrower(pair.Borrower.Id);
            CoBorrower = pair.HasCoBorrower ? new Borrower(pair.CoBorrower.Id) : null;
        }

        internal DataEngine.BorrowerPair Pair { get; }
        public Borrower Borrower { get; }

        /// <summary>Null when the pair has no co-borrower.</summary>
        public Borrower CoBorrower { get; }

        public override string ToString()
        {
            return Pair.ToString();
        }
    }

    public class Borrower
    {
        internal Borrower(string id)
        {
            ID = id;
        }

        public string ID { get; }
    }

    /// <summary>A repeating group of the loan; its entries are numbered from 1.</summary>
    public class LoanItemList
    {
        private readonly List<Newtonsoft.Json.Linq.JToken> entries;

        internal LoanItemList(List<Newtonsoft.Json.Linq.JToken> entries)
        {
            this.entries = entries;
        }

        public int Count => entries.Count;

        public void RemoveAt(int index)
        {
            entries.RemoveAt(index - 1);
        }
    }

    public class Attachment
    {
        public string ID { get; internal set; }
        public string Title { get; set; }
        public byte[] Data { get; internal set; }
        public int Size => Data.Length;
    }

    public class AttachmentList : List<Attachment>
    {
        public Attachment AddObject(DataObject data, string extension)
        {
            var attachment = new Attachment { ID = Guid.NewGuid() + extension, Data = data.Data };
            Add(attachment);
            return attachment;
        }
    }
}

namespace EllieMae.Encompass.BusinessObjects.Loans.Logging
{
    public class LoanLog
    {
        private readonly Loan loan;

        internal LoanLog(Loan loan)
        {
            this.loan = loan;
        }

        /// <summary>The document logs of the loan's data, as SDK objects.</summary>
        public IEnumerable<TrackedDocument> TrackedDocuments =>
            loan.LoanData.GetLogList().OfType<DocumentLog>().Select(d => new TrackedDocument(loan, d)).ToList();
    }

    public class TrackedDocument
    {
        private readonly DocumentLog log;

        internal TrackedDocument(Loan loan, DocumentLog log)
        {
            this.log = log;
            BorrowerPair = loan.BorrowerPairs.FirstOrDefault(p => p.Borrower.ID == log.BorrowerId);
        }

        public string Title => log.Title;
        public BorrowerPair BorrowerPair { get; }

        public void Attach(Attachment attachment)
        {
            log.AttachmentTitles.Add(attachment.Title);
        }
    }
}
