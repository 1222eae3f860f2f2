// The host example's main window, with the named controls that the two parts look up.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using InputForm = EllieMae.Encompass.Forms.Form;

namespace HostExample
{
    public class MainWindow : Form
    {
        private static readonly string[] HostForms = { "Borrower Summary - Origination", "Disclosure Tracking" };
        private readonly Host host;
        private readonly TabControl tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
        private readonly TabPage loanTabPage = new TabPage("Loan") { Name = "loanTabPage" };
        private readonly CheckBox allFormBox = new CheckBox { Name = "allFormBox", Text = "All Forms", Location = new Point(6, 6) };
        private readonly CheckBox chkAlphaForms = new CheckBox { Name = "chkAlphaForms", Text = "A-Z", Location = new Point(120, 6) };
        private readonly ListBox formList = new ListBox { Name = "formList", Location = new Point(6, 36), Size = new Size(220, 500) };
        // Hidden until an input form is shown, so that it does not cover what a plug-in adds to the tab (the loader).
        private readonly Panel formHost = new Panel { Name = "formHost", Location = new Point(250, 40), Size = new Size(1000, 600), AutoScroll = true, Visible = false };

        public MainWindow(Host host)
        {
            this.host = host;
            Text = "Loan origination host (stand-in)";
            Size = new Size(1280, 760);
            var pipeline = new TabPage("Pipeline") { Name = "pipelineTabPage" };
            pipeline.Controls.Add(new Label { Text = "Sample loan", AutoSize = true, Location = new Point(10, 10) });

            var formPage = new TabPage("Forms") { Name = "formPage" };
            formPage.Controls.AddRange(new Control[] { allFormBox, chkAlphaForms, formList });
            var toolsFormsTabControl = new TabControl { Name = "toolsFormsTabControl", Location = new Point(0, 40), Size = new Size(240, 600) };
            toolsFormsTabControl.TabPages.Add(formPage);

            loanTabPage.Controls.Add(new FlowLayoutPanel { Name = "flowLayoutPanel1", Location = new Point(0, 0), Size = new Size(1250, 34) });
            loanTabPage.Controls.Add(toolsFormsTabControl);
            loanTabPage.Controls.Add(formHost);
            tabControl.TabPages.Add(pipeline);
            tabControl.TabPages.Add(loanTabPage);
            Controls.Add(tabControl);

            allFormBox.CheckedChanged += (s, e) => ListForms();
            chkAlphaForms.CheckedChanged += (s, e) => ListForms();
            formList.DoubleClick += (s, e) => { if (formList.SelectedItem != null) host.GoToForm((string)formList.SelectedItem); };
            ListForms();
        }

        /// <summary>The input forms by name; "All Forms" adds the host's own, "A-Z" sorts them.</summary>
        private void ListForms()
        {
            var names = host.Layouts().Keys.ToList();
            if (allFormBox.Checked)
                names.AddRange(HostForms);
            formList.Items.Clear();
            formList.Items.AddRange((chkAlphaForms.Checked ? names.OrderBy(n => n) : names.AsEnumerable()).ToArray<object>());
        }

        public void SelectLoanTab()
        {
            tabControl.SelectedTab = loanTabPage;
        }

        public void ShowInputForm(InputForm form)
        {
            formHost.Controls.Clear();
            formHost.Controls.Add(form.Native);
            formHost.Tag = form;
            formHost.Visible = true;
        }

        /// <summary>The input form shown in the main window.</summary>
        public InputForm CurrentInputForm => (InputForm)formHost.Tag;
    }
}
