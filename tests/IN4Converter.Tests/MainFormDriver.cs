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
            // Mono's file dialog reads and rewrites this history file; test runs in parallel can leave
            // it malformed, and then the dialog throws on every Open.
            System.IO.File.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used"));
            Func<Form, bool> previous = Answer;
            bool answered = false;
            Answer = dialog =>
            {
                if (dialog.Text != "Open" || answered)
                    return previous != null && previous(dialog);
                answered = true;
                List<Control> all = new List<Control>();
                for (int i = -1; i < all.Count; i++)
                    all.AddRange((i < 0 ? dialog : all[i]).Controls.Cast<Control>());
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text =
                    paths.Length == 1 ? paths[0] : string.Join(" ", paths.Select(p => "\"" + p + "\""));
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                return true;
            };
            try { Click("openToolStripMenuItem_Click"); }
            finally { Answer = previous; }
        }
    }
}
