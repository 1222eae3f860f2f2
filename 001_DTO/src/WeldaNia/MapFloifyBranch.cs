/*
 * Lets the current user choose which company branch's Floify credentials apply to them. On load it
 * reads a per-user JSON custom data object into AppData.CdoConfig, fills the branch dropdown from
 * BranchConfig and preselects the branch whose key matches the one already stored. The button
 * copies the chosen branch's Authorization and XAPIKEY into FloifyServiceConfig and writes the
 * whole config back under the same object name. It then opens the sync popup or the discrepancy
 * form, depending on FloifyFeature.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EllieMae.EMLite.RemotingServices;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.Collections;
using EllieMae.Encompass.Forms;
using Config;
using DTO;
using Newtonsoft.Json;
using EllieMae.Encompass.BusinessObjects;


namespace WeldaNia
{
    public class MapFloifyBranch : EllieMae.Encompass.Forms.Form
    {
        #region Instance Variables & Objects

        private EllieMae.Encompass.Forms.Form Form1 = null;
        private Panel pnlForm = null;
        private DropdownBox ddlBranch = null;
        private Button btnFloifyBranch = null;
        private CDOConfig cdoConfig = new CDOConfig();
        DataObject dataObject = new DataObject();
        #endregion
        /// <summary>
        /// Looks up the controls by their names on the form and attaches the load and click
        /// handlers.
        /// </summary>
        public override void CreateControls()
        {
            Form1 = (EllieMae.Encompass.Forms.Form)this.FindControl("Form1");
            Form1.Load += new EventHandler(Form1_Load);

            pnlForm = (EllieMae.Encompass.Forms.Panel)this.FindControl("pnlForm");

            ddlBranch = (DropdownBox)this.FindControl("ddlBranch");

            btnFloifyBranch = (Button)this.FindControl("btnFloifyBranch");
            btnFloifyBranch.Click += new EventHandler(btnFloifyBranch_Click);
        }

        private async void Form1_Load(Object sender, EventArgs e)
        {
            try
            {
                // Cleared first so that a config from an earlier load is not kept when the object
                // is missing or reading it throws.
                AppData.CdoConfig = null;
                var cdoConfigJSON = EncompassApplication.CurrentUser.GetCustomDataObject($"Melnetia.FloifyConfig.{EncompassApplication.CurrentUser.ID}.json");

                if (cdoConfigJSON != null)
                {
                    // The stored bytes are decoded as UTF-8 JSON, which is the same encoding
                    // SaveCustomDataObject writes.
                    cdoConfig = JsonConvert.DeserializeObject<CDOConfig>(Encoding.UTF8.GetString(cdoConfigJSON.Data));
                    AppData.CdoConfig = cdoConfig;
                    if (AppData.CdoConfig.BranchConfig != null)
                    {
                        foreach (var item in AppData.CdoConfig.BranchConfig)
                        {
                            // The company name is passed for both arguments, so the click handler
                            // must find the branch by name; two branches with the same name
                            // resolve to the first one.
                            ddlBranch.Options.Add(item.CompanyName, item.CompanyName);
                        }
                        // Preselects a branch only when a key is already stored and some branch
                        // carries that same key; if several branches share the key, the first
                        // branch's name wins.
                        if (AppData.CdoConfig.FloifyServiceConfig != null && AppData.CdoConfig.FloifyServiceConfig.XAPIKEY != null && !string.IsNullOrEmpty(AppData.CdoConfig.BranchConfig.Where(x => x.XAPIKEY == AppData.CdoConfig.FloifyServiceConfig.XAPIKEY).FirstOrDefault()?.CompanyName))
                        {
                            DropdownOption field = new DropdownOption(AppData.CdoConfig.BranchConfig.Where(x => x.XAPIKEY == AppData.CdoConfig.FloifyServiceConfig.XAPIKEY).FirstOrDefault().CompanyName);
                            int index = ddlBranch.Options.IndexOf(field);
                            ddlBranch.SelectedIndex = ddlBranch.Options.IndexOf(field);
                        }

                    }
                    else
                    {
                        Macro.Alert("Floify Branch configuration is missing. Please contact your Encompass Admin to fix it");

                    }
                }
                else
                {
                    Macro.Alert("Floify App configuration is missing. Please contact your Encompass Admin to fix it");
                }
            }
            catch (Exception ex)
            {
                Macro.Alert($"Error occurred in Form1_Load.Error Message : {ex.Message}; Error StackRace : {ex.StackTrace}");
            }
        }

        private void SaveCustomDataObject()
        {
            // Serializes the full config, not only the service settings, so the branch list and
            // feature settings are written back together.
            dataObject.Load(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(AppData.CdoConfig)));
            EncompassApplication.CurrentUser.SaveCustomDataObject($"Melnetia.FloifyConfig.{EncompassApplication.CurrentUser.ID}.json", dataObject);
        }

        private void btnFloifyBranch_Click(object sender, EventArgs e)
        {

            // The placeholder value means no branch was picked, and then nothing is changed.
            if (ddlBranch.Value == "Select Company")
            {
                Macro.Alert("Please choose the valid company name");
            }
            else
            {
                // Created when absent so that the two assignments below have an object to set.
                if (AppData.CdoConfig.FloifyServiceConfig == null)
                    AppData.CdoConfig.FloifyServiceConfig = new FloifyServiceConfig();
                // A name with no matching branch makes FirstOrDefault return null, which clears
                // the stored value.
                AppData.CdoConfig.FloifyServiceConfig.Authorization = AppData.CdoConfig.BranchConfig.Where(x => x.CompanyName == ddlBranch.Value).Select(y => y.Authorization).FirstOrDefault();
                AppData.CdoConfig.FloifyServiceConfig.XAPIKEY = AppData.CdoConfig.BranchConfig.Where(x => x.CompanyName == ddlBranch.Value).Select(y => y.XAPIKEY).FirstOrDefault();
                // Saved before any navigation, so the next load preselects this branch.
                SaveCustomDataObject();
                Macro.Alert($"If any feature is modified when the loan is active, it will be synchronized and updated with the loan associated with the chosen company - {ddlBranch.Value}.");

                // Feature 3 opens the sync popup, 657 high when co-borrower support is on and 420
                // otherwise; feature 4 opens the discrepancy form; any other value only saves.
                if (AppData.CdoConfig.FloifyFeature == 3)
                {
                    if (AppData.CdoConfig.EncompassServiceConfig.CoBorrower == true)
                    {
                        Macro.Popup("Encompass/ Floify Data Sync", "Encompass/ Floify Data Sync", 876, 657);
                    }
                    else
                    {
                        Macro.Popup("Encompass/ Floify Data Sync", "Encompass/ Floify Data Sync", 876, 420);
                    }
                }
                else if (AppData.CdoConfig.FloifyFeature == 4)
                {
                    Macro.GoToForm("1003 Encompass - Floify Data Discrepancy");
                }
            }
        }
    }
}
