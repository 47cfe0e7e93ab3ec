using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace IN4Converter.Tests
{
    /// <summary>
    /// Runs the real MainForm on its own STA thread, as Program.Main does, and answers the dialogs
    /// it opens: each one is recorded in Dialogs, handed to Answer if set, and otherwise closed with
    /// Reply.
    /// </summary>
    internal sealed class MainFormDriver
    {
        public MainForm Form { get; private set; }
        public List<string> Dialogs { get; } = new List<string>();
        public Func<Form, bool> Answer { get; set; }
        public DialogResult Reply { get; set; } = DialogResult.OK;

        public static void Run(Action<MainFormDriver> body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var driver = new MainFormDriver();
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => driver.HandleDialogs();
                try
                {
                    driver.Form = new MainForm();
                    timer.Start();
                    driver.Form.Show();
                    Application.DoEvents();
                    body(driver);
                    driver.Form.Close();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    timer.Stop();
                    driver.Form?.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("the main window did not finish");
            if (error != null)
                throw new Exception("MainForm run failed: " + error.Message, error);
        }

        /// <summary>Calls a handler of the form, e.g. "checkToolStripButton_Click".</summary>
        public void Click(string handler, object sender = null)
        {
            MethodInfo method = typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { sender ?? Form, EventArgs.Empty };
            method.Invoke(Form, args);
            Application.DoEvents();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        /// <summary>Every text shown by a control and its children, for assertions on dialogs.</summary>
        public static string AllText(Control control)
        {
            return control.Text + " " + string.Join(" ", control.Controls.Cast<Control>().Select(AllText));
        }

        private void HandleDialogs()
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
            {
                if (dialog == Form || !dialog.Visible || !dialog.Modal)
                    continue;
                Dialogs.Add(AllText(dialog));
                if (Answer == null || !Answer(dialog))
                    dialog.DialogResult = Reply;
            }
        }

        /// <summary>Opens files through File > Open, typing their full paths into Mono's file dialog.</summary>
        public void OpenFiles(params string[] paths)
        {
            ClickAnsweringFileDialog("openToolStripMenuItem_Click", "Open",
                paths.Length == 1 ? paths[0] : string.Join(" ", paths.Select(p => "\"" + p + "\"")));
        }

        /// <summary>Runs a handler that opens a Save dialog, typing the full path into Mono's dialog.</summary>
        public void SaveAs(string handler, string path)
        {
            ClickAnsweringFileDialog(handler, "Save", path);
        }

        /// <summary>Runs the handler and answers the first file dialog it opens (titled after its button).</summary>
        private void ClickAnsweringFileDialog(string handler, string button, string fileNameText)
        {
            // Mono's file dialog reads and rewrites this history file; test runs in parallel can leave
            // it malformed, and then the dialog throws on every Open.
            System.IO.File.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used"));
            Func<Form, bool> previous = Answer;
            bool answered = false;
            Answer = dialog =>
            {
                if (!dialog.Text.StartsWith(button) || answered)
                    return previous != null && previous(dialog);
                answered = true;
                List<Control> all = new List<Control>();
                for (int i = -1; i < all.Count; i++)
                    all.AddRange((i < 0 ? dialog : all[i]).Controls.Cast<Control>());
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileNameText;
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                return true;
            };
            try { Click(handler); }
            finally { Answer = previous; }
        }

        /// <summary>The text of a message box: Mono's MessageBox draws it, so it is no control's Text.</summary>
        public static string MessageText(Form dialog)
        {
            FieldInfo field = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (string)field.GetValue(dialog) : AllText(dialog);
        }

        /// <summary>Focuses a row of an error grid and double-clicks the grid, as the user does.</summary>
        public void DoubleClickRow(string grid, int index)
        {
            DataGridView inner = Get<DevExpress.XtraGrid.GridControl>(grid).Controls.OfType<DataGridView>().Single();
            inner.CurrentCell = inner.Rows[index].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(inner, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }
    }
}
