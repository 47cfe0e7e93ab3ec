/*
 * A fixed-size dialog with two bars and a cancel button. The upper bar and its label belong to the
 * current action and are shown only while the action count is positive; the lower bar is for the
 * overall process. Callers set maxima, messages and step increments, and most setters call Update
 * and Application.DoEvents so the form can repaint and respond between calls. Cancelling shows a
 * yes/no prompt, unless turned off, and records the answer in _cancel, which callers read through
 * Cancel or IsCancelProcessing. Its own events route messages and step counts to the matching
 * setters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RALTAZO.DataProcessing;

namespace IN4Converter
{
    /// <summary>
    /// Реализует графическое представление процесса.
    /// </summary>

    public class ProgressBar : Form, IProgressBar
    {
        /// <summary>
        /// Extra steps added to the lower bar's maximum. The ProcessMaxSize setter reads it, so it
        /// must be set before ProcessMaxSize to take effect.
        /// </summary>
        private int _additionalProcessStep = 0;

        /// <summary>
        /// Set only on the helper instance that ProgressBar_Load creates; when shown modally, such
        /// an instance closes itself during Load.
        /// </summary>
        private bool tempDialog = false;

        /// <summary>
        /// A positive value means the action row (upper label and bar) is visible. It starts at 1
        /// because the designer layout shows that row.
        /// </summary>
        private int _actionCount = 1;

        /// <summary>
        /// Pixels by which the form grows or shrinks when the action row is shown or hidden. Each
        /// constructor computes it from the two labels' positions.
        /// </summary>
        private int delta = -1;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar progressBarActionProcess;
        private System.Windows.Forms.Label lblActionProcessMessage;
        private System.Windows.Forms.Label lblActionMessage;
        private System.Windows.Forms.ProgressBar progressBarAction;
        internal System.Windows.Forms.Button btnCancel;

        public delegate void ChangeMessageHandler(Object sender, ChangeMessageEventArgs e);

        /// <summary>
        /// Raised by ChangeProcessMessage; initEvents subscribes ChangeProcessMessageHandler, which
        /// writes ProcessMessage.
        /// </summary>
        public event ChangeMessageHandler ChangeProcessMessageEvent;

        public delegate void StepIncrementHandler(Object sender, StepIncrementEventArgs e);

        /// <summary>
        /// Raised by AddProcessStep; initEvents subscribes ProcessStepIncrementHandler, which steps
        /// the lower bar.
        /// </summary>
        public event StepIncrementHandler ProcessStepIncrementEvent;

        /// <summary>
        /// Вызов изменения сообщения хода процесса
        /// </summary>
        /// <param name="newMessage"></param>
        public void ChangeProcessMessage(string newMessage)
        {
            // The null check keeps the call harmless when no handler is subscribed.
            if (ChangeProcessMessageEvent != null)
            {                
                ChangeProcessMessageEvent(this, new ChangeMessageEventArgs(newMessage));
            }            
        }

        /// <summary>
        /// Вызов добавления шагов хода процесса
        /// </summary>
        /// <param name="stepCount"></param>
        public void AddProcessStep(int stepCount)
        {
            if (ProcessStepIncrementEvent != null)
            {
                ProcessStepIncrementEvent(this, new StepIncrementEventArgs(stepCount));
            }
        }

        /// <summary>
        /// Обработчик смены сообщения ProgressBar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeProcessMessageHandler(Object sender, ChangeMessageEventArgs e)
        {
            ProcessMessage = e.Message;
        }

        /// <summary>
        /// Обработчик шагов ProgressBar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessStepIncrementHandler(Object sender, StepIncrementEventArgs e)
        {            
            ProcessStepIncrement(e.StepCount);
        }

        private void initEvents()
        {
            ChangeProcessMessageEvent += ChangeProcessMessageHandler;
            ProcessStepIncrementEvent += ProcessStepIncrementHandler;
        }

        /// <summary>
        /// The designer places the labels at Y 61 and Y 0, so delta is their spacing.
        /// SetActionCount(-1) then hides the action row and shrinks the form by delta, because
        /// _actionCount starts at 1.
        /// </summary>
        public ProgressBar()
        {
            InitializeComponent();
            HandleCreated += ProgressBar_EventHandler;
            delta = lblActionProcessMessage.Location.Y - lblActionMessage.Location.Y;
            SetActionCount(-1);
            initEvents();
        }

        /// <summary>
        /// Uses a delta 20 pixels smaller than the default constructor. A positive actionCount
        /// leaves the row as designed, since _actionCount is already 1; zero or less hides the row
        /// and shrinks the form.
        /// </summary>
        public ProgressBar(int actionCount)
        {
            InitializeComponent();
            HandleCreated += ProgressBar_EventHandler;            
            delta = lblActionProcessMessage.Location.Y - lblActionMessage.Location.Y - 20;
            SetActionCount(actionCount);
            initEvents();
        }

        /// <summary>
        /// Adds 22 pixels to the height each time HandleCreated fires.
        /// </summary>
        public void ProgressBar_EventHandler(Object sender, EventArgs e)
        {
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + 22);
        }

        /// <summary>
        /// When shown modally, Load only sets the caption, unless tempDialog is set, in which case
        /// it closes the form. When shown modelessly, Load opens a default-constructed instance at
        /// the same location as a modal dialog and blocks until it closes. That instance has
        /// tempDialog set, so its own Load closes it at once.
        /// </summary>
        private void ProgressBar_Load(object sender, EventArgs e)
        {            
            this.Text = _title;
            if (Modal)
            {
                if (tempDialog)
                {
                    this.Close();
                    return;
                }
            }
            else
            {
                ProgressBar _progressBar = new ProgressBar();
                _progressBar.Location = this.Location;
                _progressBar.tempDialog = true;
                _progressBar.ShowDialog();
            }
        }

        private void ProgressBar_Activated(object sender, EventArgs e)
        {            
            lblActionProcessMessage.Text = lblActionProcessMessage.Text;
        }

        public bool IsActionProgress
        {
            // True only when the upper bar has a positive maximum and the action count is
            // positive.
            get { return this.ActionMaxSize > 0 && _actionCount > 0 ? true : false; }
        }

        public int ActionMaxSize
        {
            get { return progressBarAction.Maximum; }
            set
            {
                progressBarAction.Maximum = value;
                this.Update();
                Application.DoEvents();
            }
        }

        public void ActionStepIncrement()
        {
            progressBarAction.PerformStep();
            this.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// Performs one step per requested increment, so a count of zero or less performs none. It
        /// then repaints only the bar, not the whole form.
        /// </summary>
        public void ActionStepIncrement(int incrementCount)
        {
            while (incrementCount > 0)
            {
                progressBarAction.PerformStep();
                incrementCount--;
            }
            progressBarAction.Update();
            Application.DoEvents();
        }

        public String ActionMessage
        {
            get { return lblActionMessage.Text; }
            set
            {
                lblActionMessage.Text = value;
                this.Update();
                Application.DoEvents();
            }
        }

        private bool _isCancelButton = true;

        /// <summary>
        /// True shows and enables the cancel button; false hides and disables it.
        /// </summary>
        public bool IsCancelButton
        {
            get { return _isCancelButton; }
            set
            {
                _isCancelButton = value;
                if (_isCancelButton)
                {
                    btnCancel.Enabled = true;
                    btnCancel.Visible = true;
                }
                else
                {
                    btnCancel.Enabled = false;
                    btnCancel.Visible = false;
                }
            }
        }

        /// <summary>
        /// A read-only view of _cancel, the same flag that IsCancelProcessing can also set.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sets Cancel first. CancelAction resets it to None if the user declines, so a modal
            // dialog stays open.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelAction();
        }

        public void SetActionCount(int actionCount)
        {
            // Resizes only when the count crosses zero. Going from none to some shows the action
            // row and adds delta; going the other way hides it and subtracts delta. Example: 1 to
            // 3 changes nothing, while 3 to 0 shrinks the form by delta.
            if (_actionCount <= 0 && actionCount > 0)
            {
                lblActionMessage.Enabled = true;
                lblActionMessage.Visible = true;
                progressBarAction.Enabled = true;
                progressBarAction.Visible = true;
                this.Height = this.Height + delta;
            }
            if (_actionCount > 0 && actionCount <= 0)
            {
                lblActionMessage.Enabled = false;
                lblActionMessage.Visible = false;
                progressBarAction.Enabled = false;
                progressBarAction.Visible = false;
                this.Height = this.Height - delta;

            }
            _actionCount = actionCount;            
            Application.DoEvents();
        }

        private bool _isCancelMessage = true;

        public static String AssemblyTitle
        {
            get
            {                
                // Uses the AssemblyTitle attribute when it is present and non-empty; otherwise
                // falls back to the assembly's CodeBase file name without its extension.
                Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {   
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Resets the lower bar to 0 of 100 with step 1; a later ProcessMaxSize replaces that
        /// maximum.
        /// </summary>
        public void InitActionProcess()
        {
            progressBarActionProcess.Value = 0;
            progressBarActionProcess.Step = 1;
            progressBarActionProcess.Maximum = 100;
        }

        /// <summary>
        /// Copied to the form caption only in Load, so changing Title after Load does not change
        /// the caption.
        /// </summary>
        private String _title = AssemblyTitle;

        public String Title
        {
            get { return _title; }
            set
            {
                _title = value;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Prompt text for CancelAction; it is used only while IsCancelMessage is true.
        /// </summary>
        private String _cancelMessage = "Ви хочете відмінити процес?";

        public String CancelMessage
        {
            get { return _cancelMessage; }
            set { _cancelMessage = value; }
        }

        public bool IsCancelMessage
        {
            get { return _isCancelMessage; }
            set { _isCancelMessage = value; }
        }

        public String ProcessMessage
        {
            get { return lblActionProcessMessage.Text; }
            set
            {
                lblActionProcessMessage.Text = value;
                this.Update();
                Application.DoEvents();
            }
        }

        public void SetProcessMessageLazy(String value)
        {
            // Changes the lower label without Update or DoEvents, unlike the ProcessMessage
            // setter.
            lblActionProcessMessage.Text = value;
        }

        public int AdditionalProcessStep
        {
            get { return _additionalProcessStep; }
            set { _additionalProcessStep = value; }
        }

        private int processMaxSize = 0;

        public int ProcessMaxSize
        {
            get { return processMaxSize; }
            set
            {
                processMaxSize = value;
                // Example: with AdditionalProcessStep set to 5, setting ProcessMaxSize to 100
                // gives the bar a maximum of 105, while the getter still returns 100.
                progressBarActionProcess.Maximum = processMaxSize + _additionalProcessStep;
                this.Update();
                Application.DoEvents();
            }
        }

        public int ProcessStep
        {
            get { return progressBarActionProcess.Step; }
        }

        public void ProcessStepIncrement()
        {
            progressBarActionProcess.PerformStep();
            this.Update();
            Application.DoEvents();
        }

        public void ProcessStepIncrement(int incrementCount)
        {
            while (incrementCount > 0)
            {
                progressBarActionProcess.PerformStep();
                incrementCount--;
            }
            progressBarActionProcess.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// Функция отслеживания отмены. Она же реализует запрос на отмену по умолчанию.
        /// </summary>
        public void CancelAction()
        {
            // IsStopProcessing is true only while the prompt is open. Yes sets the cancel flag and
            // hides the form. No puts DialogResult back to None, so a modal dialog is not closed.
            // With the prompt turned off, cancellation happens at once.
            if (IsCancelMessage)
            {
                _isStopProcessing = true;
                DialogResult result = MessageBox.Show(CancelMessage, AssemblyTitle, MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    _cancel = true;
                    _isStopProcessing = false;
                    this.Hide();
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    _isStopProcessing = false;
                }
            }
            else
            {
                _cancel = true;
                _isStopProcessing = false;
                this.Hide();
            }
        }

        private bool _isStopProcessing = false;

        public bool IsStopProcessing
        {
            get { return _isStopProcessing; }
            set { _isStopProcessing = value; }
        }


        /// <summary>
        /// Backing flag shared by Cancel and IsCancelProcessing; once set, nothing in this class
        /// clears it.
        /// </summary>
        public bool _cancel = false;

        /// <summary>
        /// Флаг отмены обработки. 
        /// </summary>
        public bool IsCancelProcessing
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        private int _processStepSize = 1;

        /// <summary>
        /// Задать или получить принятый объем конкретной работы
        /// </summary>
        public int ProcessStepSize
        {
            get { return _processStepSize; }
            set { _processStepSize = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the action label and bar at Y 0 and 40, the process label and bar at Y 61 and
        /// 101, and the cancel button at the bottom right. The button is also the form's
        /// CancelButton, so Escape triggers the same handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBar));
            this.progressBarActionProcess = new System.Windows.Forms.ProgressBar();
            this.lblActionProcessMessage = new System.Windows.Forms.Label();
            this.lblActionMessage = new System.Windows.Forms.Label();
            this.progressBarAction = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBarActionProcess
            // 
            this.progressBarActionProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarActionProcess.Location = new System.Drawing.Point(12, 101);
            this.progressBarActionProcess.Name = "progressBarActionProcess";
            this.progressBarActionProcess.Size = new System.Drawing.Size(511, 22);
            this.progressBarActionProcess.Step = 1;
            this.progressBarActionProcess.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarActionProcess.TabIndex = 1;
            // 
            // lblActionProcessMessage
            // 
            this.lblActionProcessMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActionProcessMessage.Location = new System.Drawing.Point(12, 61);
            this.lblActionProcessMessage.Name = "lblActionProcessMessage";
            this.lblActionProcessMessage.Size = new System.Drawing.Size(511, 39);
            this.lblActionProcessMessage.TabIndex = 2;
            this.lblActionProcessMessage.Text = "ActionProcess";
            this.lblActionProcessMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActionMessage
            // 
            this.lblActionMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActionMessage.Location = new System.Drawing.Point(12, 0);
            this.lblActionMessage.Name = "lblActionMessage";
            this.lblActionMessage.Size = new System.Drawing.Size(511, 39);
            this.lblActionMessage.TabIndex = 4;
            this.lblActionMessage.Text = "Action";
            this.lblActionMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBarAction
            // 
            this.progressBarAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarAction.Location = new System.Drawing.Point(12, 40);
            this.progressBarAction.Name = "progressBarAction";
            this.progressBarAction.Size = new System.Drawing.Size(511, 22);
            this.progressBarAction.Step = 1;
            this.progressBarAction.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarAction.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(450, 135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 22);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Скасувати";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(535, 169);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.progressBarAction);
            this.Controls.Add(this.lblActionMessage);
            this.Controls.Add(this.lblActionProcessMessage);
            this.Controls.Add(this.progressBarActionProcess);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProgressBar";
            this.Activated += new System.EventHandler(this.ProgressBar_Activated);
            this.Load += new System.EventHandler(this.ProgressBar_Load);
            this.ResumeLayout(false);
        }

    }
}
