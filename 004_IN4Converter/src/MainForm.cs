/*
 * Runs the main window of an IN4-to-XML converter: an IN4 text editor, an XML tree editor and an
 * optional map tab, with one grid of errors for each. Every open file pair is a Context stored in
 * the Tag of a top-level node of treeViewFiles, and _currentContext is the one on screen. The
 * check command validates either the IN4 text or the XML, depending on the selected tab, then
 * loads the errors into the grids and colours the IN4 errors in the editor. The colouring pass
 * shares a set of scan fields, which InitHighlightIn4Error resets before HighlightIn4Error is
 * called once per error. On closing, each context whose statuses show unsaved work is offered for
 * saving, and a failed save stops the close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Resources;
using System.Text;

using RALTAZO.DataProcessing;

using In4ToXmlProcessing;
using IN4Processing;


using log4net;

using log4net.Repository.Hierarchy;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;

using GIS;

using Geometries.Visualization;


using GeometryProcessing;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.BandedGrid;
using DevExpress.XtraEditors;

namespace IN4Converter
{ 
  public partial class MainForm : Form
  {
    /// <summary>
    /// Map and legend are built in code by InitializeMapControls rather than by the designer; a
    /// legend change repaints the map through LegendItemChanged.
    /// </summary>
    GISControl gisControl;
    LegendControl legendControl;

    /// <summary>
    /// The context on screen; null until one is created or opened. The save prompt and the check
    /// command do nothing while it is null.
    /// </summary>
    Context _currentContext;

    bool isErrorsLoaded;

    Dictionary<string, clsGridColumn> ListIn4ErrorsColumns;   
    Dictionary<string, clsGridColumn> ListXmlErrorsColumns;
    Dictionary<string, clsGridColumn> ListGeometryErrorsColumns;
    
    List<XObject> _listXObjects = new List<XObject>(); 
    List<Label> _listElementLabels = new List<Label>();
    List<Control> _listElementControls = new List<Control>();

    ToolStripStatusLabel in4ErrorInfo = new ToolStripStatusLabel();
    ToolStripStatusLabel in4CusorLineInfo = new ToolStripStatusLabel();
    ToolStripStatusLabel in4CusorPositionInfo = new ToolStripStatusLabel();
    ToolStripStatusLabel xmlElementInfo = new ToolStripStatusLabel();
    ToolStripStatusLabel errorsInfo = new ToolStripStatusLabel();
    ToolStripStatusLabel coordinatesInfo = new ToolStripStatusLabel();

    /// <summary>
    /// Scan cursor for HighlightIn4Error: the character offset in allCurrentText where the
    /// zero-based line currentTextLineNumber starts.
    /// </summary>
    int currentTextPosishion;
    int currentTextLineNumber;
    int currentTextLinesCount;
    int currentTextLength;

    /// <summary>
    /// Snapshot of the editor text, so each highlight call searches a string instead of reading
    /// RichTextBox.Text again.
    /// </summary>
    string allCurrentText = "";

    /// <summary>
    /// Set to true by SetXmlEdited each time the XML is marked as edited.
    /// </summary>
    bool IsNewElementEdit;

    string currentConvertingIn4FileName = "";
    int convertedIn4FileCount;
    object convertedLock = new object();

    private IContainer components;
    private MenuStrip mainMenuStrip;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem openToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator;
    private ToolStripMenuItem saveToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem exitToolStripMenuItem;
    private ToolStripMenuItem toolsToolStripMenuItem;
    private ToolStripMenuItem helpToolStripMenuItem;
    private ToolStripMenuItem aboutToolStripMenuItem;
    private ToolStrip mainToolStrip;
    private ToolStripButton openToolStripButton;
    private ToolStripButton saveToolStripButton;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem optionsToolStripMenuItem;
    private SplitContainer splitContainer;
    private TabControl tabControl;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private TabPage tabPage3;
    private RichTextBox richTextBoxIn4;
    private StatusStrip mainStatusStrip;
    private ColumnHeader columnHeader5;
    private ColumnHeader columnHeader6;
    private ColumnHeader columnHeader7;
    private ColumnHeader columnHeader8;
    private ToolStrip toolStripGIS;
    private ToolStripButton toolStripGISButtonZoomIn;
    private ToolStripButton toolStripGISButtonZoomOut;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolStripGISButtonCheckGeometry;
    private SplitContainer splitContainer1;
    private TreeView treeViewFiles;
    private ToolStripMenuItem newXMLToolStripMenuItem;
    private ToolStripButton newXmlToolStripButton;
    private ToolStripButton checkToolStripButton;
    private ToolStripSeparator toolStripSeparator4;
    private SplitContainer splitContainer2;
    private ToolStripButton convertToolStripButton;
    private SplitContainer splitContainer3;
    private TreeView treeViewXml;
    private ImageList imageList1;
    private Button btnReplaceElement;
    private Button btnAddElement;
    private Button btnDeleteElement;
    private Label lblElementPath;
    private Label lblElementName;
    private TextBox tbElementValue;
    private GroupBox gbElementAnnotation;
    private ComboBox cbElementValue;
    private Label lblElementAnnotation;
    private GroupBox gBAttributs;
    private ToolStripSeparator toolStripSeparator7;
    private ToolStripMenuItem closeToolStripMenuItem;
    private RichTextBox richTextBoxIn4Fon;
    private ToolStripButton toolStripGISButtonIn4Map;
    private ToolStripButton toolStripGISButtonXmlMap;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripButton toolStripGISButtonRefresh;
    private ToolStripSeparator toolStripSeparator8;
    private ToolStripButton toolStripGISButtonFullExtent;
    private ToolStripButton saveAllToolStripButton;
    private ToolStripButton convertAllToolStripButton;
    private ToolStripMenuItem closeAllToolStripMenuItem;
    private DateEdit dateElementValue;
    private Label label1;
    private ToolStripMenuItem saveAllToolStripMenuItem;
    private ToolStripMenuItem checkToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripMenuItem convertToolStripMenuItem;
    private ToolStripMenuItem convertAllToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator10;
    private Panel panel1;
    private ComboBoxEdit cbSelectGoToElement;
    private GridControl gridControlIn4Errors;
    private DevExpress.XtraGrid.Views.Grid.GridView gridIn4ErrorsView;
    private GridControl gridControlXmlErrors;
    private DevExpress.XtraGrid.Views.Grid.GridView gridXmlErrorsView;
    private GridControl gridControlGeometryErrors;
    private DevExpress.XtraGrid.Views.Grid.GridView gridGeometryErrorsView;
    private StatusStrip statusStripIn4;
    private StatusStrip statusStripXml;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    private ContextMenuStrip in4TextContextMenuStrip;
    private ToolStripMenuItem tsMenuItemCut;
    private ToolStripMenuItem tsMenuItemCopy;
    private ToolStripMenuItem tsMenuItemPaste;
    private ToolStripMenuItem tsMenuItemDelete;
    private ToolStripSeparator toolStripSeparator6;
    private ToolStripMenuItem tsMenuItemUndo;
    private ToolStripMenuItem tsMenuItemRedo;
    private ToolStripMenuItem tsMenuItemFind;
    private ToolStripSeparator toolStripSeparator11;
    private ToolStripMenuItem saveAsToolStripMenuItem;
    private ComboBoxEdit cbListXSDSchemas;
    private Label label2;
    private MemoEdit lblElementErrors;
    private SplitContainerControl splitContainerControl1;
    private SplitContainerControl splitGISContainer;
    private StatusStrip statusStripGeometry;

    /// <summary>
    /// InitializeComponent has to run first, because the next two calls read the status strip sizes
    /// and add controls to splitGISContainer.
    /// </summary>
    public MainForm()
    {
      InitializeComponent();
      InitializeStatusStrips();

      InitializeMapControls();

      SetButtonEnebles();
      SetBtnEnable();
      
      // When the options turn the map off, the whole map tab page is removed rather than hidden.
      if (!OptionsForm.IsViewMap)
      {
        tabControl.SuspendLayout();
        tabControl.Controls.Remove(tabPage3);
        tabControl.ResumeLayout(false);
      }
      // GridLocalizer.Active is static, so this localizer applies to every DevExpress grid in the
      // process.
      DevExpress.XtraGrid.Localization.GridLocalizer.Active = new LoaderGridLocalizer();
    }

    /// <summary>
    /// Fills the go-to-element combo box once the form is loaded, after the constructor has
    /// finished.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
      LoadSelectGoToElement();
    }
    
    private void InitializeMapControls()
    {
      gisControl = new GIS.GISControl();
      legendControl = new GIS.LegendControl();

      splitGISContainer.Panel1.Controls.Add(legendControl);
      splitGISContainer.Panel2.Controls.Add(gisControl);

      legendControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
      | AnchorStyles.Left)));
      legendControl.Dock = DockStyle.Fill;
      // Toggling a legend item only invalidates the map, so the map redraws with the new legend
      // state on its next paint.
      legendControl.LegenItemChanged += new LegenItemEventHandler(LegendItemChanged);
      
      gisControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
        | AnchorStyles.Left) | AnchorStyles.Right));
      gisControl.Dock = DockStyle.Fill;
      gisControl.MouseMove += new MouseEventHandler(GISControl_MouseMove);
    }

    /// <summary>
    /// Adds the code-created labels to the three status strips. The label widths that depend on a
    /// strip width are worked out once, from the strip size at construction time.
    /// </summary>
    private void InitializeStatusStrips()
    {
      in4ErrorInfo.AutoSize = false;
      // AutoSize is off so that the fixed 100-pixel width holds; Spring lets the error label take
      // whatever space the two cursor labels leave.
      in4ErrorInfo.Size = new System.Drawing.Size(100, statusStripIn4.Height);
      in4ErrorInfo.Alignment = ToolStripItemAlignment.Right;
      in4ErrorInfo.Spring = true;        
      in4ErrorInfo.TextAlign = ContentAlignment.MiddleLeft;
            
      in4CusorPositionInfo.AutoSize = false;
      in4CusorPositionInfo.Size = new System.Drawing.Size(100, statusStripIn4.Height);
      in4CusorPositionInfo.Alignment = ToolStripItemAlignment.Right;
      in4CusorPositionInfo.TextAlign = ContentAlignment.MiddleLeft;
            
      in4CusorLineInfo.AutoSize = false;
      in4CusorLineInfo.Size = new System.Drawing.Size(100, statusStripIn4.Height);
      in4CusorLineInfo.Alignment = ToolStripItemAlignment.Left;
      in4CusorLineInfo.TextAlign = ContentAlignment.MiddleLeft;
      
      statusStripIn4.Items.AddRange(new ToolStripItem[] {in4ErrorInfo, in4CusorLineInfo, in4CusorPositionInfo});

      // Half of the XML strip's width as it is now; this is not recalculated when the form is
      // resized.
      xmlElementInfo.Size = new Size(statusStripXml.Width / 2, statusStripXml.Height);
      xmlElementInfo.Alignment = ToolStripItemAlignment.Right;
      xmlElementInfo.TextAlign = ContentAlignment.MiddleRight;

      statusStripXml.Items.AddRange(new ToolStripItem[] { xmlElementInfo });

      coordinatesInfo.Size = new Size(statusStripGeometry.Width / 2, statusStripGeometry.Height);
      coordinatesInfo.Alignment = ToolStripItemAlignment.Right;
      coordinatesInfo.Spring = true;
      coordinatesInfo.TextAlign = ContentAlignment.MiddleRight;

      errorsInfo.Size = new Size(statusStripGeometry.Width / 2, statusStripGeometry.Height);
      errorsInfo.Alignment = ToolStripItemAlignment.Left;
      errorsInfo.Spring = true; 
      errorsInfo.TextAlign = ContentAlignment.MiddleLeft;
      
      statusStripGeometry.Items.AddRange(new ToolStripItem[] { errorsInfo, coordinatesInfo });
    }

    /// <summary>
    /// Read-only access to the context on screen; it may be null.
    /// </summary>
    public Context Context
    {
      get { return _currentContext; }
    }
    
    /// <summary>
    /// The close is cancelled when the save prompt returns Cancel, either because the user chose
    /// Cancel or because a save failed.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (CheckOnSavingAllEditedFiles() == DialogResult.Cancel)
        e.Cancel = true;
    }
    
    /// <summary>
    /// Returns None when there is no current context or nothing is unsaved, otherwise the dialog
    /// result. Yes saves, No closes without saving, and Cancel is also returned when a save fails.
    /// CheckOnEdits runs before any status is read, so whatever it changes is taken into account.
    /// </summary>
    public DialogResult CheckOnSavingAllEditedFiles()
    {
      DialogResult result = DialogResult.None;

      if (_currentContext != null)
      {
        CheckOnEdits();

        List<string> listEditedFiles = new List<string>();

        // Only top-level nodes are examined, and only those whose Tag is a Context.
        foreach (TreeNode node in treeViewFiles.Nodes)
        {
          if (node.Tag is Context)
          {            
            Context context = node.Tag as Context;
            // An XML that is Converted or New is listed alongside an Edited one; an IN4 file is
            // listed only when it is Edited.
            if (context.XmlStatus == DocumentStatus.Edited || 
                context.XmlStatus == DocumentStatus.Converted ||
                context.XmlStatus == DocumentStatus.New)
            {
              listEditedFiles.Add(context.FileNameXml);
            }
            if (context.In4Status == DocumentStatus.Edited)
            {
              listEditedFiles.Add(context.FileNameIN4);
            }
          }
        }

        if (listEditedFiles.Count > 0)
        {
          StringBuilder message = new StringBuilder();
          foreach (string file in listEditedFiles)
          {
            message.AppendLine(file);
          }
          MessageForm msg = new MessageForm("Зберегти зміни в наступних файлах?",
            message.ToString(), true);
          result = msg.ShowDialog(this);

          // Repaints the form after the dialog closes and before the saves start.
          this.Update();

          if (result == DialogResult.Yes)
          {            
            string errors = "";

            // Second pass, in the same order as the list. The errors string is passed by ref and
            // shared by every context.
            foreach (TreeNode node in treeViewFiles.Nodes)
            {
              if (node.Tag is Context)
              {
                Context context = node.Tag as Context;
                bool isExecute = true;
                
                if (context.XmlStatus == DocumentStatus.Edited ||
                    context.XmlStatus == DocumentStatus.Converted ||
                    context.XmlStatus == DocumentStatus.New)
                {
                  isExecute = context.SaveXml(ref errors);
                }

                // The IN4 file is saved only if the XML save succeeded or was not needed. Example:
                // if the XML save of the second of three contexts fails with a message, its IN4
                // file and the whole third context are left unsaved and the close is cancelled.
                if (isExecute && context.In4Status == DocumentStatus.Edited)
                {
                  isExecute = context.SaveIn4(ref errors);
                  listEditedFiles.Add(context.FileNameIN4);
                }

                // A failed save that produces no error text is passed over silently, and saving
                // goes on with the next context.
                if (!isExecute && errors.Length > 0)
                {
                  MessageBox.Show(errors, "Помилка збереження файлу", MessageBoxButtons.OK, MessageBoxIcon.Error);
                  result = DialogResult.Cancel;                  
                  break;
                }
                
              }
            }
          }
        }        
      }
      
      return result;
    }

    public void LegendItemChanged(object sender, LegenItemEventArgs e)
    {
      gisControl.Invalidate();
    }
            
    /// <summary>
    /// Creates an empty XML document as a new context and makes it the current one.
    /// </summary>
    private void newXmlToolStripButton_Click(object sender, EventArgs e)
    {
      this.Update();
      Cursor currentCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      Context context = new Context();
      // The operation stays New only while CreateNewXml runs and is reset once creation succeeds.
      context.Operation = ContextOperation.New;
      
      string message = "";
      // On failure the new context is dropped and _currentContext stays as it was.
      if (!context.CreateNewXml(ref message, treeViewFiles))
      {
        MessageBox.Show(message, "Помилка створення нового XML файлу", MessageBoxButtons.OK, MessageBoxIcon.Error);
        context = null;
      }
      else
      {
        context.Operation = ContextOperation.None;
        _currentContext = context;

        int errorsCount = 0;
        message = "";
        // The new XML is checked at once, without a progress bar, so that its errors are ready
        // before ShowContext displays it; the count and the return value are ignored.
        context.CheckXmlData(out errorsCount, ref message, null);

        ShowContext();
      }
      this.Cursor = currentCursor;
    }
    
    void InitHighlightIn4Error()
    {
      currentTextPosishion = 0;
      currentTextLineNumber = 0;
      allCurrentText = richTextBoxIn4.Text;
      currentTextLinesCount = richTextBoxIn4.Lines.Count<string>();
      currentTextLength = richTextBoxIn4.TextLength;
    }

    /// <summary>
    /// LineNumber is one-based and Position is a zero-based column. The scan moves forward from the
    /// cached line, so errors sorted by line need only one pass over the text.
    /// </summary>
    void HighlightIn4Error(In4Error in4Error)
    {
      if (in4Error != null)
      {
        // Errors on lines past the end of the text are ignored.
        if (in4Error.LineNumber - 1 < currentTextLinesCount)
        {
          int errorLength = 1;
          int errorLineNumber = in4Error.LineNumber - 1;
          
          if (currentTextLineNumber >= errorLineNumber)
          {
            currentTextPosishion = 0;
            currentTextLineNumber = 0;
          }
          
          int index = 0;
          // RichTextBox text uses a bare newline as its line break, so character offsets here
          // match the offsets used by Select.
          while (currentTextPosishion < currentTextLength && currentTextLineNumber < errorLineNumber)
          {
            index = allCurrentText.IndexOf('\n', currentTextPosishion);
            if (index >= 0)
            {
              currentTextPosishion = index + 1;
              currentTextLineNumber++;
              continue;
            }
            break;
          }
                               
          // By default the highlight runs from the error column to the end of the line.
          int indexOfEndLine = allCurrentText.IndexOf('\n', currentTextPosishion);
          int errorPosition = in4Error.Position;
          if (indexOfEndLine >= 0)
          {
            // When the scan moved during this call, index is the newline that ends the previous
            // line, so lineLength is the line's length plus one. Example: for "ABC" after a
            // newline at 9 and before one at 13, lineLength is 4; Position 3 is moved back to 2,
            // giving a length of 2.
            int lineLength = indexOfEndLine - index;
            if (errorPosition > 0 && errorPosition + 1 == lineLength)
              errorPosition--;
            if (errorPosition < lineLength)
              errorLength = lineLength - errorPosition;
          }
          
          // An explicit ErrorLength can only shorten the default highlight, never make it longer.
          if (in4Error.ErrorLength > 0 && in4Error.ErrorLength < errorLength)
            errorLength = in4Error.ErrorLength;
          
          richTextBoxIn4.Select(currentTextPosishion + errorPosition, errorLength);
          
          // Red marks errors, light pink marks warnings and yellow marks every other type.
          if (in4Error.Type == ErrorType.Error)
          {  
            richTextBoxIn4.SelectionBackColor = Color.Red;
          }
          else if (in4Error.Type == ErrorType.Warning)
          {
            richTextBoxIn4.SelectionBackColor = Color.LightPink;
          }
          else
          {
            richTextBoxIn4.SelectionBackColor = Color.Yellow;
          }          
        }
      }
    }

    /// <summary>
    /// Recolours every IN4 error in the editor and, if a progress bar is given, advances it in
    /// numberOfStepsForLoadingErrors steps spread over the errors.
    /// </summary>
    void ShowErrorsInTextBox(List<Error> listErrors, IProgressBar progressBar,
      int numberOfStepsForLoadingErrors)
    {            
      // Restored at the end, so the Modified flag after the call is the one the box had before,
      // whatever the selection and colour calls did to it.
      bool isModifited = richTextBoxIn4.Modified;
      
      if (listErrors != null && listErrors.Count > 0)
      {        
        // During the recolouring the user sees a static copy of the text while the real box is
        // hidden and disabled.
        richTextBoxIn4Fon.Text = richTextBoxIn4.Text;
        richTextBoxIn4Fon.Enabled = true;
        richTextBoxIn4Fon.Visible = true;
        richTextBoxIn4.Visible = false;
        richTextBoxIn4.Enabled = false;
          
        // Saves the caret selection and the first visible character (the one at the top-left
        // corner), so the view can be restored afterwards.
        int selectedTextStart = richTextBoxIn4.SelectionStart;
        int selectedTextLength = richTextBoxIn4.SelectionLength;

        int selectTextStart = richTextBoxIn4.GetCharIndexFromPosition(new Point(1, 1));
        int selectTextLineNumber = richTextBoxIn4.GetLineFromCharIndex(selectTextStart);
          
        // Wipes all earlier highlights to white before any new ones are applied.
        richTextBoxIn4.SelectAll();
        richTextBoxIn4.SelectionBackColor = Color.White;
        richTextBoxIn4.DeselectAll();

        int partOfError = 0;
        int stepForEachPartOfErrors = 0;
        bool isAdditionStepProcessing = false;
        // partOfError is the number of errors per progress step. Example: 30 errors over 10 steps
        // give 3 errors per step. With fewer errors than steps, each error advances several steps:
        // 4 errors over 10 steps advance 2 steps each.
        if (progressBar != null && numberOfStepsForLoadingErrors > 0)
        {
          partOfError = listErrors.Count / numberOfStepsForLoadingErrors;
          if (listErrors.Count > numberOfStepsForLoadingErrors && listErrors.Count % numberOfStepsForLoadingErrors > 0)
            isAdditionStepProcessing = true;
          stepForEachPartOfErrors = 1;
          if (partOfError == 0)
          { 
            partOfError = 1;
            stepForEachPartOfErrors = numberOfStepsForLoadingErrors / listErrors.Count;
          }
        }

        // Counting in the loop uses list indexes, but the bar only moves on entries that are
        // In4Error.
        InitHighlightIn4Error();
        
        for (int i = 0; i < listErrors.Count; i++)
        {
          In4Error in4Error = listErrors[i] as In4Error;
          if (in4Error != null)
          {            
            HighlightIn4Error(in4Error);
            if (progressBar != null && numberOfStepsForLoadingErrors > 0)
            {
              if ((i + 1) % partOfError == 0)
              {                
                for (int j = 0; j < stepForEachPartOfErrors; j++)
                  progressBar.ProcessStepIncrement();
              }
            }
          }
        }

        richTextBoxIn4.DeselectAll();
        richTextBoxIn4.SelectionBackColor = Color.White;

        // If the view had been scrolled, the caret goes back to the first visible character;
        // otherwise the original selection is restored.
        if (selectTextLineNumber > 0)
          richTextBoxIn4.SelectionStart = selectTextStart;
        else  
        {     
          richTextBoxIn4.SelectionStart = selectedTextStart;
          richTextBoxIn4.SelectionLength = selectedTextLength;
        }

        // One extra group of steps makes up for the remainder left when the errors do not divide
        // evenly into the steps.
        if (isAdditionStepProcessing && progressBar != null
          && numberOfStepsForLoadingErrors > 0)
        {
          for (int i = 0; i < stepForEachPartOfErrors; i++)
            progressBar.ProcessStepIncrement();
        }
        
        richTextBoxIn4.Enabled = true;
        richTextBoxIn4.Visible = true;
        richTextBoxIn4Fon.Visible = false;
        richTextBoxIn4Fon.Enabled = false;
      }
      else
      {
        richTextBoxIn4.SelectAll();
        richTextBoxIn4.SelectionBackColor = Color.White;
        richTextBoxIn4.DeselectAll();
      }

      // Setting the flag back to its saved value keeps the highlighting from counting as a text
      // edit.
      richTextBoxIn4.Modified = isModifited;
    }

    /// <summary>
    /// Fills the IN4 error grid and highlights the errors, with no progress bar, or clears the grid
    /// when there is nothing to show.
    /// </summary>
    private void ShowIn4Errors(IProgressBar progressBar, int numberOfStepsForLoadingErrors)
    {
      if (_currentContext != null && _currentContext.In4Document != null && _currentContext.In4Document.ListErrors != null)
      {
        LoadDataSourceToGrid(gridControlIn4Errors, _currentContext.In4Document.ListErrors);
        ShowErrorsInTextBox(_currentContext.In4Document.ListErrors, null, 0);
        // Clears the undo history so that Undo does not step back through the highlight changes.
        richTextBoxIn4.ClearUndo();
      }
      else
        LoadDataSourceToGrid(gridControlIn4Errors, null);
    }

    private void ShowXmlErrors()
    {
      if (_currentContext != null && _currentContext.XmlProcessingData != null && _currentContext.XmlProcessingData.ListXmlError != null)
        LoadDataSourceToGrid(gridControlXmlErrors, _currentContext.XmlProcessingData.ListXmlError);
      else
        LoadDataSourceToGrid(gridControlXmlErrors, null);
    }

    /// <summary>
    /// An empty geometry error list clears the grid, just as a null one does.
    /// </summary>
    private void ShowGeometryErrorsList()
    {
      if (_currentContext != null && _currentContext.GeometryErrors != null && 
        _currentContext.GeometryErrors.Count > 0)
      {
        LoadDataSourceToGrid(gridControlGeometryErrors, _currentContext.GeometryErrors);
      }
      else
        LoadDataSourceToGrid(gridControlGeometryErrors, null);
    }

    private void richTextBoxIn4_Leave(object sender, EventArgs e)
    {
      CheckOnEditsIn4Page(true);
    }

    private void richTextBoxIn4_TextChanged(object sender, EventArgs e)
    {      
    }

    private void richTextBoxIn4_KeyPress(object sender, KeyPressEventArgs e)
    {
      CheckOnEditsIn4Page(false);
    }

    private void richTextBoxIn4_SelectionChanged(object sender, EventArgs e)
    {
      int currentPosition = richTextBoxIn4.SelectionStart;
      int lineNumber = richTextBoxIn4.GetLineFromCharIndex(currentPosition);
      int startLinePosition = richTextBoxIn4.GetFirstCharIndexFromLine(lineNumber);
      
      string strLineNumber = (++lineNumber).ToString();
      string strPosition = (currentPosition - startLinePosition + 1).ToString();

      in4CusorLineInfo.Text = "Рядок : " + strLineNumber;
      in4CusorPositionInfo.Text = "Позиція : " + strPosition;
    }

    /// <summary>
    /// Marks the current XML as edited and adds an asterisk to its tree node; nothing happens when
    /// XmlStatus is None.
    /// </summary>
    private void SetXmlEdited()
    {
      if (_currentContext != null && _currentContext.XmlStatus != DocumentStatus.None)
      {
        _currentContext.XmlStatus = DocumentStatus.Edited;
        if (_currentContext.XmlTag is TreeNode)
        {
          ((TreeNode)_currentContext.XmlTag).Text = "XML*";
        }
        SetButtonEnebles();
        IsNewElementEdit = true;
      }
    }
    
    private void checkToolStripMenuItem_Click(object sender, EventArgs e)
    {
      checkToolStripButton_Click(sender, e);
    }

    /// <summary>
    /// Checks the IN4 text when the first tab is selected, or the XML when the second is, and
    /// reports the number of errors.
    /// </summary>
    private void checkToolStripButton_Click(object sender, EventArgs e)
    {
      if (_currentContext == null)
        return;

      // Held in a local because dialogs and the progress window can run while the check is going
      // on; the views are refreshed only if this context is still the current one.
      Context current = _currentContext;
      current.Operation = ContextOperation.Check;
      this.Update();

      Cursor currentCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      
      int errorsCount = 0;
      string message = "";

      // Tab index 0 is the IN4 editor. Its pending edits are applied before the check.
      if (tabControl.SelectedIndex == 0 && current.In4Status != DocumentStatus.None)
      {
        CheckOnEditsIn4Page(true);

        ProgressBar progress = null;
        bool isDetailProcessing = false;
        int numberOfStepsForLoadingErrors = 0;
        // A progress window is shown only for IN4 text longer than 100000 characters, with 20
        // extra steps per 100000 characters. Example: 250000 characters give 50 steps.
        if (current.In4Text != null && current.In4Text.Length > 100000)
        {
          isDetailProcessing = true;
          numberOfStepsForLoadingErrors = 0;
          numberOfStepsForLoadingErrors = (int)(20.0 * current.In4Text.Length / 100000.0);
        }

        if (isDetailProcessing)
        {
          progress = new ProgressBar();
          progress.Show(this);
          progress.ProcessMessage = "Перевірка файлу '" + current.FileNameIN4 + "'";
          
          SetButtonEnebles();

          progress.AdditionalProcessStep = numberOfStepsForLoadingErrors;
        }

        // On failure the errors are still shown, and a detail dialog follows only when there is a
        // message.
        if (!current.CheckIn4Data(out errorsCount, ref message, progress))
        {          
          if (current == _currentContext)
            ShowIn4Errors(progress, numberOfStepsForLoadingErrors);
          
          if (progress != null && progress.Visible)
            progress.Hide();

          this.Update();

          if (message.Length > 0)
          {
            MessageForm msg = new MessageForm("Помилка перевірки файлу", message, false);
            msg.ShowDialog(this);
          }
        }
        else
        {
          if (current == _currentContext)
            ShowIn4Errors(progress, numberOfStepsForLoadingErrors);

          if (progress != null && progress.Visible)
            progress.Hide();

          this.Update();
          MessageBox.Show(this, string.Format("Перевірка закінчена. Помилок - {0}", errorsCount), "Інформація",
            MessageBoxButtons.OK, MessageBoxIcon.Information);

          // IsIn4Checked is set only when the check succeeds.
          current.IsIn4Checked = true;
        }
      }

      // Tab index 1 is the XML editor. The size test uses the root's Value, which is the joined
      // text of all its descendant text nodes.
      if (tabControl.SelectedIndex == 1 && current.XmlStatus != DocumentStatus.None)
      {
        ProgressBar progress = null;
        bool isDetailProcessing = false;

        if (current.XmlDocument != null && current.XmlDocument.Root != null &&
             current.XmlDocument.Root.Value.Length > 100000)
        {
          isDetailProcessing = true;
        }

        if (isDetailProcessing)
        {
          progress = new ProgressBar();
          progress.ProcessMessage = "Перевірка файлу '" + _currentContext.FileNameXml + "'";
          progress.Show(this);
          SetButtonEnebles();
        }

        // Pending XML edits are saved before the check so that it runs on the latest data.
        SaveXmlEditsIdNeed();

        if (!current.CheckXmlData(out errorsCount, ref message, progress))
        {
          if (progress != null && progress.Visible)
            progress.Hide();

          this.Update();
          
          if (current == _currentContext)
            ShowXmlErrors();

          if (message != null && message.Length > 0)
          {
            MessageForm msg = new MessageForm("Помилка перевірки файлу", message, false);
            msg.ShowDialog(this);
          }
        }
        else
        {
          if (progress != null && progress.Visible)
            progress.Hide();
          
          this.Update();

          // Tree icons are reset only after a successful check of the context that is still on
          // screen.
          if (current == _currentContext)
          {
            ShowXmlErrors();
            ResetTreeViewXmlImageKeys();
          }
          MessageBox.Show(this, string.Format("Перевірка закінчена. Помилок - {0}", errorsCount), "Інформація",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // The schema list is reloaded after every XML check, whether or not it passed.
        LoadXSDSchemas();
      }

      // Resets the operation on the context that was checked, even if another context is now
      // current; the buttons are refreshed only for the context on screen.
      current.Operation = ContextOperation.None;
      if (current == _currentContext)
        SetButtonEnebles();

      this.Cursor = currentCursor;
    }
  }
}
