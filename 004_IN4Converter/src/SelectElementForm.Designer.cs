namespace IN4Converter
{
    partial class SelectElementForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectElementForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbElementAnnotation = new System.Windows.Forms.GroupBox();
            this.lblElementAnnotation = new System.Windows.Forms.Label();
            this.lblElementPath = new System.Windows.Forms.Label();
            this.cbSelectElement = new System.Windows.Forms.ComboBox();
            this.gbElementAnnotation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(230, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 22);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(317, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 22);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Скасувати";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbElementAnnotation
            // 
            this.gbElementAnnotation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbElementAnnotation.Controls.Add(this.lblElementAnnotation);
            this.gbElementAnnotation.Location = new System.Drawing.Point(12, 55);
            this.gbElementAnnotation.Name = "gbElementAnnotation";
            this.gbElementAnnotation.Size = new System.Drawing.Size(386, 95);
            this.gbElementAnnotation.TabIndex = 9;
            this.gbElementAnnotation.TabStop = false;
            this.gbElementAnnotation.Text = "Анотація";
            // 
            // lblElementAnnotation
            // 
            this.lblElementAnnotation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblElementAnnotation.Location = new System.Drawing.Point(3, 16);
            this.lblElementAnnotation.Name = "lblElementAnnotation";
            this.lblElementAnnotation.Size = new System.Drawing.Size(380, 72);
            this.lblElementAnnotation.TabIndex = 5;
            // 
            // lblElementPath
            // 
            this.lblElementPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblElementPath.Location = new System.Drawing.Point(12, 9);
            this.lblElementPath.Name = "lblElementPath";
            this.lblElementPath.Size = new System.Drawing.Size(386, 16);
            this.lblElementPath.TabIndex = 8;
            this.lblElementPath.Text = "Path";
            this.lblElementPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSelectElement
            // 
            this.cbSelectElement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelectElement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectElement.FormattingEnabled = true;
            this.cbSelectElement.Location = new System.Drawing.Point(12, 28);
            this.cbSelectElement.Name = "cbSelectElement";
            this.cbSelectElement.Size = new System.Drawing.Size(386, 21);
            this.cbSelectElement.TabIndex = 10;
            this.cbSelectElement.SelectedIndexChanged += new System.EventHandler(this.cbSelectElement_SelectedIndexChanged);
            // 
            // SelectElementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(410, 190);
            this.Controls.Add(this.cbSelectElement);
            this.Controls.Add(this.gbElementAnnotation);
            this.Controls.Add(this.lblElementPath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectElementForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Вибір елемента";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectElementForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectElementForm_Load);
            this.gbElementAnnotation.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbElementAnnotation;
        private System.Windows.Forms.Label lblElementAnnotation;
        private System.Windows.Forms.Label lblElementPath;
        private System.Windows.Forms.ComboBox cbSelectElement;
    }
}
