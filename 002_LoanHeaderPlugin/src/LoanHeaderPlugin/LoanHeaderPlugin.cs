/*
 * Adds buttons to the Encompass loan tab for a data-sync popup and for starting initial and
 * closing disclosures, then runs those disclosures from start to finish. A login hook finds the
 * main tab control. Each switch to the loan tab adds the loader, the buttons and the co-borrower
 * flag. Settings live in the shared static AppData.CdoConfig, read from a global custom data
 * object or a per-user one. Each disclosure click saves the loan and gets a token. For each
 * borrower pair in turn it then takes a server lock, applies a plan code, polls an audit and a
 * document order, and writes a disclosure tracking log with the downloaded PDFs.
 */
using EllieMae.EMLite.ClientServer;
using EllieMae.EMLite.ClientServer.SkyDrive;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.ComponentModel;
using EllieMae.EMLite.DataEngine;
using EllieMae.EMLite.DataEngine.Log;
using EllieMae.EMLite.LoanUtils.SkyDrive;
using EllieMae.EMLite.RemotingServices;
using Form = System.Windows.Forms.Form;
using DataObject = EllieMae.Encompass.BusinessObjects.DataObject;
using BorrowerPair = EllieMae.EMLite.DataEngine.BorrowerPair;
using AuthInfo = DTO.AuthInfo;
using EllieMae.EMLite.Common.UI;
using System.Threading;
using LoanHeaderPlugin.Common;
using LoanHeaderPlugin.Properties;
using Services;
using LoanHeaderPlugin.DTO;

namespace LoanHeaderPlugin
{
    /// <summary>
    /// The class derives from the Encompass form type but works through events. The constructor
    /// hooks login and loan-open. All later work starts from tab changes and button clicks. The
    /// fields keep the main form, the loan tab page and the controls this class creates, so later
    /// handlers can reach them without searching the whole window again.
    /// </summary>
    [Plugin]
    public class LoanHeaderPlugin : EllieMae.Encompass.Forms.Form
    {
        #region Class Declarations
        private Form form;
        private static readonly Random s_random = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// The loader picture and its caption are created once and reused. BindLoader adds these
        /// same instances to the tab page on each visit. ToggleLoader and SetLoaderCaption may swap
        /// the references for the controls they find by name on the current tab page.
        /// </summary>
        private PictureBox loader = new PictureBox();
        private Label lblLoaderCaption = new Label();
        /// <summary>
        /// Login sets this to the loan tab page. Every later tab change sets it to whichever page
        /// is selected. Every Controls.Find in this class searches this page, so the loader,
        /// caption and button lookups only find their controls while it points at the page where
        /// they were added.
        /// </summary>
        private TabPage tabPage;
        private TabControl tab;
        private TabPage formPage;
        /// <summary>
        /// Each handler reassigns this from this.Loan or EncompassApplication.CurrentLoan before it
        /// works. The SDK lock, commit, refresh and GUID-based REST helpers all act on whatever
        /// loan it holds at that moment.
        /// </summary>
        private Loan loan;
        /// <summary>
        /// One HttpService instance serves every REST call in the class: token, locks, plan codes,
        /// audits, document orders and unlocks.
        /// </summary>
        private HttpService httpService = new HttpService();
        /// <summary>
        /// A reused buffer. SaveUserCDO loads the serialized per-user config into it before saving
        /// it as a user custom data object.
        /// </summary>
        private DataObject dataObject = new DataObject();
        /// <summary>
        /// Both check boxes are found and cached on the first OpenForm failure. Later failures tick
        /// the cached boxes directly and skip the search.
        /// </summary>
        private CheckBox allFormBox;
        /// <summary>
        /// The two kick-off buttons are field instances, not recreated per visit. This lets
        /// AppendFeatureButtons re-subscribe their handlers without stacking them. It also lets
        /// SetIDButton, SetICDButton and EnableICDButton update the same controls that sit on the
        /// panel.
        /// </summary>
        private Button btnKickID = new Button();
        private Button btnKickICD = new Button();
        private CheckBox chkAlphaForms;
        /// <summary>
        /// Set by CheckCoBorrower. It picks the data-sync popup height and is copied into
        /// EncompassServiceConfig.CoBorrower before the per-user config is saved or the branch form
        /// opens.
        /// </summary>
        private bool coBorrower;
        private TabControl toolsFormsTabControl;
        private const int TenMegaBytes = 10485760; // 10 MB (10 * 1024 * 1024 bytes)
        #endregion

        #region Public Constructor
        /// <summary>
        /// Initialize plugin.
        /// </summary>
        public LoanHeaderPlugin()
        {
            // The plugin does nothing until these events fire. Login finds the UI controls, and
            // each loan open clears the per-user config object so the next sync click rebuilds it.
            EncompassApplication.Login += Application_Login;
            EncompassApplication.LoanOpened += LoanOpened;

            // Reads the global custom data object when the plugin is constructed.
            // AppData.CdoConfig then holds the persona and milestone settings that
            // AppendFeatureButtons and SetIDButton/SetICDButton read. If the object is absent,
            // AppData.CdoConfig keeps whatever it held before.
            var dataObject = EncompassApplication.Session.DataExchange.GetCustomDataObject("Melnetia.Floify.json");

            if (dataObject != null)
            {
                // The object's bytes are decoded as UTF-8 and parsed as JSON into CDOConfig. A
                // malformed payload throws here, inside the constructor.
                AppData.CdoConfig = JsonConvert.DeserializeObject<global::Config.CDOConfig>(Encoding.UTF8.GetString(dataObject.Data));
            }
        }
        #endregion

        #region Public Methods

        #region Encompass Events
        private void Application_Login(object sender, EventArgs e)
        {
            // The main window is kept so its tab control can be searched. The loan tab page is
            // searched later for the panel, loader and form controls.
            form = Session.MainForm;

            // The search is recursive (true). The next line indexes the first match, so the code
            // expects at least one control named "tabControl". With none, the indexer throws.
            Control[] wElemArray = form.Controls.Find("tabControl", true);
            tab = wElemArray[0] as TabControl;
            // All later UI setup depends on this subscription. Login only finds the loan tab; it
            // adds no controls itself.
            tab.SelectedIndexChanged += Tab_SelectedIndexChanged;

            // Picks the page named "loanTabPage" so tabPage is ready before any tab change. If no
            // page has that name, tabPage stays as it was.
            foreach (TabPage wTab in tab.TabPages)
            {
                if (wTab.Name.Equals("loanTabPage"))
                {
                    tabPage = wTab;
                    break;
                }
            }

            return;
        }

        private void Tab_SelectedIndexChanged(object sender, EventArgs e)
        {
            // tabPage follows the selection. After the user leaves the loan tab it points at
            // another page until they come back.
            tabPage = tab.TabPages[tab.SelectedIndex];

            // Setup runs again on every visit to the loan tab. BindLoader re-adds the same control
            // instances. AppendFeatureButtons replaces the sync button by name and re-evaluates
            // the kick-off buttons. The co-borrower flag is recomputed from the current loan.
            if (tabPage != null && tabPage.Name.Equals("loanTabPage"))
            {
                BindLoader();
                AppendFeatureButtons();
                CheckCoBorrower();
            }
        }

        /// <summary>
        /// Places the loader and caption at fixed pixel positions on the current tab page. They
        /// stay hidden unless show is true. Called on each loan-tab visit, and by ToggleLoader when
        /// no control named "pictureBoxLoader" is found on the page.
        /// </summary>
        public void BindLoader(bool show = false)
        {
            this.loader.Image = Resources.Loader;
            this.loader.Name = "pictureBoxLoader";
            this.loader.AutoSize = false;
            this.loader.Size = new Size(60, 60);
            this.loader.SizeMode = PictureBoxSizeMode.StretchImage;
            this.loader.Location = new Point(1016, 435);
            this.loader.Visible = show;
            this.loader.BackgroundImageLayout = ImageLayout.Center;
            this.loader.Margin = new Padding(0);
            this.loader.Text = string.Empty;
            this.tabPage.Controls.Add(this.loader);

            this.lblLoaderCaption.Name = "lblLoaderCaption";
            this.lblLoaderCaption.Text = "Please Wait...";
            // This is only the starting spot. SetLoaderCaption moves the caption left for longer
            // texts using SetLoaderCaptionPosition.
            this.lblLoaderCaption.Location = new Point(1036, 506);
            this.lblLoaderCaption.Visible = show;
            this.lblLoaderCaption.AutoSize = true;
            this.lblLoaderCaption.Margin = new Padding(0);
            this.lblLoaderCaption.TextAlign = ContentAlignment.MiddleLeft;
            this.tabPage.Controls.Add(this.lblLoaderCaption);
        }

        private void AppendFeatureButtons()
        {
            // The button panel is found by name inside the loan tab. When it is missing, the else
            // branch only refreshes the loan reference and the enabled state of the existing
            // kick-off buttons.
            Control[] wElemArray = tabPage.Controls.Find("flowLayoutPanel1", true);
            if (wElemArray != null && wElemArray.Count() > 0)
            {
                FlowLayoutPanel panel = (FlowLayoutPanel)wElemArray[0];
                if (panel != null)
                {
                    // A new sync button is built on each visit. Its Location is given, but a
                    // FlowLayoutPanel arranges its children in flow order, so the position comes
                    // from the add order.
                    Button btnFloifyEncompassDataSync = new Button();
                    btnFloifyEncompassDataSync.Name = "btnFloifyEncompassDataSync";
                    btnFloifyEncompassDataSync.Text = "Encompass/ Floify Data Sync";
                    btnFloifyEncompassDataSync.Location = new System.Drawing.Point(423, 3);
                    btnFloifyEncompassDataSync.Size = new System.Drawing.Size(175, 23);
                    btnFloifyEncompassDataSync.Click += FloifyEncompassDataSync_Click;
                    // Removing by key first drops the button added on an earlier visit, so the
                    // panel holds one sync button no matter how often the loan tab is entered.
                    panel.Controls.RemoveByKey(btnFloifyEncompassDataSync.Name);
                    panel.Controls.Add(btnFloifyEncompassDataSync);

                    // Later checks and SetIDButton/SetICDButton read fields from this loan, so it
                    // is captured before the persona checks.
                    this.loan = this.Loan;

                    bool IsPersonaFoundForIDFloify = false;
                    bool IsPersonaFoundForICDFloify = false;

                    // Null-conditional access gives null when there is no loan, session or user.
                    // The next condition then skips both kick-off buttons.
                    var user = this.loan?.Session?.GetCurrentUser()?.Personas;

                    // Every piece must be present before the persona lists are read. Without a
                    // config, neither kick-off button is shown.
                    if (this.loan != null && this.loan.Session != null && this.loan.Session.UserID != null && AppData.CdoConfig != null && user != null)
                    {
                        if (AppData.CdoConfig.OptedInIDPersonas != null)
                        {
                            foreach (string p in AppData.CdoConfig.OptedInIDPersonas)
                            {
                                var persona = this.loan.Session.Users.Personas.GetPersonaByName(p);

                                if (persona != null)
                                {
                                    // The first configured persona that the user holds decides the
                                    // result; names that do not resolve on the server are skipped.
                                    IsPersonaFoundForIDFloify = user.Contains(persona);
                                    if (IsPersonaFoundForIDFloify)
                                        break;
                                }
                            }
                        }

                        if (AppData.CdoConfig.OptedInICDPersonas != null)
                        {
                            foreach (string p in AppData.CdoConfig.OptedInICDPersonas)
                            {
                                var persona = this.loan.Session.Users.Personas.GetPersonaByName(p);

                                if (persona != null)
                                {
                                    // Same rule as for initial disclosures: the loop stops at the
                                    // first persona that the user holds.
                                    IsPersonaFoundForICDFloify = user.Contains(persona);
                                    if (IsPersonaFoundForICDFloify)
                                        break;
                                }
                            }
                        }

                        // The ICD button is added before the initial-disclosure button, so in the
                        // flow panel it appears right after the sync button. Each button is added
                        // only for users who hold one of its opted-in personas.
                        if (IsPersonaFoundForICDFloify)
                        {
                            btnKickICD.Name = "btnFloifyKickOffICD";
                            btnKickICD.Text = "Kick off ICD";
                            btnKickICD.Location = new System.Drawing.Point(423, 3);
                            btnKickICD.Size = new System.Drawing.Size(90, 23);
                            // Removing the handler before adding it keeps exactly one Click
                            // subscription on the reused field button, even after many loan-tab
                            // visits.
                            btnKickICD.Click -= this.FloifyKickICD_Click;
                            btnKickICD.Click += this.FloifyKickICD_Click;
                            // Sets Enabled from the loan's milestone and disclosure date fields
                            // before the button is shown.
                            this.SetICDButton();
                            panel.Controls.Add(btnKickICD);
                        }

                        if (IsPersonaFoundForIDFloify)
                        {
                            btnKickID.Name = "btnFloifyKickInitialDisclosure";
                            btnKickID.Text = "Kick off Initial Disclosures";
                            btnKickID.Location = new System.Drawing.Point(423, 3);
                            btnKickID.Size = new System.Drawing.Size(175, 23);
                            btnKickID.Click -= this.FloifyKickInitialDisclosure_Click;
                            btnKickID.Click += this.FloifyKickInitialDisclosure_Click;
                            this.SetIDButton();
                            panel.Controls.Add(btnKickID);
                        }
                    }
                }
            }
            else
            {
                // No panel was found, so no buttons are added. The loan reference is refreshed and
                // the existing field buttons are re-evaluated against the current loan.
                this.loan = EncompassApplication.CurrentLoan;

                if (this.btnKickID != null)
                    this.SetIDButton();

                if (this.btnKickICD != null)
                    this.SetICDButton();
            }
        }

        /// <summary>
        /// Disables the initial-disclosure button when the milestone is set but differs from
        /// OptedInIDMilestone, or when field 3152 already has a value.
        /// CreateDisclosureTrackingLogAndCreateDocWithAttachment stamps field 3152 with today's
        /// date for an initial LE. Example: milestone equals the configured one and 3152 is empty,
        /// so the button is enabled. Once 3152 has a date, it is disabled. A null milestone with an
        /// empty 3152 also leaves it enabled.
        /// </summary>
        private void SetIDButton()
        {
            if (
                        (loan.Fields["MS.STATUS"].Value != null 
                        && loan.Fields["MS.STATUS"].Value.ToString() != AppData.CdoConfig.OptedInIDMilestone)
                        || (loan.Fields["3152"].Value != null 
                        && loan.Fields["3152"].Value.ToString() != string.Empty)
                )
            {
                this.btnKickID.Enabled = false;
            }
            else
            {
                this.btnKickID.Enabled = true;
            }
        }

        /// <summary>
        /// Disables the ICD button when field 3977 has a value, or when the milestone is set,
        /// differs from OptedInICDMilestone and field 3152 is still empty. Example: the milestone
        /// is some other value but 3152 holds the initial LE date and 3977 is empty, so the button
        /// is enabled. After a CD log stamps 3977, it is disabled for good.
        /// </summary>
        private void SetICDButton()
        {
            if (((loan.Fields["MS.STATUS"].Value != null 
                        && loan.Fields["MS.STATUS"].Value.ToString() != AppData.CdoConfig.OptedInICDMilestone)
                        && (loan.Fields["3152"].Value == null 
                        || loan.Fields["3152"].Value.ToString() == string.Empty))
                        || (loan.Fields["3977"].Value != null 
                        && loan.Fields["3977"].Value.ToString() != string.Empty)
                )
            {
                this.btnKickICD.Enabled = false;
            }
            else
            {
                this.btnKickICD.Enabled = true;
            }
        }

        /// <summary>
        /// Sets the flag when either field 4004 or field 4006 holds a non-empty value, and clears
        /// it otherwise. It reads EncompassApplication.CurrentLoan directly, not the loan field.
        /// </summary>
        private void CheckCoBorrower()
        {
            if ((EncompassApplication.CurrentLoan.Fields["4004"].Value != null 
                && !EncompassApplication.CurrentLoan.Fields["4004"].Value.ToString().Equals(string.Empty))
                || (EncompassApplication.CurrentLoan.Fields["4006"].Value != null 
                && !EncompassApplication.CurrentLoan.Fields["4006"].Value.ToString().Equals(string.Empty)))
            {
                coBorrower = true;
            }
            else
            {
                coBorrower = false;
            }
        }

        /// <summary>
        /// On every loan open, deletes the per-user config object, whose key is a fixed prefix, the
        /// user ID and ".json". The next sync click therefore finds no per-user config and rebuilds
        /// it from the global one through SaveUserCDO.
        /// </summary>
        private void LoanOpened(object sender, EventArgs e)
        {
            var currentUserDataObject = EncompassApplication.CurrentUser.GetCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json");

            if (currentUserDataObject != null)
            {
                EncompassApplication.CurrentUser.DeleteCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json");
            }
        }

        #endregion

        #region Encompass Metadata/Price Link
        /// <summary>
        /// Resets the shared config and reloads the per-user copy, then chooses a path. With
        /// complete credentials it opens the sync popup. With no config, or both credentials null,
        /// it saves a per-user copy of the global config and opens the branch-mapping form. Any
        /// other shape of config raises an alert.
        /// </summary>
        private async void FloifyEncompassDataSync_Click(object sender, EventArgs e)
        {
            this.loan = this.Loan;
            try
            {
                // Clearing first makes the branch test reflect only the per-user object. If none
                // exists, CdoConfig stays null and the second branch runs.
                AppData.CdoConfig = null;
                this.GetUserCDO();
                if (AppData.CdoConfig != null
                    && AppData.CdoConfig.FloifyServiceConfig != null
                    && AppData.CdoConfig.FloifyServiceConfig.Authorization != null
                    && AppData.CdoConfig.FloifyServiceConfig.XAPIKEY != null)
                {
                    await OpenForm(false, (int)FeaturesEnum.EncompassDataSync);
                }
                else if ((AppData.CdoConfig == null)
                    || (AppData.CdoConfig != null
                    && AppData.CdoConfig.FloifyServiceConfig != null
                    && AppData.CdoConfig.FloifyServiceConfig.Authorization == null
                    && AppData.CdoConfig.FloifyServiceConfig.XAPIKEY == null))
                {
                    // Copies the global config into a per-user object, with the co-borrower flag
                    // and the feature number set, before the branch-mapping form opens. If the
                    // global object is missing, CdoConfig stays null and GoToForm skips the flag
                    // update.
                    this.SaveUserCDO();
                    await OpenForm(true, (int)FeaturesEnum.EncompassDataSync);
                }
                else
                {
                    // Reached when a config exists but FloifyServiceConfig is null, or exactly one
                    // of Authorization and XAPIKEY is null. Example: Authorization set and XAPIKEY
                    // null fails the first test, and also the second test, which needs both to be
                    // null.
                    Macro.Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                }
            }
            catch (Exception ex)
            {
                // Any failure moves to the borrower summary form, waits two seconds and tries the
                // popup again without branch mapping.
                Macro.GoToForm("Borrower Summary - Origination");

                await Task.Delay(2000);
                await OpenForm(false, (int)FeaturesEnum.EncompassDataSync);
            }
        }

        /// <summary>
        /// Reads the per-user object under the same key that LoanOpened deletes and SaveUserCDO
        /// writes. It overwrites AppData.CdoConfig only when the object exists.
        /// </summary>
        private void GetUserCDO()
        {
            var dataObject = EncompassApplication.CurrentUser.GetCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json");

            if (dataObject != null)
            {
                AppData.CdoConfig = JsonConvert.DeserializeObject<global::Config.CDOConfig>(Encoding.UTF8.GetString(dataObject.Data));
            }
        }

        /// <summary>
        /// Reloads the global object into AppData.CdoConfig, adjusts it for this loan and stores
        /// the result as the current user's object. The next GetUserCDO call then returns it.
        /// </summary>
        private void SaveUserCDO()
        {
            var dataObject = EncompassApplication.Session.DataExchange.GetCustomDataObject("Melnetia.Floify.json");

            if (dataObject != null)
            {
                AppData.CdoConfig = JsonConvert.DeserializeObject<global::Config.CDOConfig>(Encoding.UTF8.GetString(dataObject.Data));

                if (AppData.CdoConfig != null)
                {
                    this.CheckCoBorrower();

                    if (coBorrower)
                    {
                        // The if/else mirrors the coBorrower flag just computed into the stored
                        // config.
                        AppData.CdoConfig.EncompassServiceConfig.CoBorrower = true;
                    }
                    else
                    {
                        AppData.CdoConfig.EncompassServiceConfig.CoBorrower = false;
                    }

                    // Records the data-sync feature number in the saved config alongside the
                    // co-borrower flag.
                    AppData.CdoConfig.FloifyFeature = (int)FeaturesEnum.EncompassDataSync; //Encompass Data Sync

                    // The config is serialized to JSON, encoded as UTF-8 into the reused
                    // DataObject, then saved under the per-user key.
                    this.dataObject.Load(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(AppData.CdoConfig)));
                    EncompassApplication.CurrentUser.SaveCustomDataObject("Melnetia.FloifyConfig." + EncompassApplication.CurrentUser.ID + ".json", this.dataObject);
                }
            }
        }
        #endregion

        #region Encompass Open Form
        /// <summary>
        /// Makes one attempt at the target form. On failure it ticks the "all forms" check boxes,
        /// waits two seconds and tries once more. That second attempt has no catch, so its
        /// exception goes to the caller.
        /// </summary>
        private async Task OpenForm(bool mapBranch = false, int feature = 0)
        {
            try
            {
                this.GoToForm(mapBranch, feature);
            }
            catch (Exception ex)
            {
                // The first failure finds and ticks the check boxes through the tools tab. Later
                // failures tick the cached instances.
                if (this.allFormBox == null)
                {
                    this.EnableAllFormToHandleException();
                }
                else
                {
                    this.allFormBox.Checked = true;

                    if (chkAlphaForms != null)
                    {
                        this.chkAlphaForms.Checked = true;
                    }
                }

                await Task.Delay(2000);
                this.GoToForm(mapBranch, feature);
            }
        }

        /// <summary>
        /// With mapBranch set, mirrors the co-borrower flag into the service config and opens the
        /// branch-mapping form. Otherwise, and only for the data-sync feature number, opens the
        /// sync popup. Any other feature value does nothing.
        /// </summary>
        private void GoToForm(bool mapBranch = false, int Feature = 0)
        {
            if (mapBranch)
            {
                if (AppData.CdoConfig != null)
                {
                    if (AppData.CdoConfig.EncompassServiceConfig != null)
                    {
                        if (coBorrower)
                        {
                            AppData.CdoConfig.EncompassServiceConfig.CoBorrower = true;
                        }
                        else
                        {
                            AppData.CdoConfig.EncompassServiceConfig.CoBorrower = false;
                        }
                    }
                }

                Macro.GoToForm("Map Floify Branch");
            }
            else if (Feature == (int)FeaturesEnum.EncompassDataSync)
            {
                if (coBorrower)
                {
                    // The popup is 657 pixels tall when the loan has co-borrower data and 420
                    // otherwise. The width is 876 in both cases.
                    Macro.Popup("Encompass/ Floify Data Sync", "Encompass/ Floify Data Sync", 876, 657);
                }
                else
                {
                    Macro.Popup("Encompass/ Floify Data Sync", "Encompass/ Floify Data Sync", 876, 420);
                }
            }
        }

        /// <summary>
        /// Finds the tools tab control inside the loan tab, then its "formPage" page, and ticks the
        /// "allFormBox" and "chkAlphaForms" check boxes there. The boxes are cached for later
        /// OpenForm failures.
        /// </summary>
        private void EnableAllFormToHandleException()
        {
            Control[] wElemArray = this.tabPage.Controls.Find("toolsFormsTabControl", true);
            if (wElemArray != null && wElemArray.Count() > 0)
            {
                this.toolsFormsTabControl = wElemArray[0] as TabControl;

                // The loop variable has the same name as the tabPage field and hides it inside the
                // loop, so the field keeps pointing at the loan tab.
                foreach (TabPage tabPage in this.toolsFormsTabControl.TabPages)
                {
                    if (tabPage.Name.Equals("formPage"))
                    {
                        this.formPage = tabPage;

                        Control[] formTabPageControlUIArray = this.formPage.Controls.Find("allFormBox", true);

                        if (formTabPageControlUIArray != null && formTabPageControlUIArray.Count() > 0)
                        {
                            this.allFormBox = formTabPageControlUIArray[0] as CheckBox;

                            // A failure to tick the box is ignored, so the search can still go on
                            // to the alphabetical-forms box.
                            try
                            {
                                this.allFormBox.Checked = true;
                            }
                            catch (Exception)
                            {
                                // Do nothing
                            }
                        }

                        Control[] alphaFormTabPageControlUIArray = this.formPage.Controls.Find("chkAlphaForms", true);

                        if (alphaFormTabPageControlUIArray != null && alphaFormTabPageControlUIArray.Count() > 0)
                        {
                            this.chkAlphaForms = alphaFormTabPageControlUIArray[0] as CheckBox;

                            try
                            {
                                this.chkAlphaForms.Checked = true;
                            }
                            catch (Exception)
                            {
                                // Do nothing
                            }
                        }

                        // Only the first page named "formPage" is handled.
                        break;
                    }
                }
            }
        }
        #endregion

        #region Kick off Intial Disclosure
        /// <summary>
        /// Runs the initial-disclosure flow after the user agrees to save. The loan is committed
        /// and the SDK lock released. A token is fetched and a plan code settled. Each borrower
        /// pair then goes through server lock, plan code, audit, document order and user
        /// confirmation in turn. Server locks are released and the SDK lock is taken again whatever
        /// the outcome.
        /// </summary>
        private async void FloifyKickInitialDisclosure_Click(object sender, EventArgs e)
        {
            bool eligibleLoan = false;
            bool disclosureLogCreate = false;

            if (MessageBox.Show("Do you want to save the changes to the current loan to proceed to send the initial disclosure?", "Encompass", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
            {
                // The second argument is false, so the initial "Please Wait..." caption is not
                // written to the log file.
                this.ToggleLoader(true, false);
                try
                {
                    this.loan = this.Loan;
                    // Field 1172 gives loanType, 420 gives lienPosition and 608 gives
                    // amortizationType. These three are matched against plan list entries when the
                    // loan has no PlanCode.ID.
                    string loanType = this.Loan.Fields["1172"].Value != null ? this.Loan.Fields["1172"].Value.ToString() : string.Empty;
                    string lienPosition = this.Loan.Fields["420"].Value != null ? this.Loan.Fields["420"].Value.ToString() : string.Empty;
                    string amortizationType = this.Loan.Fields["608"].Value != null ? this.Loan.Fields["608"].Value.ToString() : string.Empty;
                    string planCodeInfo = this.Loan.Fields["PlanCode.ID"].Value != null ? this.Loan.Fields["PlanCode.ID"].Value.ToString() : string.Empty;

                    // The loan qualifies either with all three matching fields filled or with a
                    // plan code already set. Example: loanType and lienPosition filled,
                    // amortizationType empty and no plan code, so the loan is ineligible.
                    if ((!string.IsNullOrEmpty(loanType) && !string.IsNullOrEmpty(lienPosition) && !string.IsNullOrEmpty(amortizationType)) || !string.IsNullOrEmpty(planCodeInfo))
                    {
                        // The LoanData object behind the SDK Loan is read through its non-public
                        // "LoanData" property with reflection. It gives access to borrower pairs
                        // and logs. If the property lookup fails, the outer catch shows the error.
                        LoanData loanData = (LoanData)loan.GetType().GetProperty("LoanData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loan);

                        if (loanData.GetBorrowerPairs().Count() > 0)
                        {
                            if (AppData.CdoConfig != null)
                            {
                                // Local edits are committed under the SDK lock, refreshed and then
                                // released. This ordering means the server calls below see the
                                // saved loan and the SDK lock is released before the shared server
                                // lock is requested.
                                if (this.loan.Locked.Equals(false))
                                    this.LockLoan();

                                this.UpdateLoan();
                                this.RefreshLoan();
                                this.UnLockLoan();

                                // The token goes into the shared AppData.AuthInfo.
                                // GetEncompassAuthToken returns an empty AuthInfo on failure, so
                                // the next check sees an empty AccessToken rather than null.
                                AppData.AuthInfo = await GetEncompassAuthToken();

                                if (AppData.AuthInfo != null && !string.IsNullOrEmpty(AppData.AuthInfo.AccessToken))
                                {
                                    if (string.IsNullOrEmpty(planCodeInfo))
                                    {
                                        // Only loans without PlanCode.ID fetch the opening plan
                                        // list. A plan code already on the loan is used as is.
                                        PlanCodeList dtoPlanCodeList = await this.GetPlanCode(false);

                                        if (dtoPlanCodeList != null && dtoPlanCodeList.Plan != null && dtoPlanCodeList.Plan.Count > 0)
                                        {
                                            // Picks the first plan whose three values equal the
                                            // loan's, with ordinal case-sensitive string Equals.
                                            // Example: the loan has loanType "A", lien "B",
                                            // amortization "C"; the plans are (A,B,D) and (A,B,C),
                                            // so the second plan's code is used. With no match the
                                            // result is null and the later "invalid" alert shows.
                                            planCodeInfo = dtoPlanCodeList.Plan.Where(x => x.LoanType.Equals(loanType)
                                                                    && x.LienPosition.Equals(lienPosition)
                                                                    && x.AmortizationType.Equals(amortizationType))
                                                                    .Select(y => y.Code)
                                                                    .FirstOrDefault();
                                        }
                                        else
                                        {
                                            Alert("Plan Code is required to send the Initial Disclosure");
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(planCodeInfo))
                                    {
                                        // From here the loan counts as eligible. After the loop,
                                        // every server lock on the loan is listed and released.
                                        eligibleLoan = true;

                                        // CreateDisclosureTrackingLogAndCreateDocWithAttachment
                                        // switches LoanData's current pair, so the user's pair is
                                        // kept and restored after the loop.
                                        var currentPair = loanData.CurrentBorrowerPair;

                                        foreach (var pair in loanData.GetBorrowerPairs())
                                        {
                                            // The flag is reset for each pair. After the loop it
                                            // reflects only the last pair handled, and it decides
                                            // whether the final commit opens the Disclosure
                                            // Tracking form.
                                            disclosureLogCreate = false;
                                            List<Document> documentList = new List<Document>();
                                            LoanAudit loanAuditInfo = new LoanAudit();
                                            // Takes a shared server lock on the loan for this
                                            // pair. An empty Id means the lock failed; that pair
                                            // gets the generic error alert and the loop moves on.
                                            ID loanLockInfo = await LockLoan(this.MockLoanLock(this.loan.Guid));

                                            if (loanLockInfo != null && !string.IsNullOrEmpty(loanLockInfo.Id))
                                            {
                                                this.SetLoaderCaption("Initial Disclosure Process Started for Borrower Pair: " + pair.Borrower.FirstName + " " + pair.Borrower.LastName + "/" + pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName);

                                                if (pair != null && !string.IsNullOrEmpty(pair.Borrower.EID))
                                                {
                                                    this.SetLoaderCaption("Plan Code Info: " + planCodeInfo);

                                                    // Applies the plan code to the loan with disclosure
                                                    // type "Opening" and scope "all". The code is
                                                    // inserted into the configured URL template.
                                                    ApplyPlanCodeInfo applyPlanCodeInfo = await ApplyPlanCode(this.MockApplyPlanCodePayload(this.loan.Guid), planCodeInfo);

                                                    if (applyPlanCodeInfo != null && !string.IsNullOrEmpty(applyPlanCodeInfo.Status))
                                                    {
                                                        this.SetLoaderCaption("Apply Plan Code Status: " + applyPlanCodeInfo.Status);

                                                        // Only "SUCCESS" and "SUCCESS WITH CONFLICT" go on
                                                        // to the audit. Any other status leaves the pair
                                                        // after its lock is released below.
                                                        if (applyPlanCodeInfo.Status.Equals("SUCCESS") || applyPlanCodeInfo.Status.Equals("SUCCESS WITH CONFLICT"))
                                                        {
                                                            // The audit is generated for this pair's borrower
                                                            // EID, so each pair is audited on its own.
                                                            ID generateLoanAuditInfo = await GenerateLoanAudit(this.MockGenerateLoanAuditPayload(this.loan.Guid, pair.Borrower.EID), false);

                                                            if (generateLoanAuditInfo != null && !string.IsNullOrEmpty(generateLoanAuditInfo.Id))
                                                            {
                                                                this.SetLoaderCaption("Generate Loan Aduit Id: " + generateLoanAuditInfo.Id);
                                                                this.SetLoaderCaption("Getting Loan Audit Information please wait for few seconds");

                                                                // Polls until the audit stops reporting "RUNNING".
                                                                // The delay grows each round.
                                                                loanAuditInfo = await GetLoanAudit(generateLoanAuditInfo.Id);

                                                                if (loanAuditInfo != null && loanAuditInfo.DataAuditResult != null)
                                                                {
                                                                    // "Warning" and "Success" go on to the document
                                                                    // order. "Fatal" lists the required fields, and
                                                                    // after cleanup the loop stops. Any other status
                                                                    // skips the pair.
                                                                    if (loanAuditInfo.DataAuditResult.Status.Equals("Warning") || loanAuditInfo.DataAuditResult.Status.Equals("Success"))
                                                                    {
                                                                        this.SetLoaderCaption("Get Loan Audit Status: " + loanAuditInfo.DataAuditResult.Status);

                                                                        // The document order is built from the audit ID with
                                                                        // payload type "LoanData".
                                                                        ID createDocumentOrderInfo = await this.CreateDocumentOrder(this.MockCreateDocumentOrderPayload(generateLoanAuditInfo.Id), false);

                                                                        if (createDocumentOrderInfo != null && !string.IsNullOrEmpty(createDocumentOrderInfo.Id))
                                                                        {
                                                                            this.SetLoaderCaption("Created Document Order Id: " + createDocumentOrderInfo.Id);

                                                                            this.SetLoaderCaption("Getting Document Order Status Information please wait");

                                                                            DocumentOrderInfo documentOrderInfo = await this.GetDocumentOrderStatusInfo(createDocumentOrderInfo.Id, false);

                                                                            if (documentOrderInfo != null && "SUCCEEDED".Equals(documentOrderInfo.Status))
                                                                            {
                                                                                // The list is new for each pair, so the confirmation
                                                                                // lists only the documents ordered for this pair.
                                                                                lock (documentList)
                                                                                {
                                                                                    documentList.AddRange(documentOrderInfo.Documents);
                                                                                }

                                                                                this.SetLoaderCaption("Get Document Order Status: " + documentOrderInfo.Status);

                                                                                // The server lock is released before the user is
                                                                                // prompted. Setting it to null makes the cleanup
                                                                                // below skip a second unlock.
                                                                                if (await this.UnLockLoanInfo(loanLockInfo, false))
                                                                                {
                                                                                    loanLockInfo = null;
                                                                                    // Builds the prompt text. Example: plan "P1" with
                                                                                    // documents "X" and "Y" gives "Plan Code Info: P1",
                                                                                    // a blank line, the list heading, then "X" and "Y"
                                                                                    // on their own lines, then the question.
                                                                                    string documentListInfo = "Plan Code Info: " + planCodeInfo + "\n\nInitial Disclosure Document List:";

                                                                                    foreach (var document in documentList)
                                                                                    {
                                                                                        documentListInfo = documentListInfo + "\n" + document.Name;
                                                                                    }

                                                                                    documentListInfo = documentListInfo + "\n\nDo you want to proceed to send the Initial Disclosure?";

                                                                                    // Answering No skips the log for this pair, and the
                                                                                    // loop goes on to the next pair.
                                                                                    if (MessageBox.Show(documentListInfo, "Encompass", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
                                                                                    {
                                                                                        // Downloads the documents and writes the LE
                                                                                        // disclosure tracking log for this pair, committing
                                                                                        // the loan as it goes.
                                                                                        disclosureLogCreate = this.CreateDisclosureTrackingLogAndCreateDocWithAttachment(pair, documentList, documentOrderInfo.Id);

                                                                                        if (disclosureLogCreate)
                                                                                        {
                                                                                            this.SetLoaderCaption("Created Disclosure Tracking Log successfully created for Applicant" + ": " + pair);

                                                                                            // The last pair is recognised by comparing borrower
                                                                                            // EIDs with the final entry of GetBorrowerPairs. The
                                                                                            // success message and button changes happen only
                                                                                            // once, after that pair's log.
                                                                                            if (pair.Borrower.EID == loanData.GetBorrowerPairs().Last().Borrower.EID)
                                                                                            {
                                                                                                this.SetLoaderCaption("Initial Disclosure process is completed for Applicant" + ": " + pair);
                                                                                                MessageBox.Show("Initial Disclosure has been sent successfully", "Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                                                ((Button)sender).Enabled = false;
                                                                                                this.EnableICDButton();
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            Alert("Error occurred to create the Initial Disclosure Log");
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (loanAuditInfo.DataAuditResult != null && loanAuditInfo.DataAuditResult.Status.Equals("Fatal"))
                                                                    {
                                                                        // Shows every "Required" audit message with its
                                                                        // field IDs so the user knows what to fill in.
                                                                        this.GetLoanAuditStatusResponse(loanAuditInfo);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    Alert("Invalid Borrower Pair Id. Please contact your Encompass Admin to fix it");
                                                }
                                            }
                                            else
                                            {
                                                Alert("Error occurred to send the Initial Disclosure");
                                            }

                                            // Reached with a live lock when a step after locking
                                            // failed. The lock is released before the next pair.
                                            if (loanLockInfo != null)
                                            {
                                                if (await this.UnLockLoanInfo(loanLockInfo, false))
                                                {
                                                    loanLockInfo = null;
                                                }
                                            }

                                            if (loanAuditInfo != null && loanAuditInfo.DataAuditResult != null && loanAuditInfo.DataAuditResult.Status != null && loanAuditInfo.DataAuditResult.Status.Equals("Fatal"))
                                            {
                                                // Break out the loop since there is a fatal error.
                                                break;
                                            }
                                        }

                                        // Restores the pair that was current before the loop so
                                        // the editor shows the same applicant afterwards.
                                        loanData.SetBorrowerPair(currentPair);
                                    }
                                    else
                                    {
                                        Alert("Plan Code is invalid to send the Initial Disclosure");
                                    }
                                }
                                else
                                {
                                    Alert("AccessToken is Invalid. Please contact your Encompass Admin to fix it");
                                }
                            }
                            else
                            {
                                Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                            }
                        }
                        else
                        {
                            Alert("Loan has No Borrower Pair");
                        }
                    }
                    else
                    {
                        Alert("Loan is ineligible to send the Initial Disclosure");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the flow with its message and stack trace shown and
                    // logged. The unlock and refresh steps below still run.
                    Alert("ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
                }

                // Releases every server lock on the loan by listing them, not just the ones this
                // run tracked. This runs only after the plan code was settled.
                if (eligibleLoan)
                    await this.UnLockLoanInfo(allLock: true);

                // The SDK lock is taken again so the user can go on editing.
                this.LockLoan();

                // Commits and opens the Disclosure Tracking form only when the last pair processed
                // produced a log.
                if (disclosureLogCreate)
                {
                    this.UpdateLoan();
                    Session.Application.GetService<ILoanEditor>().OpenForm("Disclosure Tracking");
                    this.SetLoaderCaption("Please Wait...");
                }

                // Refreshes the loan view and hides the loader whether or not the flow succeeded.
                this.RefreshLoan();
                this.ToggleLoader(false);
            }
        }
        #endregion

        #region Kick off ICD
        /// <summary>
        /// Follows the same steps as the initial-disclosure handler with the closing variants. It
        /// uses the closing plan list, the "closing" disclosure type, the closing audit and
        /// document-order endpoints and the LoanAuditClosing result. It writes a "CD" tracking log.
        /// On the last pair it only disables its own button.
        /// </summary>
        private async void FloifyKickICD_Click(object sender, EventArgs e)
        {
            bool eligibleLoan = false;
            bool cdDisclosureLogCreate = false;

            if (MessageBox.Show("Do you want to save the changes to the current loan to proceed to send the Closing Disclosure?", "Encompass", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
            {
                this.ToggleLoader(true, false);
                try
                {
                    this.loan = this.Loan;
                    string loanType = this.Loan.Fields["1172"].Value != null ? this.Loan.Fields["1172"].Value.ToString() : string.Empty;
                    string lienPosition = this.Loan.Fields["420"].Value != null ? this.Loan.Fields["420"].Value.ToString() : string.Empty;
                    string amortizationType = this.Loan.Fields["608"].Value != null ? this.Loan.Fields["608"].Value.ToString() : string.Empty;
                    string planCodeInfo = this.Loan.Fields["PlanCode.ID"].Value != null ? this.Loan.Fields["PlanCode.ID"].Value.ToString() : string.Empty;

                    if ((!string.IsNullOrEmpty(loanType) && !string.IsNullOrEmpty(lienPosition) && !string.IsNullOrEmpty(amortizationType)) || !string.IsNullOrEmpty(planCodeInfo))
                    {
                        LoanData loanData = (LoanData)loan.GetType().GetProperty("LoanData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loan);

                        if (loanData.GetBorrowerPairs().Count() > 0)
                        {
                            if (AppData.CdoConfig != null)
                            {
                                if (this.loan.Locked.Equals(false))
                                    this.LockLoan();

                                this.UpdateLoan();
                                this.RefreshLoan();
                                this.UnLockLoan();

                                AppData.AuthInfo = await GetEncompassAuthToken();

                                if (AppData.AuthInfo != null && !string.IsNullOrEmpty(AppData.AuthInfo.AccessToken))
                                {
                                    if (string.IsNullOrEmpty(planCodeInfo))
                                    {
                                        // Passing true picks GetClosingPlanCode instead of the
                                        // opening plan list endpoint.
                                        PlanCodeList dtoPlanCodeList = await this.GetPlanCode(true);

                                        if (dtoPlanCodeList != null && dtoPlanCodeList.Plan != null && dtoPlanCodeList.Plan.Count > 0)
                                        {
                                            planCodeInfo = dtoPlanCodeList.Plan.Where(x => x.LoanType.Equals(loanType)
                                                                    && x.LienPosition.Equals(lienPosition)
                                                                    && x.AmortizationType.Equals(amortizationType))
                                                                    .Select(y => y.Code)
                                                                    .FirstOrDefault();
                                        }
                                        else
                                        {
                                            Alert("Plan Code is required to send the Clsoing Disclosure");
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(planCodeInfo))
                                    {
                                        eligibleLoan = true;

                                        var currentPair = loanData.CurrentBorrowerPair;

                                        foreach (var pair in loanData.GetBorrowerPairs())
                                        {
                                            cdDisclosureLogCreate = false;
                                            List<Document> documentList = new List<Document>();
                                            LoanAuditClosing loanAuditInfo = new LoanAuditClosing();
                                            ID loanLockInfo = await LockLoan(this.MockLoanLock(this.loan.Guid));

                                            if (loanLockInfo != null && !string.IsNullOrEmpty(loanLockInfo.Id))
                                            {
                                                this.SetLoaderCaption("Initial Closing Disclosure Process Started for Borrower Pair: " + pair.Borrower.FirstName + " " + pair.Borrower.LastName + "/" + pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName);

                                                if (pair != null && !string.IsNullOrEmpty(pair.Borrower.EID))
                                                {
                                                    this.SetLoaderCaption("Plan Code Info: " + planCodeInfo);

                                                    // The true flag makes the payload carry disclosure
                                                    // type "closing" instead of "Opening".
                                                    ApplyPlanCodeInfo applyPlanCodeInfo = await ApplyPlanCode(this.MockApplyPlanCodePayload(this.loan.Guid, true), planCodeInfo);

                                                    if (applyPlanCodeInfo != null && !string.IsNullOrEmpty(applyPlanCodeInfo.Status))
                                                    {
                                                        this.SetLoaderCaption("Apply Plan Code Status: " + applyPlanCodeInfo.Status);

                                                        if (applyPlanCodeInfo.Status.Equals("SUCCESS") || applyPlanCodeInfo.Status.Equals("SUCCESS WITH CONFLICT"))
                                                        {
                                                            // The closing audit endpoint is used, with the same
                                                            // loan and borrower pair payload as the opening
                                                            // flow.
                                                            ID generateLoanAuditInfo = await GenerateLoanAudit(this.MockGenerateLoanAuditPayload(this.loan.Guid, pair.Borrower.EID), true);

                                                            if (generateLoanAuditInfo != null && !string.IsNullOrEmpty(generateLoanAuditInfo.Id))
                                                            {
                                                                this.SetLoaderCaption("Generate Loan Aduit Id: " + generateLoanAuditInfo.Id);
                                                                this.SetLoaderCaption("Getting Loan Audit Information please wait for few seconds");

                                                                // Returns LoanAuditClosing, which also carries
                                                                // ComplianceReviewResult for the fatal message.
                                                                loanAuditInfo = await GetLoanAuditClosing(generateLoanAuditInfo.Id);

                                                                if (loanAuditInfo != null && loanAuditInfo.DataAuditResult != null)
                                                                {
                                                                    if (loanAuditInfo.DataAuditResult.Status.Equals("Warning") || loanAuditInfo.DataAuditResult.Status.Equals("Success"))
                                                                    {
                                                                        this.SetLoaderCaption("Get Loan Audit Status: " + loanAuditInfo.DataAuditResult.Status);

                                                                        ID createDocumentOrderInfo = await this.CreateDocumentOrder(this.MockCreateDocumentOrderPayload(generateLoanAuditInfo.Id), true);

                                                                        if (createDocumentOrderInfo != null && !string.IsNullOrEmpty(createDocumentOrderInfo.Id))
                                                                        {
                                                                            this.SetLoaderCaption("Created Document Order Id: " + createDocumentOrderInfo.Id);

                                                                            this.SetLoaderCaption("Getting Document Order Status Information please wait");

                                                                            DocumentOrderInfo documentOrderInfo = await this.GetDocumentOrderStatusInfo(createDocumentOrderInfo.Id, true);

                                                                            if (documentOrderInfo != null && "SUCCEEDED".Equals(documentOrderInfo.Status))
                                                                            {
                                                                                lock (documentList)
                                                                                {
                                                                                    documentList.AddRange(documentOrderInfo.Documents);
                                                                                }

                                                                                this.SetLoaderCaption("Get Document Order Status: " + documentOrderInfo.Status);

                                                                                if (await this.UnLockLoanInfo(loanLockInfo, false))
                                                                                {
                                                                                    loanLockInfo = null;
                                                                                    string documentListInfo = "Plan Code Info: " + planCodeInfo + "\n\nClosing Disclosure Document List:";

                                                                                    foreach (var document in documentList)
                                                                                    {
                                                                                        documentListInfo = documentListInfo + "\n" + document.Name;
                                                                                    }

                                                                                    documentListInfo = documentListInfo + "\n\nDo you want to proceed to send the Closing Disclosure?";

                                                                                    if (MessageBox.Show(documentListInfo, "Encompass", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
                                                                                    {
                                                                                        // The "CD" argument selects the closing branch in
                                                                                        // the log builder. That branch stamps 3977 or 3979,
                                                                                        // which SetICDButton reads.
                                                                                        cdDisclosureLogCreate = this.CreateDisclosureTrackingLogAndCreateDocWithAttachment(pair, documentList, documentOrderInfo.Id, "CD");

                                                                                        if (cdDisclosureLogCreate)
                                                                                        {
                                                                                            this.SetLoaderCaption("Created Disclosure Tracking Log successfully created for Applicant" + ": " + pair);

                                                                                            if (pair.Borrower.EID == loanData.GetBorrowerPairs().Last().Borrower.EID)
                                                                                            {
                                                                                                this.SetLoaderCaption("Clsoing Disclosure process is completed for Applicant" + ": " + pair);
                                                                                                MessageBox.Show("Clsoing Disclosure has been sent successfully", "Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                                                ((Button)sender).Enabled = false;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            Alert("Error occurred to create the Clsoing Disclosure Log");
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (loanAuditInfo.DataAuditResult != null && loanAuditInfo.DataAuditResult.Status.Equals("Fatal"))
                                                                    {
                                                                        // Lists required fields from both the data audit and
                                                                        // the compliance review.
                                                                        this.GetLoanAuditCDStatusResponse(loanAuditInfo);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    Alert("Invalid Borrower Pair Id. Please contact your Encompass Admin to fix it");
                                                }
                                            }
                                            else
                                            {
                                                Alert("Error occurred to send the Clsoing Disclosure");
                                            }

                                            if (loanLockInfo != null)
                                            {
                                                if (await this.UnLockLoanInfo(loanLockInfo, false))
                                                {
                                                    loanLockInfo = null;
                                                }
                                            }

                                            if (loanAuditInfo != null && loanAuditInfo.DataAuditResult != null && loanAuditInfo.DataAuditResult.Status != null && loanAuditInfo.DataAuditResult.Status.Equals("Fatal"))
                                            {
                                                // Break out the loop since there is a fatal error.
                                                break;
                                            }
                                        }

                                        loanData.SetBorrowerPair(currentPair);
                                    }
                                    else
                                    {
                                        Alert("Plan Code is invalid to send the Clsoing Disclosure");
                                    }
                                }
                                else
                                {
                                    Alert("AccessToken is Invalid. Please contact your Encompass Admin to fix it");
                                }
                            }
                            else
                            {
                                Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                            }
                        }
                        else
                        {
                            Alert("Loan has No Borrower Pair");
                        }
                    }
                    else
                    {
                        Alert("Loan is ineligible to send the Clsoing Disclosure");
                    }
                }
                catch (Exception ex)
                {
                    Alert("ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
                }

                // As in the initial flow, every server lock on the loan is released once a plan
                // code was settled.
                if (eligibleLoan)
                    await this.UnLockLoanInfo(allLock: true);

                this.LockLoan();

                if (cdDisclosureLogCreate)
                {
                    this.UpdateLoan();
                    Session.Application.GetService<ILoanEditor>().OpenForm("Disclosure Tracking");
                    this.SetLoaderCaption("Please Wait...");
                }

                this.RefreshLoan();
                this.ToggleLoader(false);
            }
        }
        #endregion

        #region Loader/Caption
        /// <summary>
        /// Shows or hides the loader found by name on the current tab page, and sets the caption to
        /// "Please Wait..." with the same visibility. If no loader is found there, BindLoader
        /// creates and places both controls with the requested visibility.
        /// </summary>
        private void ToggleLoader(bool show, bool log = true)
        {
            Control[] wElemArray = this.tabPage.Controls.Find("pictureBoxLoader", true);
            if (wElemArray != null && wElemArray.Count() > 0)
            {
                this.loader = (PictureBox)wElemArray[0];

                if (this.loader != null)
                {
                    if (show)
                        this.loader.Visible = true;
                    else
                        this.loader.Visible = false;

                    this.SetLoaderCaption("Please Wait...", show, log);
                }
            }
            else
            {
                this.BindLoader(show);
            }
        }

        /// <summary>
        /// Updates the caption found by name on the tab page and moves it to suit the text length.
        /// A null or empty caption keeps the old text and only changes visibility. The caption is
        /// logged as INFO when log is true, even if no label was found.
        /// </summary>
        private void SetLoaderCaption(string lblCaption = null, bool show = true, bool log = true)
        {
            Control[] wElemArray = this.tabPage.Controls.Find("lblLoaderCaption", true);

            if (wElemArray != null && wElemArray.Count() > 0)
            {
                this.lblLoaderCaption = (Label)wElemArray[0];

                if (this.lblLoaderCaption != null)
                {
                    if (!string.IsNullOrEmpty(lblCaption))
                    {
                        this.lblLoaderCaption.Text = lblCaption;
                        this.lblLoaderCaption.Location = this.SetLoaderCaptionPosition(lblCaption.Length);
                    }


                    if (show)
                        this.lblLoaderCaption.Visible = true;
                    else
                        this.lblLoaderCaption.Visible = false;
                }
            }

            this.LogMessage("INFO", lblCaption, log);
        }

        /// <summary>
        /// Longer captions start further left so they stay in view. Example: a 20-character caption
        /// goes to x 996. One of 38 characters goes to 946. One over 95 characters goes to 880. The
        /// y coordinate is 510 for all lengths.
        /// </summary>
        private Point SetLoaderCaptionPosition(int length)
        {
            int x = length;

            if (x < 15)
            {
                return new Point(1012, 510);
            }
            else if (x >= 15 && x <= 25)
            {
                return new Point(996, 510);
            }
            else if (x > 25 && x <= 30)
            {
                return new Point(976, 510);
            }
            else if (x > 30 && x <= 35)
            {
                return new Point(956, 510);
            }
            else if (x > 35 && x <= 40)
            {
                return new Point(946, 510);
            }
            else if (x > 40 && x <= 95)
            {
                return new Point(910, 510);
            }

            return new Point(880, 510);
        }
        #endregion

        #region Floify API
        /// <summary>
        /// Posts to the configured token URL with no body. On failure it returns an empty AuthInfo,
        /// so callers test AccessToken rather than null. Error responses show their message and
        /// exceptions are only logged.
        /// </summary>
        public async Task<AuthInfo> GetEncompassAuthToken()
        {
            AuthInfo authToken = new AuthInfo();

            try
            {
                // After ConfigureAwait(false) the rest of this method may run on a thread-pool
                // thread. The caller's own await still resumes on its UI context.
                var response = await this.httpService.PostAsync<AuthInfo>(AppData.CdoConfig.EncompassServiceConfig.AuthToken, null, true, false, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    authToken = response.Data;
                    this.LogMessage("INFO", "Getting Encompass Authentication token");
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return authToken;
        }

        /// <summary>
        /// Builds the body for a shared server lock. The braces are stripped from the GUID, so
        /// "{abc}" becomes "abc". The origin is given as "loan".
        /// </summary>
        public object MockLoanLock(string loanGuid)
        {
            return new
            {
                loan = new
                {
                    id = loanGuid.Replace("{", "").Replace("}", ""),
                    origin = "loan"
                },
                lockType = "shared"
            };
        }

        /// <summary>
        /// Same name as the parameterless SDK LockLoan(), but this overload takes a request body
        /// and posts it to the REST lock URL. It returns an ID with an empty Id on failure.
        /// </summary>
        public async Task<ID> LockLoan(object request)
        {
            ID dtoResponse = new ID();

            try
            {
                var response = await this.httpService.PostAsync<ID>(AppData.CdoConfig.EncompassServiceConfig.LockLoan, request, false, true, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    dtoResponse = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoResponse;
        }

        /// <summary>
        /// The flag picks the opening or the closing plan list URL. On failure it returns an empty
        /// PlanCodeList, which the callers' Plan checks treat as no plans.
        /// </summary>
        public async Task<PlanCodeList> GetPlanCode(bool closingDisclosure = false)
        {
            PlanCodeList dtoPlanCodeList = new PlanCodeList();

            try
            {
                string getPlanCodeAPI = closingDisclosure == false
                    ? AppData.CdoConfig.EncompassServiceConfig.GetPlanCode
                    : AppData.CdoConfig.EncompassServiceConfig.GetClosingPlanCode;

                var response = await this.httpService.GetAsync<PlanCodeList>(getPlanCodeAPI, null, false, true, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    dtoPlanCodeList = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoPlanCodeList;
        }

        /// <summary>
        /// Builds the plan-code request for the loan resource. The GUID has its braces stripped,
        /// and the disclosure type is "Opening" or "closing" depending on the flag.
        /// </summary>
        public object MockApplyPlanCodePayload(string loanGuid, bool closingDisclosure = false)
        {
            return new
            {
                resource = new
                {
                    type = "urn:elli:encompass:loan",
                    id = loanGuid.Replace("{", "").Replace("}", "")
                },
                disclosureType = closingDisclosure == false ? "Opening" : "closing",
                scope = "all"
            };
        }

        /// <summary>
        /// The plan code is placed into the configured URL at {0} with string.Format. Example:
        /// template ".../{0}/apply" and code "P1" give ".../P1/apply".
        /// </summary>
        public async Task<ApplyPlanCodeInfo> ApplyPlanCode(object request, string planCode)
        {
            ApplyPlanCodeInfo dtoResponse = new ApplyPlanCodeInfo();

            try
            {
                var response = await this.httpService.PostAsync<ApplyPlanCodeInfo>(string.Format(AppData.CdoConfig.EncompassServiceConfig.ApplyPlanCode, planCode), request, false, true, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    dtoResponse = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoResponse;
        }

        /// <summary>
        /// Names the loan and the borrower pair to audit, both with braces stripped. Callers pass
        /// the pair's borrower EID, so the audit covers that applicant.
        /// </summary>
        public object MockGenerateLoanAuditPayload(string loanGuid, string borrowerPairId)
        {
            return new
            {
                loan = new
                {
                    id = loanGuid.Replace("{", "").Replace("}", ""),
                    origin = "urn:elli:encompass:loan"
                },
                loanPair = new
                {
                    id = borrowerPairId.Replace("{", "").Replace("}", ""),
                    origin = "urn:elli:encompass:loan:borrower"
                },
            };
        }

        /// <summary>
        /// Requests a document order for the finished audit, with payload type "LoanData".
        /// </summary>
        public object MockCreateDocumentOrderPayload(string auditId)
        {
            return new
            {
                auditId = auditId,
                payloadType = "LoanData"
            };
        }

        /// <summary>
        /// The flag picks the opening or closing audit URL. The returned Id is the audit ID used by
        /// GetLoanAudit and the document order.
        /// </summary>
        public async Task<ID> GenerateLoanAudit(object request, bool closingDisclosure = false)
        {
            ID dtoResponse = new ID();

            try
            {
                string generateLoanAuditAPI = closingDisclosure == false
                    ? AppData.CdoConfig.EncompassServiceConfig.GenerateLoanAudit
                    : AppData.CdoConfig.EncompassServiceConfig.GenerateClosingLoanAudit;

                var response = await this.httpService.PostAsync<ID>(generateLoanAuditAPI, request, false, true, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    dtoResponse = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoResponse;
        }

        /// <summary>
        /// Waits, then polls the audit. While the status is "RUNNING" the wait grows by five
        /// seconds each round: 5 s before the first poll, 10 s before the second, 15 s before the
        /// third. Any other status returns the data. An error or exception returns an empty
        /// LoanAudit.
        /// </summary>
        public async Task<LoanAudit> GetLoanAudit(string auditId)
        {
            LoanAudit dtoResponse;
            int secondsToWait = 1;

            while (true)
            {
                // This await and the GET below keep the caller's context, because SetLoaderCaption
                // touches WinForms controls, which must be used from their UI thread.
                await Task.Delay(secondsToWait * 5000);

                dtoResponse = new LoanAudit();
                try
                {
                    var response = await this.httpService.GetAsync<LoanAudit>(string.Format(AppData.CdoConfig.EncompassServiceConfig.GetLoanAudit, auditId), null, false, true, false);

                    if (response != null && response.Success && response.Data != null)
                    {
                        // continue skips the final break, so only a "RUNNING" result loops again.
                        // A null Status throws, and the catch logs it and ends polling.
                        if (response.Data.Status.Equals("RUNNING"))
                        {
                            secondsToWait++;
                            continue;
                        }
                        else
                        {
                            dtoResponse = response.Data;
                            this.SetLoaderCaption("Please Wait...");
                        }

                        break;
                    }
                    else if (response != null && response.Error != null)
                    {
                        this.Alert(response.Error.Error.Message);
                    }
                }
                catch (Exception ex)
                {
                    this.LogMessage("ERROR", ex.Message);
                }

                // Reached after an error response or exception. Polling stops with the empty
                // result created this round.
                break;
            }

            return dtoResponse;
        }

        /// <summary>
        /// Same polling rule as GetLoanAudit, against the closing audit URL, returning
        /// LoanAuditClosing.
        /// </summary>
        public async Task<LoanAuditClosing> GetLoanAuditClosing(string auditId)
        {
            LoanAuditClosing dtoResponse;
            int secondsToWait = 1;

            while (true)
            {
                await Task.Delay(secondsToWait * 5000);

                dtoResponse = new LoanAuditClosing();
                try
                {
                    var response = await this.httpService.GetAsync<LoanAuditClosing>(string.Format(AppData.CdoConfig.EncompassServiceConfig.GetClosingLoanAudit, auditId), null, false, true, false);

                    if (response != null && response.Success && response.Data != null)
                    {
                        if (response.Data.Status.Equals("RUNNING"))
                        {
                            secondsToWait++;
                            continue;
                        }
                        else
                        {
                            dtoResponse = response.Data;
                            this.SetLoaderCaption("Please Wait...");
                        }

                        break;
                    }
                    else if (response != null && response.Error != null)
                    {
                        this.Alert(response.Error.Error.Message);
                    }
                }
                catch (Exception ex)
                {
                    this.LogMessage("ERROR", ex.Message);
                }

                break;
            }

            return dtoResponse;
        }

        /// <summary>
        /// Collects the "Required" messages into one alert, one line each. Example: fields
        /// ["A","B"] with description "D" add "\nField Id : A,B - D". A message with null Fields
        /// lists no IDs.
        /// </summary>
        public void GetLoanAuditStatusResponse(LoanAudit loanAuditInfo)
        {
            string reqLoanAuditStatusMessage = string.Empty;

            try
            {
                foreach (var message in loanAuditInfo.DataAuditResult.AuditRuleMessages)
                {
                    if (message.Severity.Equals("Required"))
                    {
                        var allFileds = String.Join(",", message.Fields ?? new List<string>());
                        reqLoanAuditStatusMessage = reqLoanAuditStatusMessage + "\nField Id : " + allFileds + " - " + message.Description;
                    }
                }

                this.Alert("Please update these required fields and try again :\n" + reqLoanAuditStatusMessage);
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }
        }

        /// <summary>
        /// Like GetLoanAuditStatusResponse, but under a data-audit heading, followed by a
        /// compliance-review section. A null ComplianceReviewResult counts as no messages.
        /// </summary>
        public void GetLoanAuditCDStatusResponse(LoanAuditClosing loanAuditInfo)
        {
            string reqLoanAuditStatusMessage = string.Empty;
            bool complianceReview = false;

            try
            {
                reqLoanAuditStatusMessage = "\nData Audit Result:";
                foreach (var message in loanAuditInfo.DataAuditResult.AuditRuleMessages)
                {
                    if (message.Severity.Equals("Required"))
                    {
                        var allFileds = String.Join(",", message.Fields ?? new List<string>());
                        reqLoanAuditStatusMessage = reqLoanAuditStatusMessage + "\nField Id : " + allFileds + " - " + message.Description;
                    }
                }

                foreach (var message in loanAuditInfo.ComplianceReviewResult?.AuditRuleMessages ?? new List<AuditRuleMessage>())
                {
                    if (message.Severity.Equals("Required"))
                    {
                        // The compliance heading is added once, just before the first "Required"
                        // compliance message. With none, the section is left out.
                        reqLoanAuditStatusMessage = complianceReview == false ? reqLoanAuditStatusMessage + "\n\nCompliance Review Result:" : reqLoanAuditStatusMessage;
                        var allFileds = String.Join(",", message.Fields ?? new List<string>());
                        reqLoanAuditStatusMessage = reqLoanAuditStatusMessage + "\nField Id : " + allFileds + " - " + message.Description;
                        complianceReview = true;
                    }
                }

                this.Alert("Please update these required fields and try again :\n" + reqLoanAuditStatusMessage);
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }
        }

        /// <summary>
        /// The flag picks the opening or closing document-order URL. The returned Id is polled by
        /// GetDocumentOrderStatusInfo.
        /// </summary>
        public async Task<ID> CreateDocumentOrder(object request, bool closingDisclosure = false)
        {
            ID dtoResponse = new ID();

            try
            {
                string createDocumentOrderAPI = closingDisclosure == false
                    ? AppData.CdoConfig.EncompassServiceConfig.CreateDocumentOrder
                    : AppData.CdoConfig.EncompassServiceConfig.CreateClosingDocumentOrder;

                var response = await this.httpService.PostAsync<ID>(createDocumentOrderAPI, request, false, true, false).ConfigureAwait(false);

                if (response != null && response.Success && response.Data != null)
                {
                    dtoResponse = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoResponse;
        }

        /// <summary>
        /// Polls the order with the same growing five-second steps as the audit polling. It stops
        /// on any status but "RUNNING". Callers go on only when the status is "SUCCEEDED".
        /// </summary>
        public async Task<DocumentOrderInfo> GetDocumentOrderStatusInfo(string documentOrderId, bool closingDisclosure = false)
        {
            DocumentOrderInfo dtoResponse;
            int secondsToWait = 1;

            while (true)
            {
                await Task.Delay(secondsToWait * 5000);

                dtoResponse = new DocumentOrderInfo();
                try
                {
                    string getDocumentOrderStatusAPI = closingDisclosure == false
                        ? AppData.CdoConfig.EncompassServiceConfig.GetDocumentOrderStatus
                        : AppData.CdoConfig.EncompassServiceConfig.GetClosingDocumentOrderStatus;

                    var response = await this.httpService.GetAsync<DocumentOrderInfo>(string.Format(getDocumentOrderStatusAPI, documentOrderId), null, false, true, false);

                    if (response != null && response.Success && response.Data != null)
                    {
                        if (response.Data.Status.Equals("RUNNING"))
                        {
                            secondsToWait++;
                            continue;
                        }
                        else
                        {
                            dtoResponse = response.Data;
                            this.SetLoaderCaption("Please Wait...");
                        }

                        break;
                    }
                    else if (response != null && response.Error != null)
                    {
                        this.Alert(response.Error.Error.Message);
                    }
                }
                catch (Exception ex)
                {
                    this.LogMessage("ERROR", ex.Message);
                }

                break;
            }

            return dtoResponse;
        }

        /// <summary>
        /// Lists the server locks held on the loan, using a brace-free GUID inserted into the
        /// configured URL. On failure it returns an empty list, so nothing gets released.
        /// </summary>
        public async Task<List<ID>> RetrieveLockLoanInfo(string loanGuid)
        {
            List<ID> dtoResponse = new List<ID>();

            try
            {
                var response = await this.httpService.GetAsync<List<ID>>(string.Format(AppData.CdoConfig.EncompassServiceConfig.RetrieveLockLoan, loanGuid), null, false, true, false).ConfigureAwait(false);
                if (response != null && response.Success && response.Data != null)
                {
                    dtoResponse = response.Data;
                }
                else if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return dtoResponse;
        }

        /// <summary>
        /// This overload calls DELETE on the URL built from {0}=lockId and {1}=loanGuid. The
        /// parameterless UnLockLoan() is the SDK unlock and is a separate method.
        /// </summary>
        public async Task UnLockLoan(string lockId, string loanGuid)
        {
            try
            {
                var response = await this.httpService.DeleteAsync<object>(string.Format(AppData.CdoConfig.EncompassServiceConfig.UnLockLoan, lockId, loanGuid), false, true, false).ConfigureAwait(false);
                if (response != null && response.Error != null)
                {
                    this.Alert(response.Error.Error.Message);
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }
        }

        /// <summary>
        /// With allLock set, releases every lock RetrieveLockLoanInfo lists for the loan. Otherwise
        /// it releases only the given lock. Errors are logged and the method returns true
        /// regardless, so callers always clear their lock reference.
        /// </summary>
        private async Task<bool> UnLockLoanInfo(ID loanLockInfo = null, bool allLock = false)
        {
            try
            {
                if (allLock)
                {
                    List<ID> listLoanLockInfo = await this.RetrieveLockLoanInfo(this.loan.Guid.Replace("{", "").Replace("}", ""));

                    if (listLoanLockInfo != null && listLoanLockInfo.Count > 0)
                    {
                        foreach (ID id in listLoanLockInfo)
                        {
                            if (id != null && !string.IsNullOrEmpty(id.Id))
                            {
                                await this.UnLockLoan(id.Id, this.loan.Guid.Replace("{", "").Replace("}", ""));
                            }
                        }
                    }
                }
                else
                {
                    if (loanLockInfo != null && !string.IsNullOrEmpty(loanLockInfo.Id))
                    {
                        await this.UnLockLoan(loanLockInfo.Id, this.loan.Guid.Replace("{", "").Replace("}", ""));
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", ex.Message);
            }

            return true;
        }
        #endregion

        #region Disclosure Tracking Log
        /// <summary>
        /// Attaches the file to the first SDK tracked document whose title matches the document
        /// name and whose borrower ID matches the pair. Only that first match is changed, and the
        /// caption reports "Adding" or "Updating" by the create flag.
        /// </summary>
        private void AssignAttachment(Document attachment, Attachment attachmentInfo, BorrowerPair pair, bool create = false)
        {
            string message = string.Empty;

            foreach (TrackedDocument trackedDocument in this.loan.Log.TrackedDocuments)
            {
                if (trackedDocument != null && trackedDocument.Title == attachment.Name && trackedDocument.BorrowerPair != null && trackedDocument.BorrowerPair.Borrower.ID == pair.Borrower.Id)
                {
                    trackedDocument.Attach(attachmentInfo);

                    if (create)
                    {
                        message = string.Format("Adding {0} Document to eFolder, Please wait for few seconds", attachment.Name);
                    }
                    else
                    {
                        message = string.Format("Updating {0} Document to eFolder, Please wait for few seconds", attachment.Name);
                    }

                    // Keeps the caption within 58 characters. Example: a 70-character message
                    // becomes its first 55 characters plus "...", which is 58. A 58-character
                    // message is shown unchanged.
                    this.SetLoaderCaption((message.Length > 58) ? message.Substring(0, 55) + "..." : message);

                    break;
                }
            }
        }

        /// <summary>
        /// Writes one disclosure tracking log for a pair. It sets the pair's name fields and
        /// disclosure dates, downloads each ordered PDF into the loan's attachments, and creates or
        /// reuses tracked documents. It fills the log, records history and saves. Returns false
        /// after alerting on any exception.
        /// </summary>
        private bool CreateDisclosureTrackingLogAndCreateDocWithAttachment(BorrowerPair pair, List<Document> documentList, string docPackageId, string disclosureType = "LE")
        {
            try
            {
                // The SDK lock and refresh come before any field is set, so the commit at the end
                // writes onto current data.
                this.LockLoan();
                this.RefreshLoan();

                var loanData = (LoanData)loan.GetType().GetProperty("LoanData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loan);

                EllieMae.Encompass.BusinessObjects.Loans.BorrowerPair currentPair = null;

                // Finds the SDK pair whose borrower ID matches the data-engine pair. If none
                // matches, currentPair is left at the last pair in the list.
                for (int i = 0; i < this.Loan.BorrowerPairs.Count; i++)
                {
                    currentPair = this.Loan.BorrowerPairs[i];

                    if (currentPair != null && currentPair.Borrower != null && currentPair.Borrower.ID == pair.Borrower.Id)
                    {
                        break;
                    }
                }

                // Field 1868 receives the borrower's full name. Field 1873 receives the
                // co-borrower's full name, or is cleared when the co-borrower's text is empty.
                loanData.SetCurrentField("1868", pair.Borrower.FirstName + " " + pair.Borrower.LastName);

                if (pair.CoBorrower != null && pair.CoBorrower.ToString() != null && !string.IsNullOrEmpty(pair.CoBorrower.ToString().Trim()))
                {
                    loanData.SetCurrentField("1873", pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName);
                }
                else
                {
                    loanData.SetCurrentField("1873", null);
                }

                // Makes this pair current in LoanData, so the disclosure fields and calculations
                // below apply to it.
                loanData.SetBorrowerPair(pair);

                DisclosureTracking2015Log disclosureTrackingLog = null;

                // "LE" takes the initial-disclosure branch. Any other value, such as the "CD"
                // passed by the closing flow, takes the closing branch.
                if (disclosureType == "LE")
                {
                    disclosureTrackingLog = new DisclosureTracking2015Log(DateTime.Now, loanData, true, false, true, false, true, false);
                    disclosureTrackingLog.DisclosedBy = this.loan.Session.UserID;
                    disclosureTrackingLog.DisclosedByFullName = this.loan.Session.Users.GetUser(this.loan.Session.UserID).FullName;
                    disclosureTrackingLog.DisclosureMethod = DisclosureTracking2015Log.DisclosedMethod.SDK;
                    disclosureTrackingLog.BorrowerPairID = currentPair.Borrower.ID;

                    // A prior initial LE log for this pair that was disclosed for LE makes this a
                    // redisclosure stamped in 3154. Otherwise it is an initial disclosure stamped
                    // in 3152 and 4014, and SetIDButton then disables the initial-disclosure
                    // button.
                    var formerDTlog = loanData.GetLogList().GetIDisclosureTracking2015LogByType(DisclosureTracking2015Log.DisclosureTrackingType.LE, DisclosureTracking2015Log.DisclosureTypeEnum.Initial, true, pair.Id);

                    if (formerDTlog != null && formerDTlog.DisclosedForLE)
                    {
                        disclosureTrackingLog.DisclosureType = DisclosureTracking2015Log.DisclosureTypeEnum.ReDisclosed;
                        loanData.SetField("3154", DateTime.Now.ToString("MM/dd/yyyy"));
                    }
                    else
                    {
                        disclosureTrackingLog.DisclosureType = DisclosureTracking2015Log.DisclosureTypeEnum.Initial;
                        loanData.SetField("3152", DateTime.Now.ToString("MM/dd/yyyy"));
                        loanData.SetField("4014", DateTime.Now.ToString("MM/dd/yyyy"));
                    }

                    // The custom field is marked "X" for an LE log.
                    loan.Fields["CX.DISCLOSURESREADY"].Value = "X";
                }
                else
                {

                    disclosureTrackingLog = new DisclosureTracking2015Log(DateTime.Now, loanData, false, true, true, false, false, false);
                    disclosureTrackingLog.DisclosedBy = this.loan.Session.UserID;
                    disclosureTrackingLog.DisclosedByFullName = this.loan.Session.Users.GetUser(this.loan.Session.UserID).FullName;
                    disclosureTrackingLog.DisclosureMethod = DisclosureTracking2015Log.DisclosedMethod.SDK;
                    disclosureTrackingLog.BorrowerPairID = currentPair.Borrower.ID;

                    // The same prior-log test for CD: a redisclosure stamps 3979, an initial one
                    // stamps 3977. SetICDButton disables the ICD button once 3977 has a value.
                    var formerDTlog = loanData.GetLogList().GetIDisclosureTracking2015LogByType(DisclosureTracking2015Log.DisclosureTrackingType.CD, DisclosureTracking2015Log.DisclosureTypeEnum.Initial, true, pair.Id);

                    if (formerDTlog != null && formerDTlog.DisclosedForCD)
                    {
                        disclosureTrackingLog.DisclosureType = DisclosureTracking2015Log.DisclosureTypeEnum.ReDisclosed;
                        loanData.SetField("3979", DateTime.Now.ToString("MM/dd/yyyy"));
                    }
                    else
                    {
                        disclosureTrackingLog.DisclosureType = DisclosureTracking2015Log.DisclosureTypeEnum.Initial;
                        loanData.SetField("3977", DateTime.Now.ToString("MM/dd/yyyy"));
                    }

                    loan.Fields["CX.CLOSINGDOCSREADY"].Value = "X";
                    
                    loanData.Calculator.COCInLECDIsModified(true);

                    // Copies the value of 799 into 3121 and of 1206 into 3246, and stamps 3156 and
                    // 3247 with today's short date.
                    loanData.SetField("3121", loanData.GetSimpleField("799"));
                    loanData.SetField("3246", loanData.GetSimpleField("1206"));
                    loanData.SetField("3156", DateTime.Now.ToShortDateString());
                    loanData.SetField("3247", DateTime.Now.ToShortDateString());
                }

                // These fields are set the same way for LE and CD logs.
                loanData.SetField("3969", "RESPA-TILA 2015 LE and CD");
                loanData.SetField("4461", "Y");
                loanData.SetField("4254", "Y");
                loanData.SetField("4255", "Y");
                // One DateTime goes into all three fields. In the closing branch this replaces the
                // short-date strings just written to 3156 and 3247.
                loan.Fields["3156"].Value = loan.Fields["3247"].Value = loan.Fields["4108"].Value = DateTime.Now;
                loan.Fields["Opening.DocStkOrdr"].Value = "Default Stacking Template - eDisclosures";                

                // The LoanDataMgr gives the streaming download client and the loan history used
                // below.
                LoanDataMgr loanDataMgr = LoanDataMgr.GetLoanDataMgr(Session.SessionObjects, loanData, false, false, true);
                // One slot per ordered document. Each loop pass fills its slot, including passes
                // where the download failed, so history tracking covers every document.
                DocumentLog[] trackedDocuments = new DocumentLog[documentList.Count];
                int count = 0;
                foreach (Document attachment in documentList)
                {
                    Attachment attachmentObject = null;
                    try
                    {
                        SkyDriveStreamingClient client = new SkyDriveStreamingClient(loanDataMgr);

                        SkyDriveUrl link = new SkyDriveUrl(attachment.Id, attachment.PDF.Url, attachment.PDF.AuthorizationHeader);

                        // Reading .Result blocks the UI thread until the PDF has been downloaded
                        // to a temporary file.
                        Task<string> tempFilePath = client.DownloadFile(link, null, true);

                        // The downloaded file is added to the loan's attachments as a PDF and
                        // titled with the document name. If the download fails, attachmentObject
                        // stays null and only the stack trace is logged.
                        attachmentObject = loan.Attachments.AddObject(new DataObject(tempFilePath.Result), ".pdf");

                        attachmentObject.Title = attachment.Name;
                    }
                    catch (Exception ex)
                    {
                        this.LogMessage("ERROR", ex.StackTrace);
                    }

                    // Looks for an existing tracked document with the same title for this pair. If
                    // one exists and a file was downloaded, the new attachment is added to it.
                    DocumentLog trackedDocument = loanData.GetLogList().GetDocumentsByTitle(attachment.Name)
                                .Where(x => { return x.PairId == pair.Id; })
                                .FirstOrDefault();

                    if (trackedDocument != null && trackedDocument.PairId == pair.Id && attachmentObject != null)
                    {
                        this.AssignAttachment(attachment, attachmentObject, pair);
                    }
                    else
                    {
                        // Otherwise a new tracked document is created for the pair's borrower. Its
                        // file entry is the document ID, and it is added to the log list. This
                        // branch also runs when a match exists but no attachment was downloaded.
                        trackedDocument = new DocumentLog(Session.UserID, pair.Borrower.Id);
                        trackedDocument.Title = attachment.Name;
                        // Marked as an opening document only when Type is exactly "eDisclosure".
                        // SetFormType instead matches substrings case-insensitively.
                        trackedDocument.OpeningDocument = (attachment.Type == "eDisclosure" ? 1 : 0) != 0;
                        trackedDocument.Files.Add(attachment.Id, this.loan.Session.UserID, true, DateTime.Now);
                        loanData.GetLogList().AddRecord(trackedDocument, false);

                        // The attachment is linked only when it holds data.
                        if (attachmentObject != null && attachmentObject.Size > 0 && attachmentObject.Data != null && attachmentObject.Data.Length > 0)
                        {
                            this.AssignAttachment(attachment, attachmentObject, pair, true);
                        }
                    }

                    trackedDocuments[count] = trackedDocument;

                    // Each document is also listed on the log with the form type derived from its
                    // Type string.
                    disclosureTrackingLog.AddDisclosedFormItem(attachment.Name, this.SetFormType(attachment));

                    count++;
                }

                // These assignments read pair.CoBorrower's names without a null check, unlike the
                // 1873 field update above.
                disclosureTrackingLog.SetDisclosedField("1868", pair.Borrower.FirstName + " " + pair.Borrower.LastName);
                disclosureTrackingLog.SetDisclosedField("1873", pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName);
                disclosureTrackingLog.BorrowerPairID = pair.Id;
                disclosureTrackingLog.DisclosureMethod = DisclosureTracking2015Log.DisclosedMethod.SDK;
                disclosureTrackingLog.DisclosedMethodOther = "Floify";
                disclosureTrackingLog.eDisclosureBorrowerName = pair.Borrower.FirstName + " " + pair.Borrower.LastName;
                disclosureTrackingLog.eDisclosureCoBorrowerName = pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName;
                disclosureTrackingLog.FulfillmentOrderedBy = pair.Borrower.FirstName + " " + pair.Borrower.LastName;
                disclosureTrackingLog.FulfillmentOrderedBy_CoBorrower = pair.CoBorrower.FirstName + " " + pair.CoBorrower.LastName;
                disclosureTrackingLog.BorrowerDisclosedMethod = DisclosureTracking2015Log.DisclosedMethod.SDK;
                disclosureTrackingLog.BorrowerDisclosedMethodOther = "Floify";
                disclosureTrackingLog.CoBorrowerDisclosedMethod = DisclosureTracking2015Log.DisclosedMethod.SDK;
                disclosureTrackingLog.CoBorrowerDisclosedMethodOther = "Floify";
                disclosureTrackingLog.eDisclosureBorrowerEmail = loan.Fields["1240"].GetValueForBorrowerPair(currentPair);
                disclosureTrackingLog.eDisclosureCoBorrowerEmail = loan.Fields["1268"].GetValueForBorrowerPair(currentPair);
                disclosureTrackingLog.IsBorrowerTypeLocked = true;
                disclosureTrackingLog.IsCoBorrowerTypeLocked = true;
                // These overwrite the DisclosedBy and DisclosedByFullName values set in the LE or
                // CD branch, so the log records "sdkuser" and "SDK User".
                disclosureTrackingLog.DisclosedBy = "sdkuser"; //Hard Coded 
                disclosureTrackingLog.UCD = loanData.Calculator.GetUCD(true, true);
                disclosureTrackingLog.eDisclosureLOUserId = "sdkuser";
                disclosureTrackingLog.DisclosedByFullName = "SDK User";
                disclosureTrackingLog.IsDisclosedDailyInterestLocked = false;
                disclosureTrackingLog.IsDisclosedAPRLocked = false;
                disclosureTrackingLog.IsDisclosedFinanceChargeLocked = false;
                disclosureTrackingLog.eDisclosureApplicationPackage = true;
                disclosureTrackingLog.eDisclosureApprovalPackage = true;
                disclosureTrackingLog.eDisclosureLockPackage = true;
                disclosureTrackingLog.eDisclosureThreeDayPackage = true;
                // Both file names are built from the log's own Guid, e.g. "Disclosures-" plus the
                // Guid plus ".pdf".
                disclosureTrackingLog.eDisclosurePackageViewableFile = "Disclosures-" + disclosureTrackingLog.Guid + ".pdf";
                disclosureTrackingLog.DisclosedDate = disclosureTrackingLog.eDisclosurePackageCreatedDate = disclosureTrackingLog.Date;
                disclosureTrackingLog.EDSRequestGuid = loanDataMgr.LoanData.GetField("3900");
                disclosureTrackingLog.eDisclosurePackageID = docPackageId;
                disclosureTrackingLog.eDisclosureConsentPDF = "eDisclosure_" + disclosureTrackingLog.Guid + ".pdf";

                // Pending history is saved before the log is added. The last-disclosed and
                // latest-disclosure calculations then run against the new log.
                loanDataMgr.LoanHistory.SavePendingHistory();
                loanDataMgr.AddDisclosureTracking2015toLoanLog(disclosureTrackingLog);
                loanData.Calculator.CalculateLastDisclosedCDorLE(disclosureTrackingLog);
                loanData.Calculator.CalculateLatestDisclosure2015(disclosureTrackingLog);
                loanData.DisclosureTracking2015Created(disclosureTrackingLog);

                // Each tracked document gets an "eDisclosure printed" history entry tied to this
                // log.
                for (int i = 0; i < trackedDocuments.Length; i++)
                {
                    DocumentLog l = trackedDocuments[i];
                    loanDataMgr.LoanHistory.TrackChange(l, "eDisclosure printed", disclosureTrackingLog);
                }

                // The record is added only if the calls above did not already put it in the log
                // list, which prevents a duplicate entry.
                if (!loanData.GetLogList().ContainsRecord(disclosureTrackingLog.Guid))
                {
                    loanData.GetLogList().AddRecord(disclosureTrackingLog, false);
                }

                // Commits under the lock taken at the start, refreshes and releases the SDK lock.
                // The caller takes the lock again after its loop.
                this.UpdateLoan();
                this.RefreshLoan();
                this.UnLockLoan();

                return true;
            }
            catch (Exception ex)
            {
                this.Alert("ErrStackTrace=" + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Maps the document type to a form type by case-insensitive substring, checked in a fixed
        /// order; the first hit wins. Example: "Closing eFolder" matches "closing" before "efolder"
        /// and becomes Closing. No hit leaves None. A null Type throws, is logged, and also gives
        /// None.
        /// </summary>
        private DisclosureTrackingFormItem.FormType SetFormType(Document document)
        {
            DisclosureTrackingFormItem.FormType formType = DisclosureTrackingFormItem.FormType.None;

            try
            {
                if (document.Type.ToLower().Contains("none"))
                {
                    formType = DisclosureTrackingFormItem.FormType.None;
                }
                else if (document.Type.ToLower().ToLower().Contains("edisclosure"))
                {
                    formType = DisclosureTrackingFormItem.FormType.eDisclosure;
                }
                else if (document.Type.ToLower().Contains("standard"))
                {
                    formType = DisclosureTrackingFormItem.FormType.Standard;
                }
                else if (document.Type.ToLower().Contains("custom"))
                {
                    formType = DisclosureTrackingFormItem.FormType.Custom;
                }
                else if (document.Type.ToLower().Contains("need"))
                {
                    formType = DisclosureTrackingFormItem.FormType.NeedsAttention;
                }
                else if (document.Type.ToLower().Contains("closing"))
                {
                    formType = DisclosureTrackingFormItem.FormType.Closing;
                }
                else if (document.Type.ToLower().Contains("efolder"))
                {
                    formType = DisclosureTrackingFormItem.FormType.eFolder;
                }
                else if (document.Type.ToLower().Contains("cover"))
                {
                    formType = DisclosureTrackingFormItem.FormType.Cover;
                }
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", "ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
            }

            return formType;
        }
        #endregion

        #region Encompass Loan Methods
        /// <summary>
        /// The four SDK helpers below wrap lock, unlock, commit and refresh. Each logs its error
        /// instead of throwing, so a failed step does not stop the calling flow.
        /// </summary>
        private void LockLoan()
        {
            try
            {
                this.loan.Lock();
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", "ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
            }
        }

        private void UnLockLoan()
        {
            try
            {
                this.loan.Unlock();
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", "ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
            }
        }

        private void UpdateLoan()
        {
            try
            {
                this.loan.Commit();
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", "ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
            }
        }

        private void RefreshLoan()
        {
            try
            {
                this.loan.Refresh();
            }
            catch (Exception ex)
            {
                this.LogMessage("ERROR", "ErrMsg=" + ex.Message + "; ErrStackTrace=" + ex.StackTrace);
            }
        }
        #endregion

        #region Extra/Others

        /// <summary>
        /// Turns on the ICD button right after a successful initial disclosure. The field button is
        /// used when present; otherwise a button named "btnFloifyKickOffICD" is looked up on the
        /// tab page.
        /// </summary>
        private void EnableICDButton()
        {
            if (this.btnKickICD != null)
            {
                this.btnKickICD.Enabled = true;
            }
            else
            {
                Control[] wElemArray = this.tabPage.Controls.Find("btnFloifyKickOffICD", true);

                if (wElemArray != null && wElemArray.Count() > 0)
                {
                    Button button = (Button)wElemArray[0];

                    if (button != null)
                    {
                        button.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// When log is false, nothing is written. Any failure, including a missing config or log
        /// path or a file error, is swallowed, so logging never throws to its callers.
        /// </summary>
        private void LogMessage(string messageType, string message, bool log = true)
        {
            try
            {
                if (log)
                {
                    // Before writing, a file over 10 MB is renamed. The last four characters of
                    // the path are replaced by "_Backup_" plus the day in MM-dd-yyyy format and
                    // ".log". For example, "plugin.log" becomes "plugin_Backup_<date>.log", and a
                    // new file is then started. A later backup on the same day adds the time.
                    var logPath = AppData.CdoConfig.EncompassServiceConfig.LogFilePath;
                    var fi = new FileInfo(logPath);

                    // Check if file size is greater than 10MB
                    if (fi.Exists && fi.Length > TenMegaBytes)
                    {
                        // Generate a dated backup file name
                        string backupPath = logPath.Substring(0, logPath.Length - 4) + "_Backup_" + System.DateTime.Now.ToString("MM-dd-yyyy") + ".log";
                        if (File.Exists(backupPath))
                            backupPath = backupPath.Substring(0, backupPath.Length - 4) + System.DateTime.Now.ToString("_HH-mm-ss-fff") + ".log";

                        // Rename the existing file to the backup name
                        fi.MoveTo(backupPath);
                    }

                    // Appends one line per message. Example: an INFO message "X" is written as the
                    // current date and time, then " [KickOffInitialDisclosures] [INFO]: X".
                    using (var writer = new StreamWriter(logPath, true))
                    {
                        writer.WriteLine(DateTime.Now.ToString() + " [KickOffInitialDisclosures] [" + messageType + "]: " + message);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows the message to the user through Macro.Alert, then writes it to the log as ERROR.
        /// </summary>
        private void Alert(string message)
        {
            Macro.Alert(message);
            this.LogMessage("ERROR", message);
        }
        #endregion
        #endregion
    }
}
