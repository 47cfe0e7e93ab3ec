using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace IN4Converter
{
    public partial class DurationControl : UserControl
    {
        /// <summary>
        /// Mirrors IsTest; the setter also resizes the control and shows or hides the test boxes,
        /// so keep those in step with this field.
        /// </summary>
        private bool isTest;
        public DurationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the IsTest setter again on load so that the height and the test boxes match the
        /// flag, whatever it was set to at design time.
        /// </summary>
        private void DurationControl_Load(object sender, EventArgs e)
        {
            // Assigning the property, not the field, is what reapplies the layout.
            IsTest = isTest;
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("The test mode indicator")]
        [Category("Custom Properties")]
        public bool IsTest
        {
            get { return isTest; }
            set
            {
                isTest = value;

                // Layout of every nested container is suspended so the height change and the show
                // or hide of the test boxes are laid out in one pass. The resume calls below undo
                // these in the same nesting order.
                this.splitContainer1.Panel1.SuspendLayout();
                this.splitContainer1.Panel2.SuspendLayout();
                this.splitContainer1.SuspendLayout();

                this.splitContainer2.Panel1.SuspendLayout();
                this.splitContainer2.Panel2.SuspendLayout();
                this.splitContainer2.SuspendLayout();

                this.SuspendLayout();

                if (isTest)
                {
                    // Raising to 50: the maximum goes up first so the new minimum of 50 never
                    // exceeds the old maximum.
                    this.MaximumSize = new Size(MaximumSize.Width, 50);
                    this.MinimumSize = new Size(MinimumSize.Width, 50);
                    this.Height = 50;
                    this.tbTestValue.Enabled = true;
                    this.tbTestValue.Visible = true;
                    this.tbTestResult.Enabled = true;
                    this.tbTestResult.Visible = true;
                }
                else
                {
                    // Lowering to 20: the minimum goes down first so the new maximum of 20 never
                    // falls below the old minimum.
                    this.MinimumSize = new Size(MinimumSize.Width, 20);
                    this.MaximumSize = new Size(MaximumSize.Width, 20);
                    this.Height = 20;
                    this.tbTestValue.Enabled = false;
                    this.tbTestValue.Visible = false;
                    this.tbTestResult.Enabled = false;
                    this.tbTestResult.Visible = false;
                }

                this.splitContainer1.Panel1.ResumeLayout(false);
                this.splitContainer1.Panel1.PerformLayout();
                this.splitContainer1.Panel2.ResumeLayout(false);
                this.splitContainer1.Panel2.PerformLayout();
                this.splitContainer1.ResumeLayout(false);
                this.splitContainer1.PerformLayout();

                this.splitContainer2.Panel1.ResumeLayout(false);
                this.splitContainer2.Panel1.PerformLayout();
                this.splitContainer2.Panel2.ResumeLayout(false);
                this.splitContainer2.Panel2.PerformLayout();
                this.splitContainer2.ResumeLayout(false);
                this.splitContainer2.PerformLayout();

                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Description("Gets or sets the text before the control for inputing years")]
        [Category("Custom Properties")]
        public string YearsLabelText
        {
            get { return this.lblYears.Text; }
            set { this.lblYears.Text = value; }
        }

        [Browsable(true)]
        [Description("Gets or sets the text before the control for inputing months")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Custom Properties")]
        public string MonthsLabelText
        {
            get { return this.lblMonths.Text; }
            set { this.lblMonths.Text = value; }
        }

        [Category("Custom Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Gets or sets the text before the control for inputing days")]
        [Browsable(true)]
        public string DaysLabelText
        {
            get { return this.lblDays.Text; }
            set { this.lblDays.Text = value; }
        }

        [Category("Custom Properties")]
        [Browsable(true)]
        [Description("Gets or sets the number of years")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int Years
        {
            get { return (int)this.spinYearsElementValue.Value; }
            set { this.spinYearsElementValue.Value = value; }
        }

        [Description("Gets or sets the number of months")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Category("Custom Properties")]
        public int Months
        {
            get { return (int)this.spinMonthsElementValue.Value; }
            set { this.spinMonthsElementValue.Value = value; }
        }

        [Description("Gets or sets the number of days")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Custom Properties")]
        [Browsable(true)]
        public int Days
        {
            get { return (int)this.spinDaysElementValue.Value; }
            set { this.spinDaysElementValue.Value = value; }
        }

        [Category("Custom Properties")]
        [Browsable(true)]
        [Description("Gets or sets the number of days")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string DurationInXml
        {
            get
            {
                // Builds ISO 8601 duration text. Zero parts are left out, so Years 2, Months 0,
                // Days 5 gives "P2Y5D". Negative values count as zero.
                string s = "";
                // A bare "P" carries no part, so the all-zero case is written as "P0Y".
                if (Years <= 0 && Months <= 0 && Days <= 0)
                    s = "P0Y";
                else
                {
                    s = "P";
                    if (Years > 0)
                        s += Years.ToString() + "Y";
                    if (Months > 0)
                        s += Months.ToString() + "M";
                    if (Days > 0)
                        s += Days.ToString() + "D";
                }
                return s;
            }
            set
            {
                // Reads ISO 8601 duration text back into the spin editors. Years, months and days
                // are assigned only when the whole string parses; on any error the editors keep
                // their old values. A leading '-' and time parts after 'T' are accepted, but only
                // checked for form: their values are not stored.
                string r = value;
                if (null != r)
                    r = r.Trim();
                bool isError = false;
                if (null != r)
                {
                    //  [-] P nY – у даний час
                    //  [-] P nYT nH – у даний час
                    if (r.Length >= 3 && r[0] == 'P'  ||
                        r.Length >= 4 && (r[0] == '-' && r[1] == 'P' || r[0] == 'P' && r[1] == 'T')  ||
                         r.Length >= 5 && r[0] == '-' && r[1] == 'P' && r[2] == 'T')
                    {
                        int iYears, iMonths, iDays;
                        bool isContTimeElements = false;
                        int i = 1;
                        int n;
                        // i is the index just past the prefix. It is 1 for "P", 2 for "-P" or
                        // "PT", and 3 for "-PT". A 'T' in the prefix means only H, M and S may
                        // follow.
                        if (r[0] == '-' && r[1] == 'P' || r[0] == 'P' && r[1] == 'T')
                        {
                            i = 2;
                            if (r[1] == 'T')
                                isContTimeElements = true;
                        }
                        if (r[0] == '-' && r[1] == 'P' && r[2] == 'T')
                        {
                            i = 3;
                            isContTimeElements = true;
                        }
                        iYears = iMonths = iDays = 0;
                        int len = r.Length;
                        // GetDigitNumber advances i past the digits and returns their count, so
                        // r.Substring(i - n, n) is the number just read. For "P12Y", i goes from 1
                        // to 3, n is 2, and Substring(1, 2) is "12".
                        n = GetDigitNumber(r, ref i);
                        // The first number must be followed by a unit letter that is allowed here.
                        // A '.' is allowed only in the time part, for fractional seconds.
                        if (i < len && 
                            (n > 0 || n >= 0 && r[i] == '.') &&
                            ((!isContTimeElements && (r[i] == 'Y' || r[i] == 'M' || r[i] == 'D')) ||
                              isContTimeElements && (r[i] == 'H' || r[i] == 'M' || r[i] == 'S' || i + 1 < len && r[i] == '.')))
                        {
                            // Each block below consumes one "number + unit" in the fixed order Y,
                            // M, D, H, M, S. It then reads the next number and checks that the
                            // unit after it may still come, so parts out of order are flagged as
                            // errors.
                            if (r[i] == 'Y')
                            {
                                //nY
                                if (!int.TryParse(r.Substring(i - n, n), out iYears))
                                    isError = true;
                                i++;
                                if (i < len)
                                {
                                    if (r[i] == 'T')
                                    {
                                        // A 'T' must be followed by at least a digit and a unit;
                                        // "P1YT" is an error.
                                        if (i + 2 < len)
                                            isContTimeElements = true;
                                        else
                                            isError = true;
                                        ++i;
                                    }
                                    if (!isError)
                                    {
                                        n = GetDigitNumber(r, ref i);
                                        if (!(i < len &&
                                              (n > 0 || n >= 0 && r[i] == '.') &&
                                              ((!isContTimeElements && (r[i] == 'M' || r[i] == 'D' || i + 2 < len && r[i] == 'T')) ||
                                                (isContTimeElements && (r[i] == 'H' || r[i] == 'M' || r[i] == 'S' || i + 1 < len && r[i] == '.')))))
                                            isError = true;
                                    }
                                }
                            }
                            // Before 'T', 'M' means months. After 'T', the minutes block at the
                            // next 'M' check handles it.
                            if (i < len && r[i] == 'M' && !isError && !isContTimeElements)
                            {
                                //nM
                                if (!int.TryParse(r.Substring(i - n, n), out iMonths))
                                    isError = true;
                                i++;
                                if (i < len)
                                {
                                    if (r[i] == 'T')
                                    {
                                        if (i + 2 < len)
                                            isContTimeElements = true;
                                        else
                                            isError = true;
                                        ++i;
                                    }
                                    if (!isError)
                                    {
                                        n = GetDigitNumber(r, ref i);
                                        if (!(i < len &&
                                              (n > 0 || n >= 0 && r[i] == '.') &&
                                              ((!isContTimeElements && (r[i] == 'D' || i + 2 < len && r[i] == 'T')) ||
                                                 (isContTimeElements && (r[i] == 'H' || r[i] == 'M' || r[i] == 'S' || i + 1 < len && r[i] == '.')))))
                                            isError = true;
                                    }
                                }
                            }
                            if (i < len && r[i] == 'D' && !isError)
                            {
                                //nD
                                if (!int.TryParse(r.Substring(i - n, n), out iDays))
                                    isError = true;
                                i++;
                                if (i < len)
                                {
                                    // After days only 'T' may follow, so "P1D2Y" is an error.
                                    if (r[i] == 'T')
                                    {
                                        if (i + 2 < len)
                                            isContTimeElements = true;
                                        else
                                            isError = true;
                                        ++i;
                                    }
                                    else
                                        isError = true;
                                    if (!isError)
                                    {
                                        n = GetDigitNumber(r, ref i);
                                        if (!(i < len &&
                                              (n > 0 || n >= 0 && r[i] == '.') &&
                                              ((isContTimeElements && (r[i] == 'H' || r[i] == 'M' || r[i] == 'S' || i + 1 < len && r[i] == '.')))))
                                            isError = true;
                                    }
                                }
                            }
                            if (i < len && r[i] == 'H' && !isError)
                            {
                                //nH
                                if (!int.TryParse(r.Substring(i - n, n), out n))
                                    isError = true;
                                i++;
                                if (i < len)
                                {
                                    n = GetDigitNumber(r, ref i);
                                    if (!(i < len &&
                                          (n > 0 || n >= 0 && r[i] == '.') &&
                                          (isContTimeElements && (r[i] == 'M' || r[i] == 'S' || i + 1 < len && r[i] == '.'))))
                                        isError = true;
                                }
                            }
                            // With no 'T' seen, an 'M' reaching this point is left for the final
                            // check, which then reports the trailing text as an error.
                            if (i < len && r[i] == 'M' && !isError)
                                if (isContTimeElements)
                                {
                                    //nM
                                    if (!int.TryParse(r.Substring(i - n, n), out n))
                                        isError = true;
                                    i++;
                                    if (i < len)
                                    {
                                        n = GetDigitNumber(r, ref i);
                                        if (!(i < len &&
                                              (n > 0 || n >= 0 && r[i] == '.') &&
                                              (isContTimeElements && (r[i] == 'S' || i + 1 < len && r[i] == '.'))))
                                            isError = true;
                                    }
                                }
                            if (i < len && !isError)
                            {
                                if (isContTimeElements)
                                {
                                    // For fractional seconds, n is widened to cover the '.' and
                                    // the fraction digits so that the substring spans the whole
                                    // number. "T1.25S" gives n = 1 + 1 + 2 = 4. A '.' with no
                                    // digits after it is dropped from the count.
                                    if (r[i] == '.')
                                    {
                                        ++n;
                                        ++i;
                                        int nFrac = GetDigitNumber(r, ref i);
                                        if (nFrac > 0)
                                            n += nFrac;
                                        else
                                            --n;
                                    }
                                    if (i < len && n > 0 && r[i] == 'S')
                                    {
                                        try
                                        {
                                            // Parsing with en-us fixes '.' as the decimal
                                            // separator whatever the user's culture is.
                                            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");
                                            Convert.ToDecimal(r.Substring(i - n, n), ci);
                                        }
                                        catch (Exception ex) { }
                                        ++i;
                                    }
                                    else
                                        isError = true;
                                }
                            }
                            // Any character left unread means the string did not end after its
                            // last unit.
                            if (i < len)
                                isError = true;
                        }
                        else
                            isError = true;

                        if (!isError)
                        {
                            Years = iYears;
                            Months = iMonths;
                            Days = iDays;
                        }
                    }
                    else
                        isError = true;
                }
                else
                    isError = true;

                // In test mode the outcome of every assignment is shown, even one coming from
                // program code.
                if (IsTest)
                    this.tbTestResult.Text = isError ? "Unsuccess" : "Success";
            }
        }

        /// <summary>
        /// Counts consecutive digits starting at offset and moves offset past them. A null string
        /// or a non-digit gives 0 and leaves offset unchanged.
        /// </summary>
        private int GetDigitNumber(string s, ref int offset)
        {
            int res = 0;
            if (null != s)
            {
                int length = s.Length;
                while (offset < length && Char.IsDigit(s[offset]))
                {
                    ++offset;
                    ++res;
                }
            }
            return res;
        }

        /// <summary>
        /// Fires immediately after the edit value has been changed.
        /// </summary>
        [Category("Events")]
        [Description("Fires immediately after the edit value has been changed.")]
        public event EventHandler EditValueChanged;

        /// <summary>
        /// Raised on every change of years, months or days, in test mode too.
        /// </summary>
        protected virtual void OnEditValueChanged()
        {
            if (null != EditValueChanged)
                EditValueChanged(this, EventArgs.Empty);
        }

        private void DurationControl_SizeChanged(object sender, EventArgs e)
        {

        }

        private void spinYearsElementValue_EditValueChanged(object sender, EventArgs e)
        {
            // ReadOnly on tbTestValue serves as a reentrancy flag. Setting Text raises
            // TextChanged, which skips parsing while ReadOnly is true, so the text built here is
            // not fed back into the spin editors.
            if (IsTest && !this.tbTestValue.ReadOnly)
            {
                this.tbTestValue.ReadOnly = true;
                this.tbTestValue.Text = DurationInXml;
                this.tbTestValue.ReadOnly = false;
                // Forces a repaint so the new text shows while the user is still spinning the
                // value.
                this.tbTestValue.Update();
            }  
            OnEditValueChanged();
        }

        private void spinMonthsElementValue_EditValueChanged(object sender, EventArgs e)
        {
            if (IsTest && !this.tbTestValue.ReadOnly)
            {
                this.tbTestValue.ReadOnly = true;
                this.tbTestValue.Text = DurationInXml;
                this.tbTestValue.ReadOnly = false;
                this.tbTestValue.Update();
            }  
                // Raised whether or not the test box was updated.
                OnEditValueChanged();
        }

        private void spinDaysElementValue_EditValueChanged(object sender, EventArgs e)
        {
            if (IsTest && !this.tbTestValue.ReadOnly)
            {
                this.tbTestValue.ReadOnly = true;
                this.tbTestValue.Text = DurationInXml;
                this.tbTestValue.ReadOnly = false;
                this.tbTestValue.Update();
            }  
            OnEditValueChanged();
        }

        private void tbTestValue_TextChanged(object sender, EventArgs e)
        {
            // User input is parsed back into the spin editors. ReadOnly is held during the parse
            // so the spin editors' change handlers do not overwrite the text being typed.
            if (IsTest && !this.tbTestValue.ReadOnly)
            {
                this.tbTestValue.ReadOnly = true;
                DurationInXml = this.tbTestValue.Text;
                this.tbTestValue.ReadOnly = false;
            }  
        }
    }
}
