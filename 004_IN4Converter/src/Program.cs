/*
 * Runs the main window inside a try block. If an exception escapes the message loop, it shows the
 * whole exception chain in a message box.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace IN4Converter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            StringBuilder report = null;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            catch (Exception e)
            {
                report = new StringBuilder();
                processException(report, e);
            }
            // The box is shown after the catch has finished, and only when Run threw.
            if (report != null)
            {
                MessageBox.Show(report.ToString(), "Помилка");
            }
        }

        /// <summary>
        /// Walks InnerException from the outermost exception inward and writes one line per level.
        /// The first line is labelled as the error, every deeper one as an inner error. It appends
        /// to the caller's builder.
        /// </summary>
        public static void processException(StringBuilder report, Exception e)
        {
            for (Exception current = e; current != null; current = current.InnerException)
            {
                if (current == e)
                {
                    report.AppendLine(String.Format("Помилка: {0}", current.Message));
                }
                else
                {
                    report.AppendLine(String.Format("Внутрішня помилка: {0}", current.Message));
                }
            }
        }
    }
}
