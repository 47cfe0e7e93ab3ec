namespace IN4Converter
{
    partial class DurationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.spinYearsElementValue = new DevExpress.XtraEditors.SpinEdit();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblYears = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tbTestValue = new System.Windows.Forms.TextBox();
            this.lblMonths = new System.Windows.Forms.Label();
            this.spinMonthsElementValue = new DevExpress.XtraEditors.SpinEdit();
            this.tbTestResult = new System.Windows.Forms.TextBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.spinDaysElementValue = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.spinYearsElementValue.Properties)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMonthsElementValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDaysElementValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // spinYearsElementValue
            // 
            this.spinYearsElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spinYearsElementValue.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinYearsElementValue.Location = new System.Drawing.Point(41, 0);
            this.spinYearsElementValue.MinimumSize = new System.Drawing.Size(32, 20);
            this.spinYearsElementValue.Name = "spinYearsElementValue";
            this.spinYearsElementValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinYearsElementValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinYearsElementValue.Properties.IsFloatValue = false;
            this.spinYearsElementValue.Properties.Mask.EditMask = "N00";
            this.spinYearsElementValue.Properties.MaxLength = 5;
            this.spinYearsElementValue.Properties.MaxValue = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.spinYearsElementValue.Size = new System.Drawing.Size(105, 20);
            this.spinYearsElementValue.TabIndex = 11;
            this.spinYearsElementValue.EditValueChanged += new System.EventHandler(this.spinYearsElementValue_EditValueChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblYears);
            this.splitContainer1.Panel1.Controls.Add(this.spinYearsElementValue);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(450, 50);
            this.splitContainer1.SplitterDistance = 149;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 15;
            // 
            // lblYears
            // 
            this.lblYears.Location = new System.Drawing.Point(0, -1);
            this.lblYears.Name = "lblYears";
            this.lblYears.Size = new System.Drawing.Size(40, 20);
            this.lblYears.TabIndex = 16;
            this.lblYears.Text = "років:";
            this.lblYears.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tbTestValue);
            this.splitContainer2.Panel1.Controls.Add(this.lblMonths);
            this.splitContainer2.Panel1.Controls.Add(this.spinMonthsElementValue);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tbTestResult);
            this.splitContainer2.Panel2.Controls.Add(this.lblDays);
            this.splitContainer2.Panel2.Controls.Add(this.spinDaysElementValue);
            this.splitContainer2.Size = new System.Drawing.Size(300, 50);
            this.splitContainer2.SplitterDistance = 148;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            // 
            // tbTestValue
            // 
            this.tbTestValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTestValue.Location = new System.Drawing.Point(3, 27);
            this.tbTestValue.Name = "tbTestValue";
            this.tbTestValue.Size = new System.Drawing.Size(142, 20);
            this.tbTestValue.TabIndex = 19;
            this.tbTestValue.TextChanged += new System.EventHandler(this.tbTestValue_TextChanged);
            // 
            // lblMonths
            // 
            this.lblMonths.Location = new System.Drawing.Point(0, -1);
            this.lblMonths.Margin = new System.Windows.Forms.Padding(0);
            this.lblMonths.Name = "lblMonths";
            this.lblMonths.Size = new System.Drawing.Size(48, 20);
            this.lblMonths.TabIndex = 18;
            this.lblMonths.Text = "місяців:";
            this.lblMonths.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // spinMonthsElementValue
            // 
            this.spinMonthsElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spinMonthsElementValue.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinMonthsElementValue.Location = new System.Drawing.Point(49, 0);
            this.spinMonthsElementValue.MinimumSize = new System.Drawing.Size(32, 20);
            this.spinMonthsElementValue.Name = "spinMonthsElementValue";
            this.spinMonthsElementValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinMonthsElementValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinMonthsElementValue.Properties.IsFloatValue = false;
            this.spinMonthsElementValue.Properties.Mask.EditMask = "N00";
            this.spinMonthsElementValue.Properties.MaxLength = 5;
            this.spinMonthsElementValue.Properties.MaxValue = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.spinMonthsElementValue.Size = new System.Drawing.Size(96, 20);
            this.spinMonthsElementValue.TabIndex = 17;
            this.spinMonthsElementValue.EditValueChanged += new System.EventHandler(this.spinMonthsElementValue_EditValueChanged);
            // 
            // tbTestResult
            // 
            this.tbTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTestResult.Location = new System.Drawing.Point(2, 27);
            this.tbTestResult.Name = "tbTestResult";
            this.tbTestResult.Size = new System.Drawing.Size(146, 20);
            this.tbTestResult.TabIndex = 20;
            // 
            // lblDays
            // 
            this.lblDays.Location = new System.Drawing.Point(2, -1);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(40, 20);
            this.lblDays.TabIndex = 18;
            this.lblDays.Text = "днів:";
            this.lblDays.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // spinDaysElementValue
            // 
            this.spinDaysElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spinDaysElementValue.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinDaysElementValue.Location = new System.Drawing.Point(43, 0);
            this.spinDaysElementValue.MinimumSize = new System.Drawing.Size(32, 20);
            this.spinDaysElementValue.Name = "spinDaysElementValue";
            this.spinDaysElementValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinDaysElementValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinDaysElementValue.Properties.IsFloatValue = false;
            this.spinDaysElementValue.Properties.Mask.EditMask = "N00";
            this.spinDaysElementValue.Properties.MaxLength = 5;
            this.spinDaysElementValue.Properties.MaxValue = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.spinDaysElementValue.Size = new System.Drawing.Size(105, 20);
            this.spinDaysElementValue.TabIndex = 17;
            this.spinDaysElementValue.EditValueChanged += new System.EventHandler(this.spinDaysElementValue_EditValueChanged);
            // 
            // DurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.MaximumSize = new System.Drawing.Size(4000, 50);
            this.MinimumSize = new System.Drawing.Size(240, 20);
            this.Name = "DurationControl";
            this.Size = new System.Drawing.Size(450, 50);
            this.Load += new System.EventHandler(this.DurationControl_Load);
            this.SizeChanged += new System.EventHandler(this.DurationControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.spinYearsElementValue.Properties)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinMonthsElementValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDaysElementValue.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SpinEdit spinYearsElementValue;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label lblYears;
        private System.Windows.Forms.Label lblMonths;
        private DevExpress.XtraEditors.SpinEdit spinMonthsElementValue;
        private System.Windows.Forms.Label lblDays;
        private DevExpress.XtraEditors.SpinEdit spinDaysElementValue;
        private System.Windows.Forms.TextBox tbTestValue;
        private System.Windows.Forms.TextBox tbTestResult;
    }
}
