// Stand-in for the host program's SDK (input forms): a form and its controls.
using System;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;

namespace EllieMae.Encompass.Forms
{
    public class Control
    {
        public string ControlID { get; set; }
    }

    public class Form : Control
    {
        public Loan Loan => EncompassApplication.CurrentLoan;

        public virtual void CreateControls()
        {
        }
    }
}
