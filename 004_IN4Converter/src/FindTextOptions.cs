/*
 * A find dialog tied to one RichTextBox. The constructor records the instance in a static slot.
 * The Find button searches from the current selection forward or backward with the chosen options
 * and selects the hit. Closing the dialog clears the slot only if the slot still points to this
 * instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IN4Converter
{
    /// <summary>
    /// Вікно пошуку тексту в тексті IN4. Поки вікно відкрите, воно доступне як CurrentFindText.
    /// </summary>
    public class FindTextOptions : Form
    {
        /// <summary>
        /// Only the most recently constructed instance is kept, so a second constructor call
        /// replaces the first.
        /// </summary>
        private static FindTextOptions _currentFindText = null;

        private RichTextBox _textBox;
        private TextBox textBoxFind;
        private CheckBox checkBoxMatchCase;
        private CheckBox checkBoxWholeWord;
        private CheckBox checkBoxUp;
        private Button buttonFind;
        private Button buttonClose;

        /// <summary>
        /// Відкрите вікно пошуку або null.
        /// </summary>
        public static FindTextOptions CurrentFindText
        {
            get { return _currentFindText; }
        }

        /// <summary>
        /// Текст для пошуку.
        /// </summary>
        public string TextForFind
        {
            get { return textBoxFind.Text; }
            set { textBoxFind.Text = value; }
        }

        public FindTextOptions(RichTextBox textBox)
        {
            _textBox = textBox;
            // Set before the window is shown, so the property is non-null from construction until
            // close.
            _currentFindText = this;

            this.Text = "Пошук";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 110);

            Label labelFind = new Label();
            labelFind.Text = "Знайти:";
            labelFind.AutoSize = true;
            labelFind.Location = new Point(8, 12);

            textBoxFind = new TextBox();
            textBoxFind.Location = new Point(70, 9);
            textBoxFind.Width = 220;

            checkBoxMatchCase = new CheckBox();
            checkBoxMatchCase.Text = "Враховувати регістр";
            checkBoxMatchCase.AutoSize = true;
            checkBoxMatchCase.Location = new Point(8, 40);

            checkBoxWholeWord = new CheckBox();
            checkBoxWholeWord.Text = "Слово цілком";
            checkBoxWholeWord.AutoSize = true;
            checkBoxWholeWord.Location = new Point(8, 62);

            checkBoxUp = new CheckBox();
            checkBoxUp.Text = "Шукати вгору";
            checkBoxUp.AutoSize = true;
            checkBoxUp.Location = new Point(8, 84);

            buttonFind = new Button();
            buttonFind.Text = "Знайти далі";
            buttonFind.Location = new Point(300, 8);
            buttonFind.Width = 90;
            buttonFind.Click += new EventHandler(buttonFind_Click);

            buttonClose = new Button();
            buttonClose.Text = "Закрити";
            buttonClose.Location = new Point(300, 38);
            buttonClose.Width = 90;
            buttonClose.Click += new EventHandler(buttonClose_Click);

            this.Controls.AddRange(new Control[] { labelFind, textBoxFind, checkBoxMatchCase, checkBoxWholeWord,
                                                   checkBoxUp, buttonFind, buttonClose });
            this.AcceptButton = buttonFind;
            this.CancelButton = buttonClose;
        }

        /// <summary>
        /// Шукає текст від виділення в тексті (вниз або вгору) і виділяє знайдене.
        /// </summary>
        private void buttonFind_Click(object sender, EventArgs e)
        {
            // Empty search text returns silently, with no "not found" message.
            if (textBoxFind.Text.Length == 0)
                return;
            RichTextBoxFinds options = RichTextBoxFinds.None;
            if (checkBoxMatchCase.Checked)
                options |= RichTextBoxFinds.MatchCase;
            if (checkBoxWholeWord.Checked)
                options |= RichTextBoxFinds.WholeWord;
            int index;
            if (checkBoxUp.Checked)
            {
                // The reverse range ends at SelectionStart, so the current hit is skipped and each
                // click moves one hit further up. At position 0 there is nothing above, so the
                // result is -1.
                index = _textBox.SelectionStart > 0 ?
                    _textBox.Find(textBoxFind.Text, 0, _textBox.SelectionStart, options | RichTextBoxFinds.Reverse) : -1;
            }
            else
            {
                // The search starts after the selection so that repeated clicks advance. For
                // example, a selection at 10 with length 4 makes the search begin at 14. An end of
                // -1 searches to the end of the text.
                int start = _textBox.SelectionStart + _textBox.SelectionLength;
                // When the start is at the end of the text, Find is not called and the result is
                // -1.
                index = start < _textBox.TextLength ? _textBox.Find(textBoxFind.Text, start, -1, options) : -1;
            }
            // The search does not wrap around; reaching either end shows this message.
            if (index < 0)
            {
                MessageBox.Show(this, "Текст \"" + textBoxFind.Text + "\" не знайдено", this.Text,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The selection length is the length of the search text, which also holds for a
            // case-insensitive hit.
            _textBox.Select(index, textBoxFind.Text.Length);
            _textBox.ScrollToCaret();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The equality check prevents an older instance that closes late from clearing a newer
            // one.
            if (_currentFindText == this)
                _currentFindText = null;
            base.OnFormClosed(e);
        }
    }
}
