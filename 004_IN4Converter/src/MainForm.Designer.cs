namespace IN4Converter
{
    partial class MainForm
    {
        #region Код, автоматично створений конструктором форм Windows

        /// <summary>
        /// Метод для підтримки конструктора — не змінюйте вміст цього методу в редакторі коду.
        /// Поля елементів оголошено в MainForm.cs, Dispose — у MainForm.MapMenusAndGrids.cs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.convertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.newXmlToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.checkToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.convertToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.convertAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeViewFiles = new System.Windows.Forms.TreeView();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.richTextBoxIn4 = new System.Windows.Forms.RichTextBox();
            this.in4TextContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuItemUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuItemFind = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBoxIn4Fon = new System.Windows.Forms.RichTextBox();
            this.gridControlIn4Errors = new DevExpress.XtraGrid.GridControl();
            this.gridIn4ErrorsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.statusStripIn4 = new System.Windows.Forms.StatusStrip();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.cbListXSDSchemas = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSelectGoToElement = new DevExpress.XtraEditors.ComboBoxEdit();
            this.treeViewXml = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lblElementPath = new System.Windows.Forms.Label();
            this.btnAddElement = new System.Windows.Forms.Button();
            this.btnDeleteElement = new System.Windows.Forms.Button();
            this.btnReplaceElement = new System.Windows.Forms.Button();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gBAttributs = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblElementName = new System.Windows.Forms.Label();
            this.tbElementValue = new System.Windows.Forms.TextBox();
            this.cbElementValue = new System.Windows.Forms.ComboBox();
            this.dateElementValue = new DevExpress.XtraEditors.DateEdit();
            this.gbElementAnnotation = new System.Windows.Forms.GroupBox();
            this.lblElementAnnotation = new System.Windows.Forms.Label();
            this.lblElementErrors = new DevExpress.XtraEditors.MemoEdit();
            this.gridControlXmlErrors = new DevExpress.XtraGrid.GridControl();
            this.gridXmlErrorsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.statusStripXml = new System.Windows.Forms.StatusStrip();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.splitGISContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlGeometryErrors = new DevExpress.XtraGrid.GridControl();
            this.gridGeometryErrorsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.statusStripGeometry = new System.Windows.Forms.StatusStrip();
            this.toolStripGIS = new System.Windows.Forms.ToolStrip();
            this.toolStripGISButtonIn4Map = new System.Windows.Forms.ToolStripButton();
            this.toolStripGISButtonXmlMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripGISButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripGISButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripGISButtonFullExtent = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripGISButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripGISButtonCheckGeometry = new System.Windows.Forms.ToolStripButton();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.mainMenuStrip.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.in4TextContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIn4Errors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridIn4ErrorsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            this.gBAttributs.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbElementAnnotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlXmlErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridXmlErrorsView)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.splitGISContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlGeometryErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGeometryErrorsView)).BeginInit();
            this.toolStripGIS.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(1024, 24);
            this.mainMenuStrip.TabIndex = 0;
            this.mainMenuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.newXMLToolStripMenuItem,
            this.toolStripSeparator,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.toolStripSeparator7,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.fileToolStripMenuItem.Text = "&Файл";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.openToolStripMenuItem.Text = "&Відкрити...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // newXMLToolStripMenuItem
            // 
            this.newXMLToolStripMenuItem.Image = global::IN4Converter.Properties.Resources.NewDocumentHS;
            this.newXMLToolStripMenuItem.Name = "newXMLToolStripMenuItem";
            this.newXMLToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newXMLToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.newXMLToolStripMenuItem.Text = "&Новий XML";
            this.newXMLToolStripMenuItem.Click += new System.EventHandler(this.newXmlToolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(207, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.saveToolStripMenuItem.Text = "&Зберегти";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.saveAsToolStripMenuItem.Text = "Зберегти &як...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.saveAllToolStripMenuItem.Text = "Зберегти в&се";
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(207, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.closeToolStripMenuItem.Text = "За&крити";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.closeAllToolStripMenuItem.Text = "Закрити вс&і";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.closeAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(207, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.exitToolStripMenuItem.Text = "Ви&хід";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkToolStripMenuItem,
            this.toolStripSeparator9,
            this.convertToolStripMenuItem,
            this.convertAllToolStripMenuItem,
            this.toolStripSeparator10,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.toolsToolStripMenuItem.Text = "&Сервіс";
            // 
            // checkToolStripMenuItem
            // 
            this.checkToolStripMenuItem.Name = "checkToolStripMenuItem";
            this.checkToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.checkToolStripMenuItem.Text = "&Перевірити";
            this.checkToolStripMenuItem.Click += new System.EventHandler(this.checkToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(207, 6);
            // 
            // convertToolStripMenuItem
            // 
            this.convertToolStripMenuItem.Name = "convertToolStripMenuItem";
            this.convertToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.convertToolStripMenuItem.Text = "&Конвертувати";
            this.convertToolStripMenuItem.Click += new System.EventHandler(this.convertToolStripMenuItem_Click);
            // 
            // convertAllToolStripMenuItem
            // 
            this.convertAllToolStripMenuItem.Name = "convertAllToolStripMenuItem";
            this.convertAllToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.convertAllToolStripMenuItem.Text = "Конвертувати &все";
            this.convertAllToolStripMenuItem.Click += new System.EventHandler(this.convertAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(207, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(210, 22);
            this.optionsToolStripMenuItem.Text = "&Налаштування...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
            this.helpToolStripMenuItem.Text = "&Довідка";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "&Про програму...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripButton,
            this.newXmlToolStripButton,
            this.saveToolStripButton,
            this.saveAllToolStripButton,
            this.toolStripSeparator3,
            this.checkToolStripButton,
            this.toolStripSeparator4,
            this.convertToolStripButton,
            this.convertAllToolStripButton});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 24);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(1024, 25);
            this.mainToolStrip.TabIndex = 1;
            this.mainToolStrip.Text = "toolStrip1";
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(60, 22);
            this.openToolStripButton.Text = "Відкрити";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // newXmlToolStripButton
            // 
            this.newXmlToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newXmlToolStripButton.Name = "newXmlToolStripButton";
            this.newXmlToolStripButton.Size = new System.Drawing.Size(70, 22);
            this.newXmlToolStripButton.Text = "Новий XML";
            this.newXmlToolStripButton.Click += new System.EventHandler(this.newXmlToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(60, 22);
            this.saveToolStripButton.Text = "Зберегти";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAllToolStripButton
            // 
            this.saveAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveAllToolStripButton.Name = "saveAllToolStripButton";
            this.saveAllToolStripButton.Size = new System.Drawing.Size(80, 22);
            this.saveAllToolStripButton.Text = "Зберегти все";
            this.saveAllToolStripButton.Click += new System.EventHandler(this.saveAllToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // checkToolStripButton
            // 
            this.checkToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.checkToolStripButton.Name = "checkToolStripButton";
            this.checkToolStripButton.Size = new System.Drawing.Size(70, 22);
            this.checkToolStripButton.Text = "Перевірити";
            this.checkToolStripButton.Click += new System.EventHandler(this.checkToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // convertToolStripButton
            // 
            this.convertToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.convertToolStripButton.Name = "convertToolStripButton";
            this.convertToolStripButton.Size = new System.Drawing.Size(80, 22);
            this.convertToolStripButton.Text = "Конвертувати";
            this.convertToolStripButton.Click += new System.EventHandler(this.convertToolStripButton_Click);
            // 
            // convertAllToolStripButton
            // 
            this.convertAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.convertAllToolStripButton.Name = "convertAllToolStripButton";
            this.convertAllToolStripButton.Size = new System.Drawing.Size(100, 22);
            this.convertAllToolStripButton.Text = "Конвертувати все";
            this.convertAllToolStripButton.Click += new System.EventHandler(this.convertAllToolStripButton_Click);
            // 
            // mainStatusStrip
            // 
            this.mainStatusStrip.Location = new System.Drawing.Point(0, 698);
            this.mainStatusStrip.Name = "mainStatusStrip";
            this.mainStatusStrip.Size = new System.Drawing.Size(1024, 22);
            this.mainStatusStrip.TabIndex = 3;
            this.mainStatusStrip.Text = "statusStrip1";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 49);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeViewFiles);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.splitContainer.Size = new System.Drawing.Size(1024, 649);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.TabIndex = 2;
            // 
            // treeViewFiles
            // 
            this.treeViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewFiles.Location = new System.Drawing.Point(0, 0);
            this.treeViewFiles.Name = "treeViewFiles";
            this.treeViewFiles.ShowNodeToolTips = true;
            this.treeViewFiles.Size = new System.Drawing.Size(200, 649);
            this.treeViewFiles.TabIndex = 0;
            this.treeViewFiles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFiles_AfterSelect);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(820, 649);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Deselected);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer1);
            this.tabPage1.Controls.Add(this.statusStripIn4);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(812, 623);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "IN4";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.richTextBoxIn4);
            this.splitContainer1.Panel1.Controls.Add(this.richTextBoxIn4Fon);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridControlIn4Errors);
            this.splitContainer1.Size = new System.Drawing.Size(812, 601);
            this.splitContainer1.SplitterDistance = 420;
            this.splitContainer1.TabIndex = 0;
            // 
            // richTextBoxIn4
            // 
            this.richTextBoxIn4.ContextMenuStrip = this.in4TextContextMenuStrip;
            this.richTextBoxIn4.DetectUrls = false;
            this.richTextBoxIn4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxIn4.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.richTextBoxIn4.HideSelection = false;
            this.richTextBoxIn4.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxIn4.Name = "richTextBoxIn4";
            this.richTextBoxIn4.Size = new System.Drawing.Size(812, 420);
            this.richTextBoxIn4.TabIndex = 0;
            this.richTextBoxIn4.Text = "";
            this.richTextBoxIn4.WordWrap = false;
            this.richTextBoxIn4.SelectionChanged += new System.EventHandler(this.richTextBoxIn4_SelectionChanged);
            this.richTextBoxIn4.TextChanged += new System.EventHandler(this.richTextBoxIn4_TextChanged);
            this.richTextBoxIn4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTextBoxIn4_KeyPress);
            this.richTextBoxIn4.Leave += new System.EventHandler(this.richTextBoxIn4_Leave);
            // 
            // in4TextContextMenuStrip
            // 
            this.in4TextContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMenuItemCut,
            this.tsMenuItemCopy,
            this.tsMenuItemPaste,
            this.tsMenuItemDelete,
            this.toolStripSeparator6,
            this.tsMenuItemUndo,
            this.tsMenuItemRedo,
            this.toolStripSeparator11,
            this.tsMenuItemFind});
            this.in4TextContextMenuStrip.Name = "in4TextContextMenuStrip";
            this.in4TextContextMenuStrip.Size = new System.Drawing.Size(180, 170);
            this.in4TextContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.in4TextContextMenuStrip_Opening);
            // 
            // tsMenuItemCut
            // 
            this.tsMenuItemCut.Image = global::IN4Converter.Properties.Resources.CutHS;
            this.tsMenuItemCut.Name = "tsMenuItemCut";
            this.tsMenuItemCut.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemCut.Text = "Вирізати";
            this.tsMenuItemCut.Click += new System.EventHandler(this.tsMenuItemCut_Click);
            // 
            // tsMenuItemCopy
            // 
            this.tsMenuItemCopy.Image = global::IN4Converter.Properties.Resources.CopyHS;
            this.tsMenuItemCopy.Name = "tsMenuItemCopy";
            this.tsMenuItemCopy.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemCopy.Text = "Копіювати";
            this.tsMenuItemCopy.Click += new System.EventHandler(this.tsMenuItemCopy_Click);
            // 
            // tsMenuItemPaste
            // 
            this.tsMenuItemPaste.Image = global::IN4Converter.Properties.Resources.PasteHS;
            this.tsMenuItemPaste.Name = "tsMenuItemPaste";
            this.tsMenuItemPaste.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemPaste.Text = "Вставити";
            this.tsMenuItemPaste.Click += new System.EventHandler(this.tsMenuItemPaste_Click);
            // 
            // tsMenuItemDelete
            // 
            this.tsMenuItemDelete.Image = global::IN4Converter.Properties.Resources.DeleteHS;
            this.tsMenuItemDelete.Name = "tsMenuItemDelete";
            this.tsMenuItemDelete.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemDelete.Text = "Видалити";
            this.tsMenuItemDelete.Click += new System.EventHandler(this.tsMenuItemDelete_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(176, 6);
            // 
            // tsMenuItemUndo
            // 
            this.tsMenuItemUndo.Image = global::IN4Converter.Properties.Resources.Edit_UndoHS;
            this.tsMenuItemUndo.Name = "tsMenuItemUndo";
            this.tsMenuItemUndo.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemUndo.Text = "Скасувати";
            this.tsMenuItemUndo.Click += new System.EventHandler(this.tsMenuItemUndo_Click);
            // 
            // tsMenuItemRedo
            // 
            this.tsMenuItemRedo.Image = global::IN4Converter.Properties.Resources.Edit_RedoHS;
            this.tsMenuItemRedo.Name = "tsMenuItemRedo";
            this.tsMenuItemRedo.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemRedo.Text = "Повторити";
            this.tsMenuItemRedo.Click += new System.EventHandler(this.tsMenuItemRedo_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(176, 6);
            // 
            // tsMenuItemFind
            // 
            this.tsMenuItemFind.Image = global::IN4Converter.Properties.Resources.FindHS;
            this.tsMenuItemFind.Name = "tsMenuItemFind";
            this.tsMenuItemFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.tsMenuItemFind.Size = new System.Drawing.Size(179, 22);
            this.tsMenuItemFind.Text = "Знайти...";
            this.tsMenuItemFind.Click += new System.EventHandler(this.tsMenuItemFind_Click);
            // 
            // richTextBoxIn4Fon
            // 
            this.richTextBoxIn4Fon.DetectUrls = false;
            this.richTextBoxIn4Fon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxIn4Fon.Enabled = false;
            this.richTextBoxIn4Fon.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.richTextBoxIn4Fon.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxIn4Fon.Name = "richTextBoxIn4Fon";
            this.richTextBoxIn4Fon.Size = new System.Drawing.Size(812, 420);
            this.richTextBoxIn4Fon.TabIndex = 1;
            this.richTextBoxIn4Fon.Text = "";
            this.richTextBoxIn4Fon.Visible = false;
            this.richTextBoxIn4Fon.WordWrap = false;
            this.richTextBoxIn4Fon.Leave += new System.EventHandler(this.richTextBoxIn4Fon_Leave);
            // 
            // gridControlIn4Errors
            // 
            this.gridControlIn4Errors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlIn4Errors.Location = new System.Drawing.Point(0, 0);
            this.gridControlIn4Errors.MainView = this.gridIn4ErrorsView;
            this.gridControlIn4Errors.Name = "gridControlIn4Errors";
            this.gridControlIn4Errors.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1});
            this.gridControlIn4Errors.Size = new System.Drawing.Size(812, 177);
            this.gridControlIn4Errors.TabIndex = 0;
            this.gridControlIn4Errors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridIn4ErrorsView});
            // 
            // gridIn4ErrorsView
            // 
            this.gridIn4ErrorsView.GridControl = this.gridControlIn4Errors;
            this.gridIn4ErrorsView.DoubleClick += new System.EventHandler(this.gridIn4ErrorsView_DoubleClick);
            this.gridIn4ErrorsView.Layout += new System.EventHandler(this.gridIn4ErrorsView_Layout);
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // statusStripIn4
            // 
            this.statusStripIn4.AutoSize = false;
            this.statusStripIn4.Location = new System.Drawing.Point(0, 601);
            this.statusStripIn4.Name = "statusStripIn4";
            this.statusStripIn4.Size = new System.Drawing.Size(812, 22);
            this.statusStripIn4.SizingGrip = false;
            this.statusStripIn4.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer2);
            this.tabPage2.Controls.Add(this.statusStripXml);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(812, 623);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "XML";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gridControlXmlErrors);
            this.splitContainer2.Size = new System.Drawing.Size(812, 601);
            this.splitContainer2.SplitterDistance = 420;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.label2);
            this.splitContainer3.Panel1.Controls.Add(this.cbListXSDSchemas);
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel1.Controls.Add(this.cbSelectGoToElement);
            this.splitContainer3.Panel1.Controls.Add(this.treeViewXml);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.lblElementPath);
            this.splitContainer3.Panel2.Controls.Add(this.btnAddElement);
            this.splitContainer3.Panel2.Controls.Add(this.btnDeleteElement);
            this.splitContainer3.Panel2.Controls.Add(this.btnReplaceElement);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainerControl1);
            this.splitContainer3.Size = new System.Drawing.Size(812, 420);
            this.splitContainer3.SplitterDistance = 350;
            this.splitContainer3.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "Схема XSD:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbListXSDSchemas
            // 
            this.cbListXSDSchemas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbListXSDSchemas.Location = new System.Drawing.Point(96, 3);
            this.cbListXSDSchemas.Name = "cbListXSDSchemas";
            this.cbListXSDSchemas.Size = new System.Drawing.Size(251, 21);
            this.cbListXSDSchemas.TabIndex = 1;
            this.cbListXSDSchemas.SelectedIndexChanged += new System.EventHandler(this.cbListXSDSchemas_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 21);
            this.label1.TabIndex = 2;
            this.label1.Text = "Перейти до:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSelectGoToElement
            // 
            this.cbSelectGoToElement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelectGoToElement.Enabled = false;
            this.cbSelectGoToElement.Location = new System.Drawing.Point(96, 29);
            this.cbSelectGoToElement.Name = "cbSelectGoToElement";
            this.cbSelectGoToElement.Size = new System.Drawing.Size(251, 21);
            this.cbSelectGoToElement.TabIndex = 3;
            this.cbSelectGoToElement.SelectedIndexChanged += new System.EventHandler(this.cbSelectGoToElement_SelectedIndexChanged);
            // 
            // treeViewXml
            // 
            this.treeViewXml.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewXml.HideSelection = false;
            this.treeViewXml.ImageIndex = 0;
            this.treeViewXml.ImageList = this.imageList1;
            this.treeViewXml.Location = new System.Drawing.Point(0, 55);
            this.treeViewXml.Name = "treeViewXml";
            this.treeViewXml.SelectedImageIndex = 0;
            this.treeViewXml.Size = new System.Drawing.Size(350, 365);
            this.treeViewXml.TabIndex = 4;
            this.treeViewXml.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeViewXml_AfterCollapse);
            this.treeViewXml.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewXml_AfterExpand);
            this.treeViewXml.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewXml_BeforeSelect);
            this.treeViewXml.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewXml_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "XPfolder_closed.bmp");
            this.imageList1.Images.SetKeyName(1, "XPfolder_Open.bmp");
            this.imageList1.Images.SetKeyName(2, "Error.bmp");
            this.imageList1.Images.SetKeyName(3, "OpenFolder.bmp");
            this.imageList1.Images.SetKeyName(4, "Record.bmp");
            this.imageList1.Images.SetKeyName(5, "Critical.bmp");
            this.imageList1.Images.SetKeyName(6, "Warning.bmp");
            this.imageList1.Images.SetKeyName(7, "VSFolder_open.bmp");
            this.imageList1.Images.SetKeyName(8, "VSFolder_closed.bmp");
            this.imageList1.Images.SetKeyName(9, "VSObject_Text.bmp");
            this.imageList1.Images.SetKeyName(10, "VSObject_Attribute.bmp");
            this.imageList1.Images.SetKeyName(11, "VSObject_Comment.bmp");
            this.imageList1.Images.SetKeyName(12, "CriticalSelected.bmp");
            this.imageList1.Images.SetKeyName(13, "ErrorSelected.bmp");
            this.imageList1.Images.SetKeyName(14, "OpenFolderSelected.bmp");
            this.imageList1.Images.SetKeyName(15, "RecordSelected.bmp");
            this.imageList1.Images.SetKeyName(16, "VSFolder_closedSelected.bmp");
            this.imageList1.Images.SetKeyName(17, "VSFolder_openSelected.bmp");
            this.imageList1.Images.SetKeyName(18, "VSObject_AttributeSelected.bmp");
            this.imageList1.Images.SetKeyName(19, "VSObject_CommentSelected.bmp");
            this.imageList1.Images.SetKeyName(20, "VSObject_TextSelected.bmp");
            this.imageList1.Images.SetKeyName(21, "WarningSelected.bmp");
            this.imageList1.Images.SetKeyName(22, "XPfolder_closedSelected.bmp");
            this.imageList1.Images.SetKeyName(23, "XPfolder_OpenSelected.bmp");
            this.imageList1.Images.SetKeyName(24, "VSObject_DocumentType.bmp");
            this.imageList1.Images.SetKeyName(25, "VSObject_ProcessingInstruction.bmp");
            this.imageList1.Images.SetKeyName(26, "VSObject_DocumentTypeSelected.bmp");
            this.imageList1.Images.SetKeyName(27, "VSObject_ProcessingInstructionSelected.bmp");
            // 
            // lblElementPath
            // 
            this.lblElementPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblElementPath.AutoEllipsis = true;
            this.lblElementPath.Location = new System.Drawing.Point(3, 3);
            this.lblElementPath.Name = "lblElementPath";
            this.lblElementPath.Size = new System.Drawing.Size(452, 21);
            this.lblElementPath.TabIndex = 0;
            this.lblElementPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAddElement
            // 
            this.btnAddElement.Enabled = false;
            this.btnAddElement.Location = new System.Drawing.Point(3, 27);
            this.btnAddElement.Name = "btnAddElement";
            this.btnAddElement.Size = new System.Drawing.Size(100, 23);
            this.btnAddElement.TabIndex = 1;
            this.btnAddElement.Text = "Додати";
            this.btnAddElement.UseVisualStyleBackColor = true;
            this.btnAddElement.Click += new System.EventHandler(this.btnAddElement_Click);
            // 
            // btnDeleteElement
            // 
            this.btnDeleteElement.Enabled = false;
            this.btnDeleteElement.Location = new System.Drawing.Point(109, 27);
            this.btnDeleteElement.Name = "btnDeleteElement";
            this.btnDeleteElement.Size = new System.Drawing.Size(100, 23);
            this.btnDeleteElement.TabIndex = 2;
            this.btnDeleteElement.Text = "Видалити";
            this.btnDeleteElement.UseVisualStyleBackColor = true;
            this.btnDeleteElement.Click += new System.EventHandler(this.btnDeleteElement_Click);
            // 
            // btnReplaceElement
            // 
            this.btnReplaceElement.Enabled = false;
            this.btnReplaceElement.Location = new System.Drawing.Point(215, 27);
            this.btnReplaceElement.Name = "btnReplaceElement";
            this.btnReplaceElement.Size = new System.Drawing.Size(100, 23);
            this.btnReplaceElement.TabIndex = 3;
            this.btnReplaceElement.Text = "Замінити";
            this.btnReplaceElement.UseVisualStyleBackColor = true;
            this.btnReplaceElement.Click += new System.EventHandler(this.btnReplaceElement_Click);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 55);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerControl1.Panel1.Controls.Add(this.gBAttributs);
            this.splitContainerControl1.Panel2.Controls.Add(this.gbElementAnnotation);
            this.splitContainerControl1.Size = new System.Drawing.Size(458, 365);
            this.splitContainerControl1.SplitterDistance = 230;
            this.splitContainerControl1.TabIndex = 4;
            // 
            // gBAttributs
            // 
            this.gBAttributs.Controls.Add(this.panel1);
            this.gBAttributs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBAttributs.Location = new System.Drawing.Point(0, 0);
            this.gBAttributs.Name = "gBAttributs";
            this.gBAttributs.Size = new System.Drawing.Size(458, 230);
            this.gBAttributs.TabIndex = 0;
            this.gBAttributs.TabStop = false;
            this.gBAttributs.Text = "Значення";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.lblElementName);
            this.panel1.Controls.Add(this.tbElementValue);
            this.panel1.Controls.Add(this.cbElementValue);
            this.panel1.Controls.Add(this.dateElementValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(452, 211);
            this.panel1.TabIndex = 0;
            // 
            // lblElementName
            // 
            this.lblElementName.Location = new System.Drawing.Point(2, -1);
            this.lblElementName.Name = "lblElementName";
            this.lblElementName.Size = new System.Drawing.Size(145, 28);
            this.lblElementName.TabIndex = 0;
            this.lblElementName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblElementName.Visible = false;
            // 
            // tbElementValue
            // 
            this.tbElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbElementValue.Location = new System.Drawing.Point(147, 4);
            this.tbElementValue.Name = "tbElementValue";
            this.tbElementValue.Size = new System.Drawing.Size(301, 20);
            this.tbElementValue.TabIndex = 1;
            this.tbElementValue.Visible = false;
            // 
            // cbElementValue
            // 
            this.cbElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbElementValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbElementValue.FormattingEnabled = true;
            this.cbElementValue.Location = new System.Drawing.Point(147, 4);
            this.cbElementValue.Name = "cbElementValue";
            this.cbElementValue.Size = new System.Drawing.Size(301, 21);
            this.cbElementValue.TabIndex = 2;
            this.cbElementValue.Visible = false;
            // 
            // dateElementValue
            // 
            this.dateElementValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateElementValue.Location = new System.Drawing.Point(147, 4);
            this.dateElementValue.Name = "dateElementValue";
            this.dateElementValue.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.dateElementValue.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.dateElementValue.Size = new System.Drawing.Size(301, 20);
            this.dateElementValue.TabIndex = 3;
            this.dateElementValue.Visible = false;
            // 
            // gbElementAnnotation
            // 
            this.gbElementAnnotation.Controls.Add(this.lblElementAnnotation);
            this.gbElementAnnotation.Controls.Add(this.lblElementErrors);
            this.gbElementAnnotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbElementAnnotation.Location = new System.Drawing.Point(0, 0);
            this.gbElementAnnotation.Name = "gbElementAnnotation";
            this.gbElementAnnotation.Size = new System.Drawing.Size(458, 131);
            this.gbElementAnnotation.TabIndex = 0;
            this.gbElementAnnotation.TabStop = false;
            this.gbElementAnnotation.Text = "Опис елемента";
            // 
            // lblElementAnnotation
            // 
            this.lblElementAnnotation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblElementAnnotation.Location = new System.Drawing.Point(3, 16);
            this.lblElementAnnotation.Name = "lblElementAnnotation";
            this.lblElementAnnotation.Size = new System.Drawing.Size(452, 52);
            this.lblElementAnnotation.TabIndex = 0;
            // 
            // lblElementErrors
            // 
            this.lblElementErrors.BackColor = System.Drawing.SystemColors.Control;
            this.lblElementErrors.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblElementErrors.ForeColor = System.Drawing.Color.Red;
            this.lblElementErrors.Location = new System.Drawing.Point(3, 68);
            this.lblElementErrors.Name = "lblElementErrors";
            this.lblElementErrors.ReadOnly = true;
            this.lblElementErrors.Size = new System.Drawing.Size(452, 60);
            this.lblElementErrors.TabIndex = 1;
            // 
            // gridControlXmlErrors
            // 
            this.gridControlXmlErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlXmlErrors.Location = new System.Drawing.Point(0, 0);
            this.gridControlXmlErrors.MainView = this.gridXmlErrorsView;
            this.gridControlXmlErrors.Name = "gridControlXmlErrors";
            this.gridControlXmlErrors.Size = new System.Drawing.Size(812, 177);
            this.gridControlXmlErrors.TabIndex = 0;
            this.gridControlXmlErrors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridXmlErrorsView});
            // 
            // gridXmlErrorsView
            // 
            this.gridXmlErrorsView.GridControl = this.gridControlXmlErrors;
            this.gridXmlErrorsView.DoubleClick += new System.EventHandler(this.gridXmlErrorsView_DoubleClick);
            this.gridXmlErrorsView.Layout += new System.EventHandler(this.gridXmlErrorsView_Layout);
            // 
            // statusStripXml
            // 
            this.statusStripXml.AutoSize = false;
            this.statusStripXml.Location = new System.Drawing.Point(0, 601);
            this.statusStripXml.Name = "statusStripXml";
            this.statusStripXml.Size = new System.Drawing.Size(812, 22);
            this.statusStripXml.SizingGrip = false;
            this.statusStripXml.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.splitGISContainer);
            this.tabPage3.Controls.Add(this.gridControlGeometryErrors);
            this.tabPage3.Controls.Add(this.statusStripGeometry);
            this.tabPage3.Controls.Add(this.toolStripGIS);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(812, 623);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Карта";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // splitGISContainer
            // 
            this.splitGISContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitGISContainer.Location = new System.Drawing.Point(0, 25);
            this.splitGISContainer.Name = "splitGISContainer";
            this.splitGISContainer.Size = new System.Drawing.Size(812, 426);
            this.splitGISContainer.SplitterDistance = 180;
            this.splitGISContainer.TabIndex = 0;
            // 
            // gridControlGeometryErrors
            // 
            this.gridControlGeometryErrors.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridControlGeometryErrors.Location = new System.Drawing.Point(0, 451);
            this.gridControlGeometryErrors.MainView = this.gridGeometryErrorsView;
            this.gridControlGeometryErrors.Name = "gridControlGeometryErrors";
            this.gridControlGeometryErrors.Size = new System.Drawing.Size(812, 150);
            this.gridControlGeometryErrors.TabIndex = 1;
            this.gridControlGeometryErrors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridGeometryErrorsView});
            // 
            // gridGeometryErrorsView
            // 
            this.gridGeometryErrorsView.GridControl = this.gridControlGeometryErrors;
            this.gridGeometryErrorsView.DoubleClick += new System.EventHandler(this.gridGeometryErrorsView_DoubleClick);
            this.gridGeometryErrorsView.Layout += new System.EventHandler(this.gridGeometryErrorsView_Layout);
            // 
            // statusStripGeometry
            // 
            this.statusStripGeometry.AutoSize = false;
            this.statusStripGeometry.Location = new System.Drawing.Point(0, 601);
            this.statusStripGeometry.Name = "statusStripGeometry";
            this.statusStripGeometry.Size = new System.Drawing.Size(812, 22);
            this.statusStripGeometry.SizingGrip = false;
            this.statusStripGeometry.TabIndex = 2;
            // 
            // toolStripGIS
            // 
            this.toolStripGIS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripGISButtonIn4Map,
            this.toolStripGISButtonXmlMap,
            this.toolStripSeparator5,
            this.toolStripGISButtonZoomIn,
            this.toolStripGISButtonZoomOut,
            this.toolStripGISButtonFullExtent,
            this.toolStripSeparator8,
            this.toolStripGISButtonRefresh,
            this.toolStripSeparator2,
            this.toolStripGISButtonCheckGeometry});
            this.toolStripGIS.Location = new System.Drawing.Point(0, 0);
            this.toolStripGIS.Name = "toolStripGIS";
            this.toolStripGIS.Size = new System.Drawing.Size(812, 25);
            this.toolStripGIS.TabIndex = 3;
            this.toolStripGIS.Text = "toolStrip1";
            // 
            // toolStripGISButtonIn4Map
            // 
            this.toolStripGISButtonIn4Map.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonIn4Map.Name = "toolStripGISButtonIn4Map";
            this.toolStripGISButtonIn4Map.Size = new System.Drawing.Size(70, 22);
            this.toolStripGISButtonIn4Map.Text = "Карта IN4";
            this.toolStripGISButtonIn4Map.Click += new System.EventHandler(this.toolStripGISButtonIn4Map_Click);
            // 
            // toolStripGISButtonXmlMap
            // 
            this.toolStripGISButtonXmlMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonXmlMap.Name = "toolStripGISButtonXmlMap";
            this.toolStripGISButtonXmlMap.Size = new System.Drawing.Size(70, 22);
            this.toolStripGISButtonXmlMap.Text = "Карта XML";
            this.toolStripGISButtonXmlMap.Click += new System.EventHandler(this.toolStripGISButtonXmlMap_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripGISButtonZoomIn
            // 
            this.toolStripGISButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonZoomIn.Name = "toolStripGISButtonZoomIn";
            this.toolStripGISButtonZoomIn.Size = new System.Drawing.Size(70, 22);
            this.toolStripGISButtonZoomIn.Text = "Збільшити";
            this.toolStripGISButtonZoomIn.Click += new System.EventHandler(this.toolStripGISButtonZoomIn_Click);
            // 
            // toolStripGISButtonZoomOut
            // 
            this.toolStripGISButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonZoomOut.Name = "toolStripGISButtonZoomOut";
            this.toolStripGISButtonZoomOut.Size = new System.Drawing.Size(70, 22);
            this.toolStripGISButtonZoomOut.Text = "Зменшити";
            this.toolStripGISButtonZoomOut.Click += new System.EventHandler(this.toolStripGISButtonZoomOut_Click);
            // 
            // toolStripGISButtonFullExtent
            // 
            this.toolStripGISButtonFullExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonFullExtent.Name = "toolStripGISButtonFullExtent";
            this.toolStripGISButtonFullExtent.Size = new System.Drawing.Size(80, 22);
            this.toolStripGISButtonFullExtent.Text = "Показати все";
            this.toolStripGISButtonFullExtent.Click += new System.EventHandler(this.toolStripGISButtonFullExtent_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripGISButtonRefresh
            // 
            this.toolStripGISButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonRefresh.Name = "toolStripGISButtonRefresh";
            this.toolStripGISButtonRefresh.Size = new System.Drawing.Size(60, 22);
            this.toolStripGISButtonRefresh.Text = "Оновити";
            this.toolStripGISButtonRefresh.Click += new System.EventHandler(this.toolStripGISButtonRefresh_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripGISButtonCheckGeometry
            // 
            this.toolStripGISButtonCheckGeometry.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripGISButtonCheckGeometry.Name = "toolStripGISButtonCheckGeometry";
            this.toolStripGISButtonCheckGeometry.Size = new System.Drawing.Size(120, 22);
            this.toolStripGISButtonCheckGeometry.Text = "Перевірити геометрію";
            this.toolStripGISButtonCheckGeometry.Click += new System.EventHandler(this.toolStripGISButtonCheckGeometry_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 720);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.mainStatusStrip);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IN4 Converter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.in4TextContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIn4Errors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridIn4ErrorsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainerControl1.ResumeLayout(false);
            this.gBAttributs.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbElementAnnotation.ResumeLayout(false);
            this.gbElementAnnotation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlXmlErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridXmlErrorsView)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.splitGISContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlGeometryErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGeometryErrorsView)).EndInit();
            this.toolStripGIS.ResumeLayout(false);
            this.toolStripGIS.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
