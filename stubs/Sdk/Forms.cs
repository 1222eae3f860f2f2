// Stand-in for the host program's SDK (input forms): a form and its controls, each backed by a
// Windows Forms control so that it is seen and clicked. A form's layout is a JSON file:
// {"Name", "Class", "Width", "Height", "Controls": [{"Type", "ID", "Text", "X", "Y", "Width",
// "Height", "Options": [text], "Controls": [...]}]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using Newtonsoft.Json.Linq;
using WinForms = System.Windows.Forms;

namespace EllieMae.Encompass.Forms
{
    public enum BorderStyle { None, Single }

    public class HTMLFont
    {
        public bool Bold { get; set; }
        public int Size { get; set; } = 8;

        internal Font ToFont()
        {
            return new Font(FontFamily.GenericSansSerif, Size * 0.75f, Bold ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    public class Control
    {
        private bool visible = true;
        private HTMLFont font;

        protected Control(WinForms.Control native)
        {
            Native = native;
        }

        /// <summary>The Windows Forms control that shows this control.</summary>
        public WinForms.Control Native { get; }

        public string ControlID
        {
            get { return Native.Name; }
            set { Native.Name = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Native.Visible = value; }
        }

        public bool Enabled { get { return Native.Enabled; } set { Native.Enabled = value; } }
        /// <summary>A label or button sizes itself to its text until it is given a size.</summary>
        public Size Size { get { return Native.Size; } set { if (!(this is ContainerControl)) Native.AutoSize = false; Native.Size = value; } }
        public Point Position { get { return Native.Location; } set { Native.Location = value; } }
        public Color BackColor { get { return Native.BackColor; } set { Native.BackColor = value; } }
        public Color ForeColor { get { return Native.ForeColor; } set { Native.ForeColor = value; } }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }

        public HTMLFont Font
        {
            get { return font; }
            set { font = value; if (value != null) Native.Font = value.ToFont(); }
        }
    }

    public class ContentControl : Control
    {
        protected ContentControl(WinForms.Control native) : base(native)
        {
        }

        public string Text { get { return Native.Text; } set { Native.Text = value; } }
    }

    public class Label : ContentControl
    {
        public Label() : base(new WinForms.Label { AutoSize = true })
        {
        }
    }

    public class TextBox : ContentControl
    {
        public TextBox() : base(new WinForms.TextBox())
        {
        }
    }

    public class HorizontalRule : Control
    {
        public HorizontalRule() : base(new WinForms.Label { BorderStyle = WinForms.BorderStyle.Fixed3D, Height = 2 })
        {
        }
    }

    public class Button : ContentControl
    {
        private readonly WinForms.ToolTip toolTip = new WinForms.ToolTip();
        private string hoverText;

        public Button() : base(new WinForms.Button { AutoSize = true })
        {
            Native.Click += (s, e) => Click?.Invoke(this, e);
        }

        public event EventHandler Click;
        public BorderStyle BorderStyle { get; set; }

        public string HoverText
        {
            get { return hoverText; }
            set { hoverText = value; toolTip.SetToolTip(Native, value); }
        }
    }

    public class CheckBox : ContentControl
    {
        public CheckBox() : base(new WinForms.CheckBox())
        {
            // Click comes after the box has changed, so Checked already holds the new state.
            Native.Click += (s, e) => Click?.Invoke(this, e);
        }

        public event EventHandler Click;

        public bool Checked
        {
            get { return ((WinForms.CheckBox)Native).Checked; }
            set { ((WinForms.CheckBox)Native).Checked = value; }
        }
    }

    public class Image : Control
    {
        private string source;

        public Image() : base(new WinForms.PictureBox { SizeMode = WinForms.PictureBoxSizeMode.StretchImage })
        {
        }

        /// <summary>A data URI ("data:image/png;base64, ...") of the picture.</summary>
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                string data = value == null ? "" : value.Substring(value.IndexOf(',') + 1).Trim();
                ((WinForms.PictureBox)Native).Image = data.Length == 0 ? null
                    : System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(data)));
            }
        }
    }

    public class DropdownOption
    {
        public DropdownOption(string value) : this(value, value)
        {
        }

        public DropdownOption(string value, string text)
        {
            Value = value;
            Text = text;
        }

        public string Value { get; }
        public string Text { get; }

        public override bool Equals(object obj)
        {
            return obj is DropdownOption other && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class DropdownOptionCollection : IEnumerable<DropdownOption>
    {
        private readonly WinForms.ComboBox box;

        internal DropdownOptionCollection(WinForms.ComboBox box)
        {
            this.box = box;
        }

        public int Count => box.Items.Count;

        public void Add(string value, string text)
        {
            box.Items.Add(new DropdownOption(value, text));
        }

        public int IndexOf(DropdownOption option)
        {
            return box.Items.IndexOf(option);
        }

        public IEnumerator<DropdownOption> GetEnumerator()
        {
            return box.Items.Cast<DropdownOption>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DropdownBox : Control
    {
        public DropdownBox() : base(new WinForms.ComboBox { DropDownStyle = WinForms.ComboBoxStyle.DropDownList })
        {
            Options = new DropdownOptionCollection(Box);
        }

        private WinForms.ComboBox Box => (WinForms.ComboBox)Native;
        public DropdownOptionCollection Options { get; }

        public int SelectedIndex { get { return Box.SelectedIndex; } set { Box.SelectedIndex = value; } }

        public string Value
        {
            get { return (Box.SelectedItem as DropdownOption)?.Value; }
            set { Box.SelectedItem = Options.FirstOrDefault(o => o.Value == value); }
        }
    }

    public class ControlCollection : IEnumerable<Control>
    {
        private readonly ContainerControl owner;
        private readonly List<Control> controls = new List<Control>();

        internal ControlCollection(ContainerControl owner)
        {
            this.owner = owner;
        }

        public int Count => controls.Count;

        public void Insert(Control control, Point position)
        {
            control.Position = position;
            controls.Add(control);
            owner.Native.Controls.Add(control.Native);
            control.Native.BringToFront();
        }

        /// <summary>The control with that ID here or in a nested container, or null.</summary>
        public Control Find(string controlId)
        {
            foreach (Control control in controls)
            {
                if (control.ControlID == controlId)
                    return control;
                Control nested = (control as ContainerControl)?.Controls.Find(controlId);
                if (nested != null)
                    return nested;
            }
            return null;
        }

        public IEnumerator<Control> GetEnumerator()
        {
            return controls.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ContainerControl : Control
    {
        protected ContainerControl(WinForms.Control native) : base(native)
        {
            Controls = new ControlCollection(this);
            Native.Paint += (s, e) =>
            {
                if (BorderStyle == BorderStyle.Single)
                    WinForms.ControlPaint.DrawBorder(e.Graphics, Native.ClientRectangle, BorderColor.IsEmpty ? Color.Gray : BorderColor, WinForms.ButtonBorderStyle.Solid);
            };
        }

        public ControlCollection Controls { get; }
        public BorderStyle BorderStyle { get; set; }
    }

    /// <summary>Grows to show all its controls, as the host's page does; it never shrinks below its size.</summary>
    public class Panel : ContainerControl
    {
        public Panel() : base(new WinForms.Panel { AutoSize = true })
        {
        }
    }

    public class GroupBox : ContainerControl
    {
        public GroupBox() : base(new WinForms.GroupBox())
        {
        }

        public string Title { get { return Native.Text; } set { Native.Text = value; } }
    }

    public class Form : ContainerControl
    {
        public Form() : base(new WinForms.Panel { AutoScroll = true })
        {
        }

        public event EventHandler Load;

        /// <summary>The form's name, from its layout.</summary>
        public string Name { get; private set; }

        public Loan Loan => EncompassApplication.CurrentLoan;

        public virtual void CreateControls()
        {
        }

        /// <summary>The form itself (its ID is "Form1") or any control on it, nested ones too.</summary>
        public Control FindControl(string controlId)
        {
            return ControlID == controlId ? this : Controls.Find(controlId);
        }

        /// <summary>
        /// Host side: creates the form's class named by the layout, adds the layout's controls,
        /// calls CreateControls(), shows the form (show) and raises Load.
        /// </summary>
        public static Form Open(string layoutFile, Action<Form> show = null)
        {
            JObject layout = JObject.Parse(File.ReadAllText(layoutFile));
            string className = (string)layout["Class"];
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
            var form = (Form)Activator.CreateInstance(type);
            form.Name = (string)layout["Name"];
            form.ControlID = "Form1";
            form.Size = new Size((int?)layout["Width"] ?? 876, (int?)layout["Height"] ?? 600);
            AddLayoutControls(form, layout["Controls"]);
            form.CreateControls();
            show?.Invoke(form);
            form.Load?.Invoke(form, EventArgs.Empty);
            return form;
        }

        private static void AddLayoutControls(ContainerControl parent, JToken controls)
        {
            foreach (JToken item in controls ?? new JArray())
            {
                Type type = typeof(Form).Assembly.GetType(typeof(Form).Namespace + "." + (string)item["Type"]);
                var control = (Control)Activator.CreateInstance(type);
                control.ControlID = (string)item["ID"];
                control.Size = new Size((int?)item["Width"] ?? 120, (int?)item["Height"] ?? 22);
                if (control is ContentControl)
                    ((ContentControl)control).Text = (string)item["Text"];
                if (control is GroupBox)
                    ((GroupBox)control).Title = (string)item["Text"];
                foreach (string option in item["Options"] ?? new JArray())
                    ((DropdownBox)control).Options.Add(option, option);
                if (item["Options"] != null)
                    ((DropdownBox)control).SelectedIndex = 0;
                parent.Controls.Insert(control, new Point((int?)item["X"] ?? 0, (int?)item["Y"] ?? 0));
                if (control is ContainerControl)
                    AddLayoutControls((ContainerControl)control, item["Controls"]);
            }
        }
    }
}
