/*
 * Declares the state of an Encompass custom form that compares loan data with Floify data. It
 * holds references to the form's panels, buttons and header label, flags that track discrepancies
 * and whether updates are allowed, vertical layout positions for each section, mapping counters,
 * and the response objects, borrower pairs and flow data the form works with. The loan section and
 * the six borrower-pair sections each get a matching panel, button and pair of position fields.
 * The constructor is empty, so every value starts from the initializers here.
 */
using System.Collections.Generic;
using System.Net.Http;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.Collections;
using EllieMae.Encompass.Forms;
using EllieMae.EMLite.DataEngine;
using EllieMae.EMLite.RemotingServices;
using EllieMae.EMLite.Trading;
using DTO;
using Services;
using Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace WeldaNia
{
    public partial class EncompassFloifyDataDiscrepancy : EllieMae.Encompass.Forms.Form
    {
        #region Instance Variables & Objects

        private EllieMae.Encompass.Forms.Form Form1 = null;
        private Panel pnlForm = null;
        private Panel pnlLoan = null;
        private Panel pnlBPair1 = null;
        private Panel pnlBPair2 = null;
        private Panel pnlBPair3 = null;
        private Panel pnlBPair4 = null;
        private Panel pnlBPair5 = null;
        private Panel pnlBPair6 = null;
        private Panel pnlHeader = null;
        private Panel pnlHeaderInfo = null;

        private Button btnLoan = null;
        private Button btnPair1 = null;
        private Button btnPair2 = null;
        private Button btnPair3 = null;
        private Button btnPair4 = null;
        private Button btnPair5 = null;
        private Button btnPair6 = null;

        private Label lblSectionHeader = null;
        


        private bool dataDiscrepancy = false;
        private bool headerVisible = false;
        private bool tokenGenerated = false;
        private bool eligibleToUpdate = false;
        private bool liabilityUpdate = false;
        private bool reoUpdate = false;
        private bool bPairTabDiscrepancy = false;
        private bool updatedLoanInfo = false;

        /// <summary>
        /// Six entries, one for each pair panel and button, and all of them start false.
        /// </summary>
        bool[] pairTabSelected = new bool[6];

        private HttpService httpService = new HttpService();
        private DataDiscrepancy encompassFloifyMapping = new DataDiscrepancy();
        private LoanApiResponse loanAPI = new LoanApiResponse();
        private List<BorrowerPairResponse> floifyBorrowerPairsInfo = new List<BorrowerPairResponse>();
        private List<FlowResponse> flows = new List<FlowResponse>();

        /// <summary>
        /// Running vertical offsets, one for the loan section and one for each pair, all starting
        /// at 50; the pnlForm counterparts below start at 0 instead.
        /// </summary>
        private int loanPositionY = 50;
        private int pair1PositionY = 50;
        private int pair2PositionY = 50;
        private int pair3PositionY = 50;
        private int pair4PositionY = 50;
        private int pair5PositionY = 50;
        private int pair6PositionY = 50;
        private int pnlFormLoanPositionY = 0;
        private int pnlFormpair1PositionY = 0;
        private int pnlFormpair2PositionY = 0;
        private int pnlFormpair3PositionY = 0;
        private int pnlFormpair4PositionY = 0;
        private int pnlFormpair5PositionY = 0;
        private int pnlFormpair6PositionY = 0;

        private int loanMappingFieldCount = 0;
        private int bPairMappingFieldCount = 0;

        private string discrepancyImageStr = string.Empty;
        private string successImageStr = string.Empty;

        private string borrowerFaceToFaceInterview = string.Empty;
        private string coBorrowerFaceToFaceInterview = string.Empty;

        /// <summary>
        /// Keyed by an int, so one JObject of 1003 data can be kept per key, unlike the single
        /// flow1003Info below.
        /// </summary>
        private Dictionary<int, JObject> multipleFlows1003Info = new Dictionary<int, JObject>();

        private BorrowerPair CurrentBPair = null;
        /// <summary>
        /// Both start null, so any code that reads CurrentBPair or borrowerPairs must allow for
        /// that until they are assigned.
        /// </summary>
        private BorrowerPair[] borrowerPairs = null;
        private JObject flow1003Info = new JObject();
        private HTMLFont htmlBoldFont = new HTMLFont();
        private HTMLFont htmlNormalFont = new HTMLFont();
        private LoanData loanData = null;
        private DataObject dataObject = new DataObject();

        bool coBorrower = false;

        #endregion Instance Variables & Objects

        public EncompassFloifyDataDiscrepancy()
        {

        }
    }
}
