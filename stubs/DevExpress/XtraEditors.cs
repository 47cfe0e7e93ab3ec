// Stand-in for the DevExpress WinForms editors, which can't be had here, built on plain WinForms.
// It holds only the members that 004_IN4Converter uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Style3D }

    public enum ButtonPredefines { Glyph, Combo }

    /// <summary>A button shown in an editor. The stand-in editors draw their own buttons, so it is only kept.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Glyph) { }

        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons) Add(button);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor; the designer code brackets them with BeginInit/EndInit.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; } = "";

        internal event EventHandler Changed;

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public void BeginInit() { }

        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    /// <summary>Multi-line text: a grid column with this editor wraps its cells and edits them on several lines.</summary>
    public class RepositoryItemMemoEdit : RepositoryItem { }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public BorderStyles BorderStyle { get; set; }

        public BorderStyles ButtonsStyle { get; set; }

        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        internal RepositoryItemComboBox(ComboBox owner) { Items = owner.Items; }

        public ComboBox.ObjectCollection Items { get; }
    }

    public class MaskProperties
    {
        private readonly Action changed;
        private string editMask = "";

        internal MaskProperties(Action changed) { this.changed = changed; }

        /// <summary>Numeric mask "N" plus the number of decimals, e.g. "N00" for whole numbers.</summary>
        public string EditMask
        {
            get { return editMask; }
            set { editMask = value ?? ""; changed(); }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private bool isFloatValue = true;
        private decimal maxValue;

        public RepositoryItemSpinEdit() { Mask = new MaskProperties(OnChanged); }

        /// <summary>Kept only: the spin editor always holds a number.</summary>
        public DefaultBoolean AllowNullInput { get; set; }

        public bool IsFloatValue
        {
            get { return isFloatValue; }
            set { isFloatValue = value; OnChanged(); }
        }

        public MaskProperties Mask { get; }

        /// <summary>Kept only: MaxValue already limits the number of digits.</summary>
        public int MaxLength { get; set; }

        /// <summary>Upper limit, with 0 as the lower one; 0 leaves the value unlimited.</summary>
        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnChanged(); }
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A date picker whose EditValue is null while its check box is cleared.</summary>
    public class DateEdit : DateTimePicker
    {
        private object reportedValue;

        public DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            ShowCheckBox = true;
            Checked = false;
        }

        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        /// <summary>The date, or null when the editor is empty.</summary>
        public object EditValue
        {
            get { return Checked ? (object)Value.Date : null; }
            set
            {
                if (value == null || value is DBNull || value as string == "")
                {
                    Checked = false;
                }
                else
                {
                    DateTime date = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                    Value = date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
                    Checked = true;
                }
                RaiseIfEditValueChanged();
            }
        }

        /// <summary>The date, or DateTime.MinValue when the editor is empty.</summary>
        public DateTime DateTime
        {
            get { return Checked ? Value.Date : DateTime.MinValue; }
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            RaiseIfEditValueChanged();
        }

        // Toggling the check box does not raise ValueChanged on every runtime, so it is checked here too.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            RaiseIfEditValueChanged();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            RaiseIfEditValueChanged();
        }

        private void RaiseIfEditValueChanged()
        {
            object current = EditValue;
            if (Equals(current, reportedValue)) return;
            reportedValue = current;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A numeric up-down editor set up by its Properties.</summary>
    public class SpinEdit : NumericUpDown
    {
        private const decimal Unlimited = 999999999999999m;

        public SpinEdit()
        {
            Properties.Changed += delegate { ApplyProperties(); };
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        /// <summary>The value, clamped to the editor's range.</summary>
        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        /// <summary>The value as a decimal; null sets 0.</summary>
        public object EditValue
        {
            get { return Value; }
            set { Value = value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyProperties()
        {
            bool limited = Properties.MaxValue != 0;
            Maximum = limited ? Properties.MaxValue : Unlimited;
            Minimum = limited ? 0 : -Unlimited;
            string mask = Properties.Mask.EditMask;
            int decimals;
            if (!Properties.IsFloatValue)
                DecimalPlaces = 0;
            else if (mask.StartsWith("N", StringComparison.OrdinalIgnoreCase) && int.TryParse(mask.Substring(1), out decimals))
                DecimalPlaces = Math.Min(decimals, 99);
        }
    }

    /// <summary>A drop-down list whose items are in Properties.Items.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }
    }

    /// <summary>A multi-line text box with a vertical scroll bar.</summary>
    public class MemoEdit : TextBox
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }

        public RepositoryItemMemoEdit Properties { get; } = new RepositoryItemMemoEdit();
    }

    /// <summary>Two panels with a movable splitter between them.</summary>
    public class SplitContainerControl : SplitContainer { }
}
