/*
 * Handles the main form's convert, open, save and close commands and clears the IN4, XML and map
 * pages. Each loaded file is a Context held in the Tag of a top-level node of treeViewFiles, and
 * _currentContext is the one the pages display. Commands read or change the statuses of these
 * contexts, then call ShowContext and SetButtonEnebles to refresh the view. Batch conversion runs
 * either on the UI thread or, with OptionsForm.UseMultiThreading, on a WorkflowTaskQueue. In that
 * case the workers call ConvertIn4ToXmlTaskHandler and report progress through
 * currentConvertingIn4FileName and convertedIn4FileCount under convertedLock. Edits still pending
 * in the IN4 text box or the XML controls are pulled into the context before a save or close, so
 * the status tests see them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Linq;
using RALTAZO.DataProcessing;
using log4net;
using GeometryProcessing;
using GIS;
using Geometries;
using Geometries.Visualization;


namespace IN4Converter
{
    public partial class MainForm : Form
    {
        #region Convert

        /// <summary>
        /// Converts the current file in the direction it has a source for: IN4 to XML when an IN4
        /// document is loaded, otherwise XML to IN4. It then validates the produced document.
        /// Validation runs only if the conversion returned true and the target status is no longer
        /// None. An error from either stage is shown once in a MessageForm at the end.
        /// </summary>
        private void convertToolStripButton_Click(object sender, EventArgs e)
        {
            if (_currentContext == null)
                return;

            Context context = this._currentContext;
            // Operation is set to Convert before the repaint, so the UI and SetButtonEnebles see
            // the running conversion. It is set back to None near the end.
            context.Operation = ContextOperation.Convert;
            this.Update();

            // The previous cursor is kept so that exactly that cursor is restored after the work.
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            bool indicatorError = false;
            string errorMessage = "";
            string errorDetails = "";
            int cErrors = 0;
            string strReport = "";
            ProgressBar progressBar = null;
            bool useProgressBar = false;

            // IN4 takes precedence when both documents exist: the XML-to-IN4 branch is reached
            // only when In4Status is None.
            if (context.In4Status != DocumentStatus.None)
            {
                // The IN4 threshold counts characters of the text: a 60000-character file gets a
                // progress bar, a 50000-character one does not.
                if (context.In4Text != null && context.In4Text.Length > 50000)
                    useProgressBar = true;

                if (useProgressBar)
                {
                    progressBar = new ProgressBar();
                    progressBar.Show(this);
                    progressBar.ProcessMessage = "Конвертація файлу '" + context.FileNameIN4 + "'";

                    SetButtonEnebles();
                }

                // For small files progressBar is null, and ConvertIn4ToXml receives that null as
                // it is.
                if (!context.ConvertIn4ToXml(ref strReport, progressBar))
                {
                    indicatorError = true;
                    errorMessage = "Помилка конвертації IN4 в XML формат";
                    errorDetails = strReport;
                }
                else if (context.XmlStatus != DocumentStatus.None)
                {
                    // The same bar is reused for the check. InitActionProcess resets its process
                    // part, and the bar is shown again in case it was hidden.
                    if (progressBar != null)
                    {
                        progressBar.ProcessMessage = "Перевірка зконвертованого файлу";
                        progressBar.InitActionProcess();
                        if (!progressBar.Visible)
                            progressBar.Show(this);
                    }

                    // strReport is cleared so that the check report does not carry text left over
                    // from the conversion.
                    strReport = "";
                    if (!context.CheckXmlData(out cErrors, ref strReport, progressBar))
                    {
                        indicatorError = true;
                        errorMessage = "Помилка перевірки зконвертованого XML файлу";
                        errorDetails = strReport;
                    }
                }
            }
            else if (context.XmlStatus != DocumentStatus.None)
            {
                // For XML the size test uses the text value of the root element, which
                // concatenates the text of all descendants, against a larger limit of 200000
                // characters. A null document or root gets no bar.
                if (context.XmlDocument != null && context.XmlDocument.Root != null &&
                    context.XmlDocument.Root.Value.Length > 200000)
                    useProgressBar = true;

                if (useProgressBar)
                {
                    progressBar = new ProgressBar();
                    progressBar.Show(this);
                    progressBar.ProcessMessage = "Конвертація файлу '" + _currentContext.FileNameXml + "'";

                    SetButtonEnebles();
                }

                // SaveXmlEditsIdNeed is called before ConvertXmlToIn4 reads the XML document.
                SaveXmlEditsIdNeed();
                if (!context.ConvertXmlToIn4(ref strReport, progressBar))
                {
                    indicatorError = true;
                    errorMessage = "Помилка конвертації XML в IN4 формат";
                    errorDetails = strReport;
                }
                else if (context.In4Status != DocumentStatus.None)
                {
                    if (progressBar != null)
                    {
                        progressBar.ProcessMessage = "Перевірка зконвертованого файлу";
                        progressBar.InitActionProcess();
                        if (!progressBar.Visible)
                            progressBar.Show(this);
                    }

                    strReport = "";
                    if (!context.CheckIn4Data(out cErrors, ref strReport, progressBar))
                    {
                        indicatorError = true;
                        errorMessage = "Помилка перевірки зконвертованого IN4 файлу";
                        errorDetails = strReport;
                    }
                }
            }
            // The bar is hidden, not disposed, and the form is repainted before any error dialog
            // opens.
            if (progressBar != null)
            {
                if (progressBar.Visible)
                    progressBar.Hide();
                this.Update();
            }
            if (indicatorError)
            {
                MessageForm messageForm = new MessageForm(errorMessage, errorDetails, false);
                messageForm.ShowDialog(this);
            }
            context.Operation = ContextOperation.None;
            // ShowContext is skipped if another file has become current in the meantime, so the
            // visible pages are not replaced by this context.
            if (context == _currentContext)
                ShowContext();
            this.Cursor = cursor;
        }

        #endregion Convert

        #region File_operations

        /// <summary>
        /// Loads one or more IN4 or XML files, each into its own Context. A file that fails to load
        /// is reported and dropped while the remaining files still load. The last successfully
        /// loaded file ends up current. Exceptions are formatted by
        /// ExceptionHandler.processException into a message box, and the finally block restores the
        /// cursor.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor cursor = this.Cursor;
            try
            {
                OpenFileDialog vwOpenFileDialog = new OpenFileDialog();
                vwOpenFileDialog.Filter = "IN4 files(*.in4)|*.in4|XML files(*.xml)|*.xml";
                vwOpenFileDialog.Multiselect = true;
                if (vwOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Update();
                    this.Cursor = Cursors.WaitCursor;
                    if (vwOpenFileDialog.FileNames != null && vwOpenFileDialog.FileNames.Length > 0)
                    {
                        // BeginUpdate stops the tree from repainting while nodes are added;
                        // EndUpdate follows the load loop.
                        treeViewFiles.BeginUpdate();

                        bool useProgressBar = false;
                        long fileNameLength = 0;
                        // Sizes are summed in bytes over all selected files. Three files of 400000
                        // bytes (1200000 in total) therefore get a progress bar, although each one
                        // alone is under the 1000000 limit.
                        foreach (string fileName in vwOpenFileDialog.FileNames)
                        {
                            FileInfo fileInfo = new FileInfo(fileName);
                            fileNameLength += fileInfo.Length;
                        }
                        if (fileNameLength > 1000000)
                            useProgressBar = true;
                        ProgressBar progressBar = null;
                        if (useProgressBar)
                            progressBar = new ProgressBar();
                        // With several files the bar gets one action step per file. A single file
                        // uses only the process part of the bar.
                        if (progressBar != null && vwOpenFileDialog.FileNames.Length > 1)
                        {
                            progressBar.ActionMaxSize = vwOpenFileDialog.FileNames.Length;
                            progressBar.SetActionCount(vwOpenFileDialog.FileNames.Length);
                        }
                        if (progressBar != null)
                        {
                            progressBar.Show(this);
                            progressBar.Activate();
                        }

                        foreach (string fileName in vwOpenFileDialog.FileNames)
                        {
                            if (progressBar != null)
                            {
                                if (vwOpenFileDialog.FileNames.Length > 1)
                                {
                                    progressBar.ActionMessage = "Завантаження вибраних файлів";
                                    progressBar.ProcessMessage = "Завантаження файлу '" + fileName + "'";
                                }
                                else
                                    progressBar.ProcessMessage = "Завантаження файлу '" + fileName + "'";
                                if (!progressBar.Visible)
                                    progressBar.Show(this);
                                // The step advances before loading, so the action part already
                                // counts the file now being read. InitActionProcess then resets
                                // the per-file progress.
                                if (vwOpenFileDialog.FileNames.Length > 1)
                                    progressBar.ActionStepIncrement();
                                progressBar.InitActionProcess();
                            }
                            Context context = new Context();
                            string strReport = "";
                            // CreateFromFile fills strReport on failure. The bar is hidden first
                            // so that it does not cover the modal MessageForm.
                            if (!context.CreateFromFile(fileName, ref strReport, progressBar))
                            {
                                if (progressBar != null && progressBar.Visible)
                                    progressBar.Hide();
                                this.Update();

                                MessageForm messageForm = new MessageForm("Помилка завантаження файлу", strReport, false);
                                messageForm.ShowDialog(this);
                                // The failed context is discarded and never added to the tree.
                                context = null;
                            }
                            else
                            {
                                // The context becomes current before AddToTreeViewFiles runs.
                                _currentContext = context;

                                AddToTreeViewFiles();
                            }
                            // Cancel is honoured only when several files were chosen; files
                            // already loaded stay open.
                            if (progressBar != null && vwOpenFileDialog.FileNames.Length > 1 && progressBar.Cancel)
                                break; //cancel process
                        }
                        if (progressBar != null && progressBar.Visible)
                            progressBar.Hide();

                        treeViewFiles.EndUpdate();
                        this.Update();
                        // ShowContext displays whichever context ended up current after the loop.
                        ShowContext();
                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder vwBuilder = new StringBuilder();
                ExceptionHandler.processException(vwBuilder, ex);
                MessageBox.Show(vwBuilder.ToString(), "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveAllToolStripButton_Click(sender, e);
        }

        /// <summary>
        /// Saves every loaded file with unsaved content and gathers all failures into one
        /// MessageForm, continuing past files that fail. IN4 counts as unsaved only when Edited;
        /// XML counts as unsaved when Edited, Converted or New.
        /// </summary>
        private void saveAllToolStripButton_Click(object sender, EventArgs e)
        {
            // Text typed into the IN4 box is first copied into the current context, so it is
            // included in what gets saved.
            CheckOnEditsIn4Page(true);
            this.Update();
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            StringBuilder errorBuilder = new StringBuilder();
            bool indicatorError = false;

            // Tab index 1 is the XML page; its pending edits are handled only while that page is
            // selected.
            if (tabControl.SelectedIndex == 1)
                SaveXmlEditsIdNeed();

            treeViewFiles.BeginUpdate();
            // Only top-level nodes are visited. Each holds its Context in Tag, and a node with any
            // other Tag is skipped.
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
                Context context = node.Tag as Context;
                if (context != null)
                {
                    if (context.In4Status == DocumentStatus.Edited || context.XmlStatus == DocumentStatus.Edited ||
                        context.XmlStatus == DocumentStatus.Converted || context.XmlStatus == DocumentStatus.New)
                    {
                        bool Successfully = false;
                        string errMessage = "";
                        if (context.In4Status == DocumentStatus.Edited)
                        {
                            Successfully = context.SaveIn4(ref errMessage);
                            // Only a failure that comes with a message is reported. In every other
                            // case the node label loses its asterisk, going from "IN4*" back to
                            // "IN4".
                            if (!Successfully && errMessage.Length > 0)
                            {
                                errorBuilder.Append(context.FileNameIN4 + ":");
                                errorBuilder.AppendLine();
                                errorBuilder.Append(errMessage);
                                errorBuilder.AppendLine();
                                indicatorError = true;
                            }
                            else if (context.In4Tag is TreeNode)
                                ((TreeNode)context.In4Tag).Text = "IN4";
                        }
                        if (context.XmlStatus == DocumentStatus.Edited ||
                            context.XmlStatus == DocumentStatus.Converted || context.XmlStatus == DocumentStatus.New)
                        {
                            Successfully = context.SaveXml(ref errMessage);
                            // The XML result is handled the same way, with the file name heading
                            // its part of the error text and the label going back to "XML".
                            if (!Successfully && errMessage.Length > 0)
                            {
                                errorBuilder.Append(context.FileNameXml + ":");
                                errorBuilder.AppendLine();
                                errorBuilder.Append(errMessage);
                                errorBuilder.AppendLine();
                                indicatorError = true;
                            }
                            else if (context.XmlTag is TreeNode)
                                ((TreeNode)context.XmlTag).Text = "XML";
                        }
                    }
                }
            }
            treeViewFiles.EndUpdate();

            if (indicatorError)
            {
                MessageForm messageForm = new MessageForm("Помилка", errorBuilder.ToString(), false);
                messageForm.ShowDialog(this);
            }
            // SetButtonEnebles runs once, after all saves, so the buttons match the resulting
            // statuses.
            SetButtonEnebles();
            this.Cursor = cursor;
        }

        /// <summary>
        /// Converts every loaded IN4 file to XML, then validates each produced XML and adds or
        /// updates the "XML" child node of each file. All errors are shown together in one
        /// MessageForm. Conversion runs on a task queue or on the UI thread depending on
        /// OptionsForm.UseMultiThreading; the check and tree steps always run on the UI thread. A
        /// message box shows the elapsed conversion time, which excludes the checks.
        /// </summary>
        private void convertAllToolStripButton_Click(object sender, EventArgs e)
        {
            this.Update();
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            StringBuilder errorBuilder = new StringBuilder();
            bool indicatorError = false;
            ProgressBar progressBar = null;
            bool useProgressBar = false;
            long totalFileLength = 0;
            int cFileCount = 0;
            // Counting covers contexts with an IN4 document and non-null text. These same contexts
            // are marked Convert here and set back to None at the end.
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
                Context context = node.Tag as Context;
                if (context.In4Status != DocumentStatus.None && context.In4Text != null)
                {
                    totalFileLength += context.In4Text.Length;
                    cFileCount++;
                    context.Operation = ContextOperation.Convert;
                }
            }
            // The total IN4 text length decides whether a bar is used; for example, two files of
            // 60000 characters (120000 in total) get one.
            if (totalFileLength > 100000)
                useProgressBar = true;
            if (useProgressBar)
            {
                progressBar = new ProgressBar();
                if (cFileCount > 1)
                {
                    // Each file takes two action steps, one for conversion and one for its check,
                    // so three files give 6 steps. With a single file no action count is set.
                    progressBar.ActionMaxSize = cFileCount * 2;
                    progressBar.SetActionCount(cFileCount * 2);
                    progressBar.ActionMessage = "Конвертація завантажених файлів";
                }
                progressBar.Show(this);
                SetButtonEnebles();
            }

            DateTime now = DateTime.Now;

            if (OptionsForm.UseMultiThreading)
            {
                #region ConvertIn4ToXml_multithreading

                this.currentConvertingIn4FileName = "";
                this.convertedIn4FileCount = 0;
                int lastConvertedFileCount = 0;
                List<ConvertIn4ToXmlTaskArgument> arguments = new List<ConvertIn4ToXmlTaskArgument>();

                //create WorkflowTaskQueue
                int threadCount = Environment.ProcessorCount + 2;
                // The queue has two more workers than there are logical processors, for example 6
                // on a 4-processor machine.
                using (WorkflowTaskQueue taskQueue = new WorkflowTaskQueue(threadCount))
                {
                    //Create TaskArguments and WorkflowTask for each Context
                    foreach (TreeNode node in treeViewFiles.Nodes)
                    {
                        Context context = node.Tag as Context;
                        // Each IN4 document gets one task and one argument. The argument list is
                        // kept so that the results can be read after the queue is disposed.
                        if (context.In4Status != DocumentStatus.None)
                        {
                            ConvertIn4ToXmlTaskArgument argument = new ConvertIn4ToXmlTaskArgument(context);
                            WorkflowTask wTask = new WorkflowTask(this, ConvertIn4ToXmlTaskHandler, argument);
                            taskQueue.AddTask(wTask);
                            arguments.Add(argument);
                        }
                    }
                    if (progressBar != null)
                    {
                        // Nothing ever sets this handle, so WaitOne always times out after half a
                        // second and the loop polls the shared counters twice a second.
                        EventWaitHandle handleDoEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
                        // Without a progress bar this loop is skipped, and only the queue's
                        // Dispose waits for the workers.
                        while (this.convertedIn4FileCount < arguments.Count)
                        {
                            // The name and count are read under convertedLock, the same lock the
                            // workers take when they write them.
                            lock (convertedLock)
                            {
                                progressBar.ProcessMessage = "Конвертація файлу '" + this.currentConvertingIn4FileName + "'";
                                if (progressBar.IsActionProgress && lastConvertedFileCount < this.convertedIn4FileCount)
                                {
                                    // The bar advances by the number of files finished since the
                                    // last poll; going from 2 to 5 finished gives a step of 3.
                                    progressBar.ActionStepIncrement(this.convertedIn4FileCount - lastConvertedFileCount);
                                    lastConvertedFileCount = this.convertedIn4FileCount;
                                }
                            }
                            handleDoEvent.WaitOne(TimeSpan.FromSeconds(0.5));
                        }
                        // This adds files that finished during the final wait: if the last poll
                        // saw 4 of 5, it adds the remaining 1.
                        if (progressBar.IsActionProgress && lastConvertedFileCount < this.convertedIn4FileCount)
                        {
                            progressBar.ActionStepIncrement(this.convertedIn4FileCount - lastConvertedFileCount);
                            lastConvertedFileCount = this.convertedIn4FileCount;
                        }
                    }
                }
                // The queue's Dispose has joined every worker, so the reports are complete.
                foreach (ConvertIn4ToXmlTaskArgument argument in arguments)
                {
                    // The handler sets IndicatorError when ConvertIn4ToXml returned false, and
                    // ReportConvertation then holds its formatted report.
                    if (argument.IndicatorError)
                    {
                        errorBuilder.Append(argument.ReportConvertation.ToString());
                        indicatorError = true;
                    }
                    // A task that threw has its failure recorded by the worker.
                    if (!argument.IsSuccess)
                    {
                        errorBuilder.Append("Конвертація файлу '" + argument.CurrentContext.FileNameIN4 + "':");
                        errorBuilder.AppendLine();
                        errorBuilder.Append(argument.Report);
                        indicatorError = true;
                    }
                }

                #endregion ConvertIn4ToXml_multithreading
            }
            else
            {
                #region ConvertIn4ToXml_single_thread

                // The single-thread path converts files in tree order on the UI thread and passes
                // no bar to ConvertIn4ToXml, so the bar changes only between files.
                foreach (TreeNode node in treeViewFiles.Nodes)
                {
                    Context context = node.Tag as Context;
                    string errMessage = "";
                    if (context.In4Status != DocumentStatus.None)
                    {
                        if (progressBar != null)
                        {
                            progressBar.ProcessMessage = "Конвертація файлу '" + context.FileNameIN4 + "'";
                            progressBar.InitActionProcess();
                            if (!progressBar.Visible)
                                progressBar.Show(this);
                        }
                        if (!context.ConvertIn4ToXml(ref errMessage, null))
                        {
                            errorBuilder.Append("Конвертація файлу '" + context.FileNameIN4 + "':");
                            errorBuilder.AppendLine();
                            errorBuilder.Append(errMessage);
                            errorBuilder.AppendLine();
                            indicatorError = true;
                        }
                        if (progressBar != null)
                        {
                            if (cFileCount > 1)
                                progressBar.ActionStepIncrement();
                            // Cancellation is checked after each file. The remaining files are not
                            // converted, but the check step below still runs.
                            if (progressBar.IsCancelProcessing)
                                break;//cancel conversation
                        }
                    }
                }

                #endregion ConvertIn4ToXml_single_thread
            }

            // The measured time spans only the conversion stage, from just before it starts to
            // just after it ends.
            DateTime nowAfterConvert = DateTime.Now;
            TimeSpan convTimeSpan = nowAfterConvert - now;
            MessageBox.Show("Час конвертації - " + convTimeSpan.ToString());

            #region CheckXmlData

            // Every file with both an IN4 and an XML document is checked, whether or not this run
            // produced its XML.
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
                Context context = node.Tag as Context;
                string errMessage = "";
                if (context.In4Status != DocumentStatus.None && context.XmlStatus != DocumentStatus.None)
                {
                    int cErrors = 0;
                    errMessage = "";
                    if (progressBar != null)
                    {
                        progressBar.ProcessMessage = "Перевірка зконвертованого файлу '" + context.FileNameXml + "'";
                        progressBar.InitActionProcess();
                        if (!progressBar.Visible)
                            progressBar.Show(this);
                    }
                    if (!context.CheckXmlData(out cErrors, ref errMessage, progressBar))
                    {
                        errorBuilder.Append("Перевірка зконвертованого файлу '" + context.FileNameXml + "':");
                        errorBuilder.AppendLine();
                        errorBuilder.Append(errMessage);
                        errorBuilder.AppendLine();
                        indicatorError = true;
                    }
                    // Each checked file takes one action step, matching the second half of
                    // cFileCount * 2.
                    if (progressBar != null && cFileCount > 1)
                        progressBar.ActionStepIncrement();
                }
            }

            #endregion Check

            this.Update();
            treeViewFiles.BeginUpdate();
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
                Context context = node.Tag as Context;
                if (context.In4Status != DocumentStatus.None && context.XmlStatus != DocumentStatus.None)
                {
                    TreeNode treeChild = null;
                    // The XML child is looked up by its Name key "XML". A missing child is created
                    // and stored as XmlTag, so that later saves can relabel it.
                    if (!node.Nodes.ContainsKey("XML"))
                    {
                        treeChild = new TreeNode();
                        treeChild.Name = treeChild.Text = "XML";
                        treeChild.ToolTipText = context.FileNameXml;
                        context.XmlTag = treeChild;
                        node.Nodes.Add(treeChild);
                    }
                    else
                        treeChild = node.Nodes.Find("XML", true)[0];
                    // The asterisk marks XML that has not been written to disk: Edited, New or
                    // Converted.
                    if (treeChild != null)
                        if (context.XmlStatus == DocumentStatus.Edited ||
                            context.XmlStatus == DocumentStatus.New || context.XmlStatus == DocumentStatus.Converted)
                            treeChild.Text = "XML*";
                    // Cancelling stops the relabelling, so nodes after this one keep their old
                    // labels.
                    if (progressBar != null)
                        if (progressBar.IsCancelProcessing)
                            break;
                }
            }
            treeViewFiles.EndUpdate();

            if (progressBar != null)
            {
                if (progressBar.Visible)
                    progressBar.Hide();
            }

            // Only the contexts marked Convert at the start are reset, using the same test.
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
                Context context = node.Tag as Context;
                if (context.In4Status != DocumentStatus.None && context.In4Text != null)
                    context.Operation = ContextOperation.None;
            }

            if (indicatorError)
            {
                MessageForm messageForm = new MessageForm("Помилка конвертації IN4 в XML формат", errorBuilder.ToString(), false);
                messageForm.ShowDialog(this);
            }
            ShowContext();
            this.Cursor = cursor;
        }

        //used by the workflow tasks in MultiThreading mode
        public void ConvertIn4ToXmlTaskHandler(object sender, TaskArgument argument)
        {
            // Runs on a worker thread of the WorkflowTaskQueue, once per argument. Each argument
            // owns its StringBuilder, so reports are written without locking. Only the file name
            // and the counter shared with the form are guarded by convertedLock.
            if (argument is ConvertIn4ToXmlTaskArgument &&
                ((ConvertIn4ToXmlTaskArgument)argument).CurrentContext != null)
            {
                Context context = ((ConvertIn4ToXmlTaskArgument)argument).CurrentContext;
                StringBuilder convertationReport = ((ConvertIn4ToXmlTaskArgument)argument).ReportConvertation;
                if (context.In4Status != DocumentStatus.None)
                {
                    // The form fields are written only when sender is a MainForm. The polling loop
                    // in convertAllToolStripButton_Click reads the name to show which file is
                    // being worked on.
                    if (sender is MainForm)
                        lock (convertedLock) { ((MainForm)sender).currentConvertingIn4FileName = context.FileNameIN4; }

                    string strReport = "";
                    try
                    {
                        // No progress bar is passed from worker threads; progress reaches the UI
                        // only through the shared counter.
                        if (!context.ConvertIn4ToXml(ref strReport, null))
                        {
                            convertationReport.Append("Конвертація файлу '" + context.FileNameIN4 + "':");
                            convertationReport.AppendLine();
                            convertationReport.Append(strReport);
                            convertationReport.AppendLine();
                            ((ConvertIn4ToXmlTaskArgument)argument).IndicatorError = true;
                        }
                    }
                    finally
                    {
                        // Counted also when the conversion throws, so the progress loop ends.
                        if (sender is MainForm)
                            lock (convertedLock) { ((MainForm)sender).convertedIn4FileCount++; }
                    }
                }
            }
        }
        
        /// <summary>
        /// Saves only the document of the selected tab, and only if it is unsaved: index 0 is IN4,
        /// index 1 is XML. A newly created XML first asks for a file name, and cancelling that
        /// dialog saves nothing. A failure with a message shows an error box; otherwise the
        /// matching tree label loses its asterisk.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckOnEditsIn4Page(true);
            if (_currentContext != null)
            {
                if ((tabControl.SelectedIndex == 0 && _currentContext.In4Status == DocumentStatus.Edited) ||
                    (tabControl.SelectedIndex == 1 && (_currentContext.XmlStatus == DocumentStatus.Edited ||
                     _currentContext.XmlStatus == DocumentStatus.Converted ||
                     _currentContext.XmlStatus == DocumentStatus.New)))
                {
                    DialogResult result = DialogResult.OK;
                    if (tabControl.SelectedIndex == 1 && _currentContext.IsCreatedNewXml)
                    {
                        SaveXmlEditsIdNeed();

                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.Filter = "XML files(*.xml)|*.xml";
                        // The dialog suggests the current file name without its folder. The chosen
                        // full path replaces FileNameXml before the save.
                        saveFileDialog.FileName = Path.GetFileName(_currentContext.FileNameXml);
                        result = saveFileDialog.ShowDialog();
                        if (result == DialogResult.OK)
                            _currentContext.FileNameXml = saveFileDialog.FileName;
                    }
                    if (result == DialogResult.OK)
                    {
                        this.Update();
                        Cursor cursor = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;

                        bool Successfully = false;
                        string errMessage = "";
                        if (tabControl.SelectedIndex == 0)
                        {
                            Successfully = _currentContext.SaveIn4(ref errMessage);
                        }
                        if (tabControl.SelectedIndex == 1)
                        {
                            SaveXmlEditsIdNeed();
                            Successfully = _currentContext.SaveXml(ref errMessage);
                        }

                        if (!Successfully && errMessage.Length > 0)
                            MessageBox.Show(errMessage, "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        else
                        {
                            if (tabControl.SelectedIndex == 0 && _currentContext.In4Tag is TreeNode)
                                ((TreeNode)_currentContext.In4Tag).Text = "IN4";
                            if (tabControl.SelectedIndex == 1 && _currentContext.XmlTag is TreeNode)
                                ((TreeNode)_currentContext.XmlTag).Text = "XML";
                        }

                        SetButtonEnebles();

                        this.Cursor = cursor;
                    }
                }
            }
        }

        /// <summary>
        /// Pulls edits from the IN4 text box into the current context. It acts when the box reports
        /// Modified, or when withCopy is true and the IN4 is already Edited. It then clears
        /// Modified, marks the IN4 as unchecked and copies the text only when withCopy is true.
        /// When In4Tag is a tree node, it also sets the label to "IN4*" and the status to Edited.
        /// With withCopy false and a modified box, In4Text keeps its old value.
        /// </summary>
        public void CheckOnEditsIn4Page(bool withCopy)
        {
            if (_currentContext != null && _currentContext.In4Status != DocumentStatus.None 
                && (richTextBoxIn4.Modified || 
                  (_currentContext.In4Status == DocumentStatus.Edited && 
                   withCopy != false)))
            {
                // Clearing Modified first keeps a later call from treating the same typing as new
                // edits.
                richTextBoxIn4.Modified = false;
                _currentContext.IsIn4Checked = false;
                if (withCopy)
                    _currentContext.In4Text = richTextBoxIn4.Text;
                // The label and the status are changed together, and only when one of them is not
                // yet in the edited state.
                if (_currentContext.In4Tag is TreeNode)
                    if (((TreeNode)_currentContext.In4Tag).Text != "IN4*" || 
                        _currentContext.In4Status != DocumentStatus.Edited)
                    {
                        ((TreeNode)_currentContext.In4Tag).Text = "IN4*";
                        _currentContext.In4Status = DocumentStatus.Edited;
                    }
                SetButtonEnebles();
            }
        }

        /// <summary>
        /// Writes every XML element control back through SetElementValueByControl, but only when
        /// CheckAllControlOnEdits reports edits. The XML tree is kept from repainting during the
        /// writes.
        /// </summary>
        public void CheckOnEditsXmlPage()
        {
            if (_listElementControls != null && CheckAllControlOnEdits())
            { 
                treeViewXml.BeginUpdate();
                foreach (Control control in _listElementControls)
                {
                    SetElementValueByControl(control, true);
                }
                treeViewXml.EndUpdate();
            }
        }

        public void CheckOnEditsMapPage()
        {
            
        }

        /// <summary>
        /// The order is IN4 text first, then XML controls, then the map page.
        /// </summary>
        public void CheckOnEdits()
        {
            CheckOnEditsIn4Page(true);
            CheckOnEditsXmlPage();
            CheckOnEditsMapPage();
        }

        /// <summary>
        /// Closes all files after CheckOnSavingAllEditedFiles. Yes, No and None let the close go
        /// ahead; any other result, such as Cancel, keeps everything open. Afterwards no context is
        /// current.
        /// </summary>
        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = CheckOnSavingAllEditedFiles();
            if (result == DialogResult.Yes || result == DialogResult.No || result == DialogResult.None)
            {
                this.Update();
                Cursor cursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                // Removing from the last index down keeps the remaining indexes valid during the
                // loop.
                for (int i = treeViewFiles.Nodes.Count - 1; i >= 0; i--)
                    treeViewFiles.Nodes.RemoveAt(i);
                _currentContext = null;

                ShowContext();
                SetButtonEnebles();
                this.Cursor = cursor;
            }
        }

        /// <summary>
        /// Closes the current file, offering to save it first when its IN4 is Edited or its XML is
        /// Edited, Converted or New. The prompt names both files when both are unsaved. Yes saves
        /// and then closes, No closes without saving, and Cancel or a failed save keeps the file
        /// open.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            if (_currentContext != null)
            {
                // CheckOnEdits runs first, so edits still sitting in the text box or the XML
                // controls are reflected in the statuses tested below.
                CheckOnEdits();
                if (_currentContext.XmlStatus == DocumentStatus.Edited || 
                    _currentContext.XmlStatus == DocumentStatus.Converted || 
                    _currentContext.XmlStatus == DocumentStatus.New ||
                    _currentContext.In4Status == DocumentStatus.Edited)
                {
                    if (_currentContext.In4Status == DocumentStatus.Edited &&
                        (_currentContext.XmlStatus == DocumentStatus.Edited ||
                         _currentContext.XmlStatus == DocumentStatus.Converted ||
                         _currentContext.XmlStatus == DocumentStatus.New))
                    {
                        strMessage = "Файли '" + _currentContext.FileNameXml + "'\r\nі '" + _currentContext.FileNameIN4 +
                                     "'\r\nне були збережені.\r\nЗберегти файли?";
                    }
                    else if (_currentContext.In4Status == DocumentStatus.Edited)
                        strMessage = "Зберегти файл '" + _currentContext.FileNameIN4 + "'?";
                    else
                        strMessage = "Зберегти файл '" + _currentContext.FileNameXml + "'?";
                }
                // When nothing is unsaved, no prompt appears and result stays Yes, so the file
                // closes directly.
                DialogResult result = DialogResult.Yes;
                if (strMessage.Length > 0)
                {
                    result = MessageBox.Show(strMessage, AboutBox.AssemblyProduct,
                                             MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        this.Update();
                        Cursor cursor = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;

                        bool Successfully = true;
                        string errMessage = "";
                        // IN4 is saved first; XML is saved only if that succeeded or was not
                        // needed.
                        if (_currentContext.In4Status == DocumentStatus.Edited)
                            Successfully = _currentContext.SaveIn4(ref errMessage);
                        if (Successfully)
                            if (_currentContext.XmlStatus == DocumentStatus.Edited ||
                                _currentContext.XmlStatus == DocumentStatus.Converted ||
                                _currentContext.XmlStatus == DocumentStatus.New)
                                Successfully = _currentContext.SaveXml(ref errMessage);

                        if (!Successfully && errMessage.Length > 0)
                        {
                            MessageBox.Show(errMessage, "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            // Turning the result into Cancel keeps the file open after a failed
                            // save that came with a message.
                            result = DialogResult.Cancel;
                        }
                        this.Cursor = cursor;
                    }
                }

                if (result == DialogResult.Yes || result == DialogResult.No)
                {
                    this.Update();
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    TreeNode tnClose = null;
                    // The node removed is the parent of the IN4 node, or the parent of the XML
                    // node when there is no IN4 node.
                    if (_currentContext.XmlTag is TreeNode)
                        tnClose = _currentContext.XmlTag as TreeNode;
                    if (_currentContext.In4Tag is TreeNode)
                        tnClose = _currentContext.In4Tag as TreeNode;
                    // Nothing is removed if that node has no parent or is not in a tree, but the
                    // cursor is still restored.
                    if (tnClose != null && tnClose.Parent != null && tnClose.TreeView != null)
                    {
                        TreeView tv = tnClose.TreeView;
                        TreeNode tnParent = tnClose.Parent;

                        int index = tv.Nodes.IndexOf(tnParent);
                        tv.Nodes.Remove(tnParent);
                        // The next file in the list becomes current, or the previous one when the
                        // last file was closed. Closing index 2 of three files leaves two, so the
                        // index drops to 1. Closing the only file gives -1 and no current context.
                        if (index >= tv.Nodes.Count)
                            index--;

                        if (index >= 0 && index < tv.Nodes.Count)
                            _currentContext = tv.Nodes[index].Tag as Context;
                        else
                            _currentContext = null;
                        // The new current file's node is selected, so ShowContext reuses it
                        // rather than adding it again (Mono drops the selection on removal).
                        if (_currentContext != null)
                            tv.SelectedNode = tv.Nodes[index];

                        ShowContext();
                        SetButtonEnebles();
                    }
                    this.Cursor = cursor;
                }
            }
        }
        #endregion File_operations

        #region Clear_methods

        /// <summary>
        /// Removes the element labels and editors from panel1, then empties the three lists that
        /// track them. The controls are taken off the panel before the lists are cleared, so none
        /// is left on the panel untracked.
        /// </summary>
        private void ClearXmlControl()
        {
            panel1.SuspendLayout();
        
            lblElementPath.Text = "";
            lblElementAnnotation.Text = "";
            lblElementErrors.Text = "";
            foreach (Label label in _listElementLabels)
                panel1.Controls.Remove(label);
            foreach (Control control in _listElementControls)
                panel1.Controls.Remove(control);
            _listElementLabels.Clear();
            _listElementControls.Clear();
            _listXObjects.Clear();
        
            // Layout is suspended during the removals and then run once with PerformLayout.
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
        }

        public void ClearIn4Page()
        {
            richTextBoxIn4.Clear();
            LoadDataSourceToGrid(gridControlIn4Errors, null);
        }

        public void ClearXmlPage()
        {
            treeViewXml.Nodes.Clear();
            ClearXmlControl();
            LoadDataSourceToGrid(gridControlXmlErrors, null);
        }

        /// <summary>
        /// Empties the map legend and redraws the map and the legend. The geometry error grid gets
        /// an empty list, where the other pages pass null.
        /// </summary>
        public void ClearMapPage()
        {
            gisControl.Legend.Items.Clear();
            gisControl.Invalidate();
            legendControl.Initialize(gisControl.Legend);
            legendControl.Invalidate();

            List<GeometryError> listErrors = new List<GeometryError>();
            LoadDataSourceToGrid(gridControlGeometryErrors, listErrors);
        }

        /// <summary>
        /// Returns the union of the bounding boxes of the current layers that have one, after
        /// applying Scale(1.2). The result is null when there are no layers or no layer has a box.
        /// _currentContext must not be null.
        /// </summary>
        private GeoRectangle GetFullExtent()
        {
            GeoRectangle gr = null;
            GeoLayers layers = this._currentContext.Layers;
            if (layers != null && layers.Layers != null && gr == null)
            {
                foreach (GeoLayer geoLayer in layers.Layers)
                {
                    if (geoLayer.BoundingBox != null)
                    {
                        // The first box starts the rectangle, and each later box is merged into it
                        // with Combine.
                        if (gr == null)
                            gr = new GeoRectangle(geoLayer.BoundingBox);
                        else
                            gr.Combine(geoLayer.BoundingBox);
                    }
                }
                if (gr != null)
                    gr.Scale(1.2);
            }
            return gr;
        }
        #endregion Clear_methods

        #region GisControlEvents
        
        /// <summary>
        /// Keeps the visibility map of the current context's layers in step with the legend
        /// checkboxes. Names not already in LayersOnOff are ignored, and _currentContext must be
        /// set.
        /// </summary>
        private void LegenItemChecked(object sender, LegenItemEventArgs e)
        {
            if (sender is GeoLegendItem && e != null && e.item != null)
            {
                Dictionary<string, bool> dictVisible = _currentContext.LayersOnOff;
                if (dictVisible != null && dictVisible.ContainsKey(e.item.Name))
                    dictVisible[e.item.Name] = e.item.GetChecked();
            }
        }
		#endregion GisControlEvents
    }
}
