/*
 * Shows a resizable message window: a bold title at the top, the text in a read-only scrolling box
 * filling the middle, and a row of buttons at the bottom. With ask the row holds Yes, No and
 * Cancel, otherwise a single OK. Each button carries a DialogResult, so when the form is shown
 * with ShowDialog a click closes it and returns that result. Enter and Escape act through
 * AcceptButton and CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IN4Converter
{
    /// <summary>
    /// Вікно повідомлення з довгим текстом (звіт помилок, перелік файлів).
    /// Якщо ask - питання з кнопками Так/Ні/Скасувати, інакше - повідомлення з кнопкою OK.
    /// </summary>
    public class MessageForm : Form
    {
        private Label labelTitle;
        private TextBox textBoxMessage;
        private FlowLayoutPanel panelButtons;

        public MessageForm(string title, string text, bool ask)
        {
            this.Text = title;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(560, 360);
            this.MinimumSize = new Size(300, 200);
            this.MinimizeBox = false;
            this.MaximizeBox = true;
            this.ShowInTaskbar = false;

            labelTitle = new Label();
            labelTitle.Dock = DockStyle.Top;
            labelTitle.AutoSize = false;
            labelTitle.Height = 30;
            labelTitle.Padding = new Padding(6, 0, 6, 0);
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            labelTitle.Font = new Font(this.Font, FontStyle.Bold);
            labelTitle.Text = title;

            textBoxMessage = new TextBox();
            textBoxMessage.Dock = DockStyle.Fill;
            textBoxMessage.Multiline = true;
            textBoxMessage.ReadOnly = true;
            textBoxMessage.BackColor = SystemColors.Window;
            textBoxMessage.ScrollBars = ScrollBars.Both;
            textBoxMessage.WordWrap = false;
            // CRLF is turned into LF first and every LF then into Environment.NewLine, so text
            // with bare "\n" still breaks lines in the box and "\r\n" does not become "\r\r\n".
            // Null text shows as empty.
            textBoxMessage.Text = (text ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            // Leaves the caret at the start with nothing selected.
            textBoxMessage.Select(0, 0);

            panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Height = 38;
            panelButtons.Padding = new Padding(4);

            if (ask)
            {
                // The panel flows right to left, so the first button added sits at the right edge:
                // the row reads Так, Ні, Скасувати.
                Button buttonCancel = AddButton("Скасувати", DialogResult.Cancel);
                AddButton("Ні", DialogResult.No);
                Button buttonYes = AddButton("Так", DialogResult.Yes);
                this.AcceptButton = buttonYes;
                this.CancelButton = buttonCancel;
            }
            else
            {
                Button buttonOk = AddButton("OK", DialogResult.OK);
                this.AcceptButton = buttonOk;
                // With a single button, Escape also returns OK.
                this.CancelButton = buttonOk;
            }

            // Docking handles the last added control first, so the bottom panel and the title are
            // placed first and the Fill text box, added first, takes only the space left between
            // them.
            this.Controls.Add(textBoxMessage);
            this.Controls.Add(labelTitle);
            this.Controls.Add(panelButtons);
        }

        /// <summary>
        /// Adds a 90-pixel button to panelButtons, so the panel must exist before this is called.
        /// The button is returned so the caller can make it the accept or cancel button.
        /// </summary>
        private Button AddButton(string text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.Width = 90;
            panelButtons.Controls.Add(button);
            return button;
        }
    }
}
