/*
 * Builds the About dialog in code: a one-column table fills the window and gets one label per text
 * line, with an OK button docked below it. The static properties read the executing assembly, and
 * the product falls back to the title. Subclasses add lines through the protected AddLine after
 * this constructor has run.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IN4Converter
{
    /// <summary>
    /// Форма "Про програму": назва, продукт і версія програми.
    /// </summary>
    public class AboutBox : Form
    {
        /// <summary>
        /// Created in the constructor, so AddLine called from a subclass constructor finds it
        /// ready, because the base constructor runs first.
        /// </summary>
        protected TableLayoutPanel tableLayoutPanel;
        private Button okButton;

        public AboutBox()
        {
            this.Text = "Про програму " + AssemblyTitle;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 170);

            tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Padding = new Padding(10);
            tableLayoutPanel.ColumnCount = 1;
            this.Controls.Add(tableLayoutPanel);

            // AddLine returns the label, which lets only the title line be made bold.
            AddLine(AssemblyTitle).Font = new Font(this.Font, FontStyle.Bold);
            AddLine(AssemblyProduct);
            AddLine(String.Format("Версія {0}", AssemblyVersion));

            // The button is added after the Fill panel, so it docks to the bottom first and the
            // panel fills what is left. Added in the other order, the panel would cover it.
            okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Bottom;
            this.Controls.Add(okButton);
            this.AcceptButton = okButton;
            // Enter and Esc both close the dialog with DialogResult.OK.
            this.CancelButton = okButton;
        }

        /// <summary>
        /// Додає рядок тексту у вікно.
        /// </summary>
        protected Label AddLine(string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            // A height of 0 leaves the height unlimited, so long text wraps at 390 px. The client
            // width of 420 minus the 10 px padding on each side leaves 400.
            label.MaximumSize = new Size(390, 0);
            label.Margin = new Padding(3, 6, 3, 6);
            label.Text = text;
            tableLayoutPanel.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Назва програми (AssemblyTitle, інакше ім'я файлу).
        /// </summary>
        public static String AssemblyTitle
        {
            get { return ProgressBar.AssemblyTitle; }
        }

        /// <summary>
        /// Версія програми.
        /// </summary>
        public static String AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Назва продукту (AssemblyProduct, інакше назва програми).
        /// </summary>
        public static String AssemblyProduct
        {
            get
            {
                Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // A missing attribute or an empty Product string falls through to the title.
                if (attributes.Length > 0 && ((AssemblyProductAttribute)attributes[0]).Product != "")
                {
                    return ((AssemblyProductAttribute)attributes[0]).Product;
                }
                return AssemblyTitle;
            }
        }
    }
}
