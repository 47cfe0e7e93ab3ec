/*
 * GUI tests that run the real MainForm through MainFormDriver and assert on the file tree
 * captions, the Context of the current file, the form's controls and files on disk. The driver
 * opens files, calls handlers by name, answers save dialogs with a path, and answers prompts
 * through Reply or an Answer callback. Options are private static OptionsForm fields, set by
 * reflection for one body and restored afterwards. In the captions, a "*" marks a document that
 * has not been saved yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace IN4Converter.Tests
{
    /// <summary>
    /// The main window's convert, save, new and close jobs: Convert (IN4 to XML, XML to IN4),
    /// Convert all (single- and multi-threaded), Save / Save as / Save all, New XML, Close / Close
    /// all / Exit with the save prompt. Each test drives the real MainForm through its own handlers
    /// on copies of the sample files in a fresh temp folder.
    /// </summary>
    public class MainFormConvertSaveTests
    {
        /// <summary>Copies the samples into a new temp folder: *.in4 from sample.in4, *.xml from valid_exchange.xml.</summary>
        static string[] CopySamples(params string[] names)
        {
            // A GUID-named folder, so parallel or repeated runs never share files.
            string dir = Path.Combine(Path.GetTempPath(), "in4conv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            return names.Select(name =>
            {
                string target = Path.Combine(dir, name);
                // The extension picks the source: names ending in ".in4" copy sample.in4, and any
                // other name copies valid_exchange.xml. A name given twice makes File.Copy throw,
                // because the target already exists.
                File.Copy(name.EndsWith(".in4") ? Path.Combine(data, "In4", "sample.in4") : Path.Combine(data, "Xml", "valid_exchange.xml"), target);
                return target;
            }).ToArray();
        }

        /// <summary>Sets an OptionsForm setting (its static field) for the body, and puts it back after.</summary>
        static void WithOption(string field, bool value, Action body)
        {
            // An unknown field name gives null here, and the next line then throws.
            FieldInfo info = typeof(OptionsForm).GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
            object old = info.GetValue(null);
            info.SetValue(null, value);
            // The finally block restores the old value even when an assertion in the body throws,
            // so later tests see the default.
            try { body(); }
            finally { info.SetValue(null, old); }
        }

        /// <summary>Adds to driver.Dialogs the text of each MessageBox, which Mono draws rather than holding in a control.</summary>
        static void RecordMessageBoxTexts(MainFormDriver driver)
        {
            driver.Answer = dialog =>
            {
                // Reads the private msgbox_text field. A dialog type without that field is not
                // recorded.
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                    driver.Dialogs.Add((string)text.GetValue(dialog));
                return false;
            };
        }

        static TreeNode[] FileNodes(MainFormDriver driver)
        {
            // Only top-level nodes, one per opened file. Each node's Tag is its Context, as the
            // tests cast it below.
            return driver.Get<TreeView>("treeViewFiles").Nodes.Cast<TreeNode>().ToArray();
        }

        /// <summary>The file node's caption and its children's, e.g. "parcel: IN4 XML*".</summary>
        static string[] Tree(MainFormDriver driver)
        {
            // A node "a" with children "IN4" and "XML*" gives "a: IN4 XML*".
            return FileNodes(driver).Select(n => n.Text + ":" + string.Concat(n.Nodes.Cast<TreeNode>().Select(c => " " + c.Text))).ToArray();
        }

        static void SelectTab(MainFormDriver driver, int index)
        {
            driver.Get<TabControl>("tabControl").SelectedIndex = index;
            // DoEvents lets the tab-change handlers run before the next step acts on the selected
            // tab.
            Application.DoEvents();
        }

        [Fact]
        public void Convert_In4File_AddsAnUnsavedXmlNodeHoldingTheConvertedParcel()
        {
            string in4 = CopySamples("parcel.in4")[0];
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(in4);
                // Opening an IN4 file gives only the IN4 child node.
                Assert.Equal(new[] { "parcel: IN4" }, Tree(driver));
                Assert.True(driver.Get<ToolStripButton>("convertToolStripButton").Enabled);

                driver.Click("convertToolStripButton_Click");

                // Converting adds an XML child marked unsaved. Its Context status is Converted,
                // while the IN4 side is unchanged.
                Assert.Equal(new[] { "parcel: IN4 XML*" }, Tree(driver));
                Context context = driver.Form.Context;
                Assert.Equal(DocumentStatus.Converted, context.XmlStatus);
                Assert.Equal("0045", context.XmlDocument.Descendants("ParcelID").Single().Value);
                Assert.Equal("UkrainianCadastralExchangeFile", driver.Get<TreeView>("treeViewXml").Nodes[0].Name);
                Assert.Empty(driver.Dialogs.Where(d => d.Contains("Помилка")));
                // the converted document's map layers are there without a refresh
                context.IsIn4Map = false;
                // These switch the map from the IN4 source to the XML source.
                context.IsXmlMap = true;
                Assert.NotEmpty(context.Layers.Layers.Where(layer => layer.Objects.Count > 0));
            });
        }

        [Fact]
        public void Convert_XmlOnlyFileWithTheXmlToIn4Option_AddsAnUnsavedIn4NodeWithItsText()
        {
            string xml = CopySamples("exchange.xml")[0];
            // The option is on only for this body. The test expects the Convert button to be
            // enabled for an XML-only file.
            WithOption("_isConvertFromXmlToIn4", true, () => MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(xml);
                Assert.Equal(new[] { "exchange: XML" }, Tree(driver));
                Assert.True(driver.Get<ToolStripButton>("convertToolStripButton").Enabled);

                driver.Click("convertToolStripButton_Click");

                Assert.Equal(new[] { "exchange: XML IN4*" }, Tree(driver));
                // XML-to-IN4 conversion leaves the IN4 status as Edited, not Converted.
                Assert.Equal(DocumentStatus.Edited, driver.Form.Context.In4Status);
                string text = driver.Get<RichTextBox>("richTextBoxIn4").Text;
                Assert.Contains("SR,", text);
                Assert.Contains("0012", text);
                Assert.Empty(driver.Dialogs.Where(d => d.Contains("Помилка")));
            }));
        }

        [Fact]
        public void ConvertAll_SingleThreaded_ConvertsEveryIn4FileAndShowsTheTime()
        {
            string[] files = CopySamples("a.in4", "b.in4");
            WithOption("_useMultiThreading", false, () => MainFormDriver.Run(driver =>
            {
                RecordMessageBoxTexts(driver);
                driver.OpenFiles(files);
                Assert.True(driver.Get<ToolStripButton>("convertAllToolStripButton").Enabled);

                driver.Click("convertAllToolStripButton_Click");

                Assert.Equal(new[] { "a: IN4 XML*", "b: IN4 XML*" }, Tree(driver));
                // Convert all reports its elapsed time in a message box, which
                // RecordMessageBoxTexts captures.
                Assert.Contains(driver.Dialogs, d => d.Contains("Час конвертації - "));
                // Each file node's own Context holds its own converted document.
                Assert.All(FileNodes(driver), n => Assert.Equal("0045", ((Context)n.Tag).XmlDocument.Descendants("ParcelID").Single().Value));
                Assert.Empty(driver.Dialogs.Where(d => d.Contains("Помилка")));
            }));
        }

        [Fact]
        public void ConvertAll_MultiThreaded_ConvertsLargeFilesInTheQueueAndShowsTheFailedOnesErrors()
        {
            // Over 100000 characters in all, so the progress window and its polling loop run.
            string[] files = CopySamples("a.in4", "b.in4", "c.in4");
            Encoding cp1251 = Encoding.GetEncoding(1251);
            // 1200 lines of 34 characters make 40800 characters per file, so the three files
            // together pass 100000.
            string padding = string.Concat(Enumerable.Repeat("# коментар для розміру файлу IN4\r\n", 1200));
            foreach (string file in files)
                File.WriteAllText(file, padding + File.ReadAllText(file, cp1251), cp1251);

            WithOption("_useMultiThreading", true, () => MainFormDriver.Run(driver =>
            {
                RecordMessageBoxTexts(driver);
                driver.OpenFiles(files);
                // c's IN4 is left in a state that doesn't convert: its conversion fails in a worker.
                ((Context)FileNodes(driver)[2].Tag).In4Status = DocumentStatus.New;

                driver.Click("convertAllToolStripButton_Click");

                // Only c is left without an XML node. A failed conversion adds nothing.
                Assert.Equal(new[] { "a: IN4 XML*", "b: IN4 XML*", "c: IN4" }, Tree(driver));
                Assert.Contains(driver.Dialogs, d => d.Contains("Час конвертації - "));
                // Exactly one error dialog appears. It names c's file and not a's, so the
                // successful files do not appear in it.
                string errors = driver.Dialogs.Single(d => d.Contains("Помилка конвертації IN4 в XML формат"));
                Assert.Contains("Конвертація файлу '" + files[2] + "'", errors);
                Assert.DoesNotContain(files[0], errors);
            }));
        }

        [Fact]
        public void SaveAndSaveAs_WriteTheConvertedFilesWithTheirErrorLists_AndClearTheAsterisk()
        {
            string in4 = CopySamples("parcel.in4")[0];
            string xml = CopySamples("exchange.xml")[0];
            string in4Copy = Path.Combine(Path.GetDirectoryName(xml), "exchange_copy.in4");
            // Both error-list options are on, so each save also writes the error list beside the
            // file.
            WithOption("_isSaveListXmlErrors", true, () => WithOption("_isSaveListIn4Errors", true, () => MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(in4, xml);
                // Save on the XML tab writes the converted XML beside the IN4 file.
                driver.Get<TreeView>("treeViewFiles").SelectedNode = FileNodes(driver)[0];
                Application.DoEvents();
                driver.Click("convertToolStripButton_Click");
                // Index 1 is the XML tab, and Save acts on the tab that is shown.
                SelectTab(driver, 1);
                driver.Click("saveToolStripMenuItem_Click");

                // The XML is saved beside the IN4 file under the same name with the ".xml"
                // extension.
                string savedXml = Path.ChangeExtension(in4, ".xml");
                Assert.Equal("0045", XDocument.Load(savedXml).Descendants("ParcelID").Single().Value);
                // The error list is the saved path with "log" appended, for example parcel.xmllog.
                Assert.True(File.Exists(savedXml + "log"));
                Assert.Equal("parcel: IN4 XML", Tree(driver)[0]);

                // Save as on the IN4 tab writes the IN4 converted from the XML file under a new name.
                driver.Get<TreeView>("treeViewFiles").SelectedNode = FileNodes(driver)[1];
                Application.DoEvents();
                // The XML-to-IN4 option is on only for this one click.
                WithOption("_isConvertFromXmlToIn4", true, () => driver.Click("convertToolStripButton_Click"));
                SelectTab(driver, 0);
                Assert.Equal("exchange: XML IN4*", Tree(driver)[1]);
                driver.SaveAs("saveAsToolStripMenuItem_Click", in4Copy);

                Assert.Contains("0012", File.ReadAllText(in4Copy));
                Assert.True(File.Exists(in4Copy + "log"));
                // After Save as, the Context points at the new IN4 path.
                Assert.Equal(in4Copy, driver.Form.Context.FileNameIN4);
                Assert.Equal("exchange: XML IN4", Tree(driver)[1]);
                // Nothing is left unsaved, so Save all is disabled.
                Assert.False(driver.Get<ToolStripButton>("saveAllToolStripButton").Enabled);
                Assert.Empty(driver.Dialogs.Where(d => d.Contains("Помилка")));
            })));
        }

        [Fact]
        public void Save_WithTheCaretStillInTheIn4Text_WritesTheTextAsShownWithOneCrLfPerLine_AndReopensWithTheSameLineNumbers()
        {
            string in4 = CopySamples("parcel.in4")[0];
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(in4);
                // The user types a letter into the last point's X and presses Ctrl+S with the caret still in the text.
                RichTextBox text = driver.Get<RichTextBox>("richTextBoxIn4");
                // The +2 places the caret after "X=", in front of the "5". The line number counts
                // the line feeds before that position, starting from 1.
                int at = text.Text.LastIndexOf("X=5") + 2;
                int line = text.Text.Substring(0, at).Count(c => c == '\n') + 1;
                text.Select(at, 0);
                text.SelectedText = "x";
                // Marks the text as changed, as typing would, before Save runs.
                text.Modified = true;
                driver.Click("saveToolStripMenuItem_Click");

                string saved = File.ReadAllText(in4);
                Assert.Contains("X=x5557000.00", saved);
                // The saved text must have as many CR characters as LF characters.
                Assert.Equal(saved.Count(c => c == '\n'), saved.Count(c => c == '\r'));

                // The file is closed and reopened so that the check runs on the text as it was
                // written, not on the text in the editor.
                driver.Click("closeToolStripMenuItem_Click");
                driver.OpenFiles(in4);
                driver.Click("checkToolStripButton_Click");
                // Exactly one number-expected error must be reported, and it must be on the line
                // where "x" was typed.
                IN4Processing.In4Error error = Assert.Single(((System.Collections.IList)driver.Get<DevExpress.XtraGrid.GridControl>("gridControlIn4Errors").DataSource).Cast<IN4Processing.In4Error>(), e => e.Description == "Очікується число.");
                Assert.Equal(line, error.LineNumber);
            });
        }

        [Fact]
        public void SaveAll_WritesEveryUnsavedFile()
        {
            string[] files = CopySamples("a.in4", "b.in4");
            WithOption("_useMultiThreading", false, () => MainFormDriver.Run(driver =>
            {
                RecordMessageBoxTexts(driver);
                driver.OpenFiles(files);
                driver.Click("convertAllToolStripButton_Click");
                Assert.True(driver.Get<ToolStripButton>("saveAllToolStripButton").Enabled);

                // Save all writes the XML for both converted files at once.
                driver.Click("saveAllToolStripButton_Click");

                // The asterisks are gone, and each XML file sits beside its IN4 file.
                Assert.Equal(new[] { "a: IN4 XML", "b: IN4 XML" }, Tree(driver));
                foreach (string file in files)
                    Assert.Equal("0045", XDocument.Load(Path.ChangeExtension(file, ".xml")).Descendants("ParcelID").Single().Value);
                Assert.False(driver.Get<ToolStripButton>("saveAllToolStripButton").Enabled);
            }));
        }

        [Fact]
        public void NewXml_AddsANewDocumentNode_AndSaveAsksWhereToWriteIt()
        {
            // The copied sample is used only for its folder. The new document is saved into it as
            // created.xml.
            string target = Path.Combine(Path.GetDirectoryName(CopySamples("x.in4")[0]), "created.xml");
            MainFormDriver.Run(driver =>
            {
                driver.Click("newXmlToolStripButton_Click");

                // A new document gets a generated name and has only an XML node, marked unsaved.
                Assert.Equal(new[] { "NewXmlDocument1: XML*" }, Tree(driver));
                Assert.Equal(DocumentStatus.New, driver.Form.Context.XmlStatus);
                Assert.Equal("UkrainianCadastralExchangeFile", driver.Get<TreeView>("treeViewXml").Nodes[0].Name);

                SelectTab(driver, 1);
                // A new document has no path, so Save asks for one. SaveAs supplies the target
                // path to that dialog.
                driver.SaveAs("saveToolStripMenuItem_Click", target);

                Assert.Equal("UkrainianCadastralExchangeFile", XDocument.Load(target).Root.Name.LocalName);
                Assert.Equal(new[] { "NewXmlDocument1: XML" }, Tree(driver));
                // After it is saved, the document no longer counts as newly created.
                Assert.False(driver.Form.Context.IsCreatedNewXml);
            });
        }

        [Fact]
        public void CloseCloseAllAndExit_AskToSaveUnsavedFiles_AndHonourYesNoCancel()
        {
            string[] files = CopySamples("a.in4", "b.in4", "c.in4");
            WithOption("_useMultiThreading", false, () => MainFormDriver.Run(driver =>
            {
                RecordMessageBoxTexts(driver);
                driver.OpenFiles(files);
                driver.Click("convertAllToolStripButton_Click");
                // Convert all leaves three unsaved XML documents. The dialogs are cleared so that
                // only the save prompts below are counted.
                driver.Dialogs.Clear();

                // Close (current file c): Cancel keeps it, No closes it without writing.
                driver.Reply = DialogResult.Cancel;
                driver.Click("closeToolStripMenuItem_Click");
                // The prompt names the XML path that would be written, beside c's IN4 file.
                Assert.Contains(driver.Dialogs, d => d.Contains("Зберегти файл '" + Path.ChangeExtension(files[2], ".xml") + "'?"));
                Assert.Equal(3, FileNodes(driver).Length);
                driver.Reply = DialogResult.No;
                driver.Click("closeToolStripMenuItem_Click");
                // No closes c without writing, so no XML file appears on disk for it.
                Assert.Equal(new[] { "a: IN4 XML*", "b: IN4 XML*" }, Tree(driver));
                Assert.False(File.Exists(Path.ChangeExtension(files[2], ".xml")));

                // Close all: the prompt lists both XML files; Cancel keeps them, Yes saves and closes them.
                driver.Dialogs.Clear();
                driver.Reply = DialogResult.Cancel;
                driver.Click("closeAllToolStripMenuItem_Click");
                // A single prompt covers both remaining files. The test checks that it names b's
                // XML path.
                Assert.Contains(Path.ChangeExtension(files[1], ".xml"), driver.Dialogs.Single());
                Assert.Equal(2, FileNodes(driver).Length);
                driver.Reply = DialogResult.Yes;
                driver.Click("closeAllToolStripMenuItem_Click");
                Assert.Empty(FileNodes(driver));
                // Yes writes each unsaved XML file before closing it.
                Assert.True(File.Exists(Path.ChangeExtension(files[0], ".xml")));
                Assert.True(File.Exists(Path.ChangeExtension(files[1], ".xml")));

                // Exit: Cancel keeps the window open with its file, No closes it.
                driver.OpenFiles(files[2]);
                driver.Click("convertToolStripButton_Click");
                driver.Dialogs.Clear();
                driver.Reply = DialogResult.Cancel;
                driver.Click("exitToolStripMenuItem_Click");
                Assert.Contains(Path.ChangeExtension(files[2], ".xml"), driver.Dialogs.Single());
                // Cancel keeps the form visible, with its file still open.
                Assert.True(driver.Form.Visible);
                Assert.Single(FileNodes(driver));
                driver.Reply = DialogResult.No;
                driver.Click("exitToolStripMenuItem_Click");
                Assert.False(driver.Form.Visible);
                // No closes the form without writing c's XML.
                Assert.False(File.Exists(Path.ChangeExtension(files[2], ".xml")));
            }));
        }
    }
}
