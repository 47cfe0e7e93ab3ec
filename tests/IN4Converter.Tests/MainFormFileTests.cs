/*
 * Drives the real main window through MainFormDriver on its own STA thread and checks what the
 * user would see. Each test takes sample files from the Data folder beside the test assembly, or
 * an edited copy of one in a fresh temp folder, and opens them through the File > Open handler. It
 * then calls form handlers by name and reads the form's private controls by field name to check
 * trees, grids, text, status bar and dialog texts. Dialogs go through driver.Answer, which tests
 * set to capture message-box text or to fill in a form before it closes; any dialog it declines is
 * closed with Reply.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

namespace IN4Converter.Tests
{
    /// <summary>
    /// The main window's file jobs, run from the window: open, check IN4 and XML, the error grids'
    /// jumps, IN4 text editing, hot keys, Options and About.
    /// </summary>
    public class MainFormFileTests
    {
        /// <summary>
        /// Code page 1251: the IN4 samples are read and written in this single-byte encoding, so
        /// edited copies keep the same bytes outside the replaced text.
        /// </summary>
        private static readonly Encoding Cp1251 = Encoding.GetEncoding(1251);

        private static string Data(string part, string name)
        {
            // Samples are copied next to the test assembly under Data/<part>/<name>, so the path
            // depends on the assembly location, not on the working directory.
            return Path.Combine(Path.GetDirectoryName(typeof(MainFormFileTests).Assembly.Location), "Data", part, name);
        }

        /// <summary>Writes a changed copy of a sample to a fresh temp folder and returns its path.</summary>
        private static string TempCopy(string part, string name, Encoding encoding, params string[] oldNew)
        {
            string text = File.ReadAllText(Data(part, name), encoding);
            // oldNew holds (old, new) pairs, so it must have an even length; each pair replaces
            // only the first occurrence of old.
            for (int i = 0; i < oldNew.Length; i += 2)
            {
                int at = text.IndexOf(oldNew[i]);
                // A missing old text fails the test right here, naming the text, instead of later
                // as a puzzling assertion.
                Assert.True(at >= 0, oldNew[i]);
                text = text.Remove(at, oldNew[i].Length).Insert(at, oldNew[i + 1]);
            }
            // A unique folder per copy keeps parallel runs apart and lets the copy keep the
            // sample's file name, which the file tree shows without its extension.
            string folder = Path.Combine(Path.GetTempPath(), "in4conv_file_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text, encoding);
            return path;
        }

        /// <summary>
        /// The sample holds this text without the "x", so In4WithErrors turns
        /// "X=5557050.00,Y=4312000.00" into "X=x5557050.00,Y=4312000.00".
        /// </summary>
        private const string BadX = "X=x5557050.00,Y=4312000.00";

        /// <summary>sample.in4 with a letter in a point's X: "Очікується число." at that place.</summary>
        private static string In4WithErrors()
        {
            return TempCopy("In4", "sample.in4", Cp1251, BadX.Replace("x", ""), BadX);
        }

        private static IList Rows(MainFormDriver driver, string grid)
        {
            // The grids are bound to plain lists of error objects, so casting DataSource to IList
            // gives the rows in grid order, and IndexOf gives a row index for DoubleClickRow.
            return (IList)driver.Get<GridControl>(grid).DataSource;
        }

        [Fact]
        public void Open_SeveralFilesAtOnce_EachBecomesAFileNode_TheLastIsShown_ABrokenOneIsReported()
        {
            // Dropping the closing root tag makes the XML fail to load, so this file should get no
            // node and should raise an error dialog.
            string broken = TempCopy("Xml", "valid_exchange.xml", Encoding.UTF8, "</UkrainianCadastralExchangeFile>", "");
            MainFormDriver.Run(driver =>
            {
                // With several paths, OpenFiles quotes each one and joins them with spaces in the
                // dialog's name box.
                driver.OpenFiles(Data("In4", "sample.in4"), broken, Data("Xml", "valid_exchange.xml"));

                TreeNode[] files = driver.Get<TreeView>("treeViewFiles").Nodes.Cast<TreeNode>().ToArray();
                // Only the two files that loaded have nodes, in the order they were opened.
                Assert.Equal(new[] { "sample", "valid_exchange" }, files.Select(n => n.Text));
                Assert.Equal(new[] { "IN4" }, files[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "XML" }, files[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Contains(driver.Dialogs, d => d.Contains("Помилка завантаження файлу"));

                // The last file (XML only) is the one shown: its tree, and no IN4 text.
                Assert.Same(files[1], driver.Get<TreeView>("treeViewFiles").SelectedNode);
                TreeView xmlTree = driver.Get<TreeView>("treeViewXml");
                // Only the last top-level node of the XML tree is checked, so any nodes shown
                // before the root element do not matter.
                Assert.StartsWith("UkrainianCadastralExchangeFile", xmlTree.Nodes.Cast<TreeNode>().Last().Text);
                Assert.Equal("", driver.Get<RichTextBox>("richTextBoxIn4").Text);

                // Choosing the IN4 file shows its text again.
                driver.Get<TreeView>("treeViewFiles").SelectedNode = files[0].Nodes[0];
                // DoEvents lets the tree's selection handler run before the text box is read.
                Application.DoEvents();
                Assert.Contains("SC=\"1230045\"", driver.Get<RichTextBox>("richTextBoxIn4").Text);
            });
        }

        [Fact]
        public void CheckIn4_AfterAnEdit_ListsTheTextsErrorsInTheGridAndCountsThem()
        {
            string path = In4WithErrors();
            MainFormDriver.Run(driver =>
            {
                string message = null;
                // Returning false leaves the box to the driver, which closes it with Reply after
                // the text has been captured.
                driver.Answer = d => { if (d.Text == "Інформація") message = MainFormDriver.MessageText(d); return false; };
                driver.OpenFiles(path);
                Assert.Contains(Rows(driver, "gridControlIn4Errors").Cast<IN4Processing.In4Error>(), e => e.Description == "Очікується число.");

                // The user mends the X in the text, and a PL (when there) gets a letter instead.
                RichTextBox text = driver.Get<RichTextBox>("richTextBoxIn4");
                text.Select(text.Text.IndexOf(BadX), BadX.Length);
                text.SelectedText = BadX.Replace("x", "");
                // Replacing "Y=" with "Y=y" puts a letter in front of another Y value, so the
                // check should find a new error there.
                text.Select(text.Text.IndexOf("Y=4312040.00"), 2);
                text.SelectedText = "Y=y";
                // Setting Modified marks the text as edited, so the check works on the edited text
                // and the file node gets its "*" mark.
                text.Modified = true;
                int line = text.Text.Substring(0, text.Text.IndexOf("Y=y")).Count(c => c == '\n') + 1;
                // The check handler works on the page of the selected tab; index 0 picks the IN4
                // text.
                driver.Get<TabControl>("tabControl").SelectedIndex = 0;
                driver.Click("checkToolStripButton_Click");

                IN4Processing.In4Error[] errors = Rows(driver, "gridControlIn4Errors").Cast<IN4Processing.In4Error>().ToArray();
                Assert.Equal("Перевірка закінчена. Помилок - " + errors.Length, message);
                // The mended X must no longer be reported, so exactly one "number expected" error
                // remains, the one on the edited Y line.
                IN4Processing.In4Error number = Assert.Single(errors, e => e.Description == "Очікується число.");
                Assert.Equal(line, number.LineNumber);
                Assert.Equal("IN4*", driver.Get<TreeView>("treeViewFiles").Nodes[0].Nodes[0].Text);
            });
        }

        [Fact]
        public void In4ErrorsGrid_DoubleClick_SelectsTheErrorsSpanInTheText_AndTheStatusBarShowsItsPlace()
        {
            string path = In4WithErrors();
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(path);
                IN4Processing.In4Error number = Rows(driver, "gridControlIn4Errors").Cast<IN4Processing.In4Error>()
                    .Single(e => e.Description == "Очікується число.");

                driver.DoubleClickRow("gridControlIn4Errors", Rows(driver, "gridControlIn4Errors").IndexOf(number));

                RichTextBox text = driver.Get<RichTextBox>("richTextBoxIn4");
                // Adding 2 skips "X=", so at points at the letter: if BadX starts at 100, at is
                // 102.
                int at = text.Text.IndexOf(BadX) + 2;
                // If at is 102 and the last '\n' before it is at 90, lineStart is 91 and the
                // status bar should show position 102 - 91 + 1 = 12.
                int lineStart = text.Text.LastIndexOf('\n', at) + 1;
                Assert.Equal(at, text.SelectionStart);
                Assert.Equal("x", text.SelectedText);
                Assert.Equal(number.LineNumber, text.Text.Substring(0, at).Count(c => c == '\n') + 1);
                Assert.Equal("Рядок : " + number.LineNumber, driver.Get<ToolStripStatusLabel>("in4CusorLineInfo").Text);
                Assert.Equal("Позиція : " + (at - lineStart + 1), driver.Get<ToolStripStatusLabel>("in4CusorPositionInfo").Text);
            });
        }

        [Fact]
        public void CheckXml_MarksTheBadElementsInTheTree_ListsThemInTheGrid_AndADoubleClickSelectsTheNode()
        {
            string path = TempCopy("Xml", "valid_exchange.xml", Encoding.UTF8,
                "<FormatVersion>1.2</FormatVersion>", "<FormatVersion>1.2</FormatVersion><Bogus>1</Bogus>");
            MainFormDriver.Run(driver =>
            {
                string message = null;
                driver.Answer = d => { if (d.Text == "Інформація") message = MainFormDriver.MessageText(d); return false; };
                driver.OpenFiles(path);
                // Index 1 selects the XML page, so the same check handler checks the XML this
                // time.
                driver.Get<TabControl>("tabControl").SelectedIndex = 1;
                driver.Click("checkToolStripButton_Click");

                XmlProcessing.XmlError[] errors = Rows(driver, "gridControlXmlErrors").Cast<XmlProcessing.XmlError>().ToArray();
                Assert.NotEmpty(errors);
                Assert.Equal("Перевірка закінчена. Помилок - " + errors.Length, message);
                // Each XML error carries the element it concerns as Sender; the extra Bogus
                // element added to the copy must be among them.
                XmlProcessing.XmlError bogus = errors.First(e => e.Sender is System.Xml.Linq.XElement && ((System.Xml.Linq.XElement)e.Sender).Name == "Bogus");
                // The form annotates each XElement with its TreeNode, which links a grid row to a
                // tree node.
                TreeNode bogusNode = ((System.Xml.Linq.XElement)bogus.Sender).Annotation<TreeNode>();
                Assert.Equal("Critical.bmp", bogusNode.ImageKey);

                driver.DoubleClickRow("gridControlXmlErrors", Rows(driver, "gridControlXmlErrors").IndexOf(bogus));

                Assert.Same(bogusNode, driver.Get<TreeView>("treeViewXml").SelectedNode);
            });
        }

        [Fact]
        public void In4Text_ContextMenu_CutCopyPasteDeleteUndoRedoAndFind()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(Data("In4", "sample.in4"));
                RichTextBox text = driver.Get<RichTextBox>("richTextBoxIn4");
                string original = text.Text;
                // cr is the start of the 7-character text CR="79", which begins the third line.
                int cr = original.IndexOf("CR=\"79\"");

                text.Select(cr, 7);
                Assert.Equal("Рядок : 3", driver.Get<ToolStripStatusLabel>("in4CusorLineInfo").Text);
                Assert.Equal("Позиція : 1", driver.Get<ToolStripStatusLabel>("in4CusorPositionInfo").Text);
                driver.Click("tsMenuItemCopy_Click");
                Assert.Equal("CR=\"79\"", Clipboard.GetText());

                text.Select(0, 0);
                driver.Click("tsMenuItemPaste_Click");
                // Pasting at offset 0 puts the copied text in front of the whole original text.
                Assert.Equal("CR=\"79\"" + original, text.Text);

                text.Select(0, 7);
                driver.Click("tsMenuItemCut_Click");
                // Cutting the pasted 7 characters gives back the original text exactly, so cr is
                // valid again for the Delete step.
                Assert.Equal(original, text.Text);
                Assert.Equal("CR=\"79\"", Clipboard.GetText());

                text.Select(text.Text.IndexOf("BL,"), 2);
                driver.Click("tsMenuItemFind_Click");
                FindTextOptions find = FindTextOptions.CurrentFindText;
                Assert.True(find != null && find.Visible);
                // The Find dialog is filled with the current selection, here the two letters BL.
                Assert.Equal("BL", find.TextForFind);
                find.Close();

                // Delete removes the selection and keeps what was cut or copied before.
                Clipboard.SetText("kept");
                text.Select(cr, 7);
                driver.Click("tsMenuItemDelete_Click");
                string deleted = original.Remove(cr, 7);
                Assert.Equal(deleted, text.Text);
                Assert.Equal("kept", Clipboard.GetText());

                // Mono's RichTextBox undoes and redoes only in part (its own fault), so only the
                // steps are checked here, not the restored text.
                driver.Click("tsMenuItemUndo_Click");
                string undone = text.Text;
                Assert.NotEqual(deleted, undone);
                // Undo must at least bring back the text up to three characters past cr.
                Assert.StartsWith(original.Substring(0, cr + 3), undone);
                driver.Click("tsMenuItemRedo_Click");
                Assert.NotEqual(undone, text.Text);
            });
        }

        [Fact]
        public void HotKeys_CtrlAltQ_ShowsTheWindowsShortcuts()
        {
            MainFormDriver.Run(driver =>
            {
                string keys = null;
                driver.Answer = d =>
                {
                    ListView list = d.Controls.OfType<ListView>().FirstOrDefault();
                    // The first two columns of each row are the key and its action, as in "Ctrl+O
                    // Відкрити...".
                    if (d.Text == "Гарячі клавіші" && list != null)
                        keys = string.Join("\n", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text));
                    return false;
                };
                // OnKeyDown is called through reflection on the form itself, so the key goes
                // straight to the form's own handler.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(driver.Form, new object[] { new KeyEventArgs(Keys.Control | Keys.Alt | Keys.Q) });
                Application.DoEvents();

                Assert.NotNull(keys);
                Assert.Contains("Ctrl+O Відкрити...", keys);
                Assert.Contains("Ctrl+F", keys);
            });
        }

        [Fact]
        public void About_ShowsTheProgramsTitleAndVersion()
        {
            MainFormDriver.Run(driver =>
            {
                driver.Click("aboutToolStripMenuItem_Click");

                // Opening About should show exactly one dialog, so Single also fails if some other
                // box appears.
                string about = Assert.Single(driver.Dialogs);
                Assert.Contains("Про програму " + AboutBox.AssemblyTitle, about);
                Assert.Contains("Версія " + AboutBox.AssemblyVersion, about);
                // The text mentions USAID exactly when the option is set.
                Assert.Equal(OptionsForm.IsAboutBoxWithRENMEVIO, about.Contains("USAID"));
            });
        }

        [Fact]
        public void Options_ASettingChangedAndConfirmed_SurvivesRestarts()
        {
            // The settings live in the test host's exe config; its bytes are saved so the finally
            // block can restore the file.
            string configPath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            byte[] saved = File.ReadAllBytes(configPath);
            // TypeInitializer is OptionsForm's static constructor; calling it again reruns the
            // settings load as a new program start would.
            ConstructorInfo restart = typeof(OptionsForm).TypeInitializer;
            try
            {
                bool before = OptionsForm.IsSaveListXmlErrors;
                MainFormDriver.Run(driver =>
                {
                    driver.Answer = d =>
                    {
                        // Any other dialog is declined and closed with Reply.
                        if (!(d is OptionsForm))
                            return false;
                        CheckBox box = (CheckBox)d.Controls.Find("checkBoxSaveXmlErrors", true).Single();
                        box.Checked = !box.Checked;
                        ((Button)d.Controls.Find("btnOK", true).Single()).PerformClick();
                        // Returning true stops the driver from setting DialogResult, since the OK
                        // click has already closed the form.
                        return true;
                    };
                    driver.Click("optionsToolStripMenuItem_Click");
                });
                Assert.Equal(!before, OptionsForm.IsSaveListXmlErrors);

                // Each start of the program reads the settings (and saves the file) in OptionsForm's
                // static constructor.
                restart.Invoke(null, null);
                // A second start reads the file the first one saved, so the value must survive a
                // full save-and-load round.
                restart.Invoke(null, null);
                Assert.Equal(!before, OptionsForm.IsSaveListXmlErrors);
                // The value is written as bool.ToString, "True" or "False".
                Assert.Contains("key=\"SaveListXmlErrors\" value=\"" + !before + "\"", File.ReadAllText(configPath));
            }
            finally
            {
                File.WriteAllBytes(configPath, saved);
                // Rerunning the static constructor after the restore brings the static settings
                // back in line with the original file for later tests.
                restart.Invoke(null, null);
            }
        }
    }
}
