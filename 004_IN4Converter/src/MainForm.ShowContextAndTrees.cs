/*
 * Drives how the main window shows the current Context and the list of open files. ShowContext is
 * the entry point. It first sets which buttons are enabled, then fills or clears the IN4 text
 * page, the map and the XML page, reloads the combo boxes, and last registers the context in
 * treeViewFiles. ShowMap rebuilds the map legend from the context's layers and keeps each item's
 * on/off state in a dictionary the context supplies. SetButtonEnebles works out the toolbar, menu
 * and GIS button states from the current context, the selected tab and every context held by a
 * root node of treeViewFiles. The "Form to Tree" region builds the XML tree from XObjects, linking
 * each node and its object both ways through Tag and an annotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using IN4Processing;
using static IN4Processing.In4Model;
using In4ToXmlProcessing;
using XmlProcessing;
using Geometries;
using GIS;
using Geometries.Visualization;
using GeometryProcessing;
using DevExpress.XtraEditors.Repository;

namespace IN4Converter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Rebuilds the legend from nothing on each call and applies the context's layers, zoom box
        /// and on/off states to gisControl; it ends by refreshing the error list.
        /// </summary>
        public void ShowMap()
        {
            Legend legend = gisControl.Legend;
            // Clearing first keeps repeated calls from stacking duplicate groups in the legend.
            legend.Items.Clear();

            GeoRectangle boundingBox = null;
            int layersCount = 0;

            var errors = _currentContext.GeometryErrors;
            GeoLayers geoLayers = _currentContext.Layers;

            GeoLayer geoLayerGeometryErrors = _currentContext.GeometryErrorsLayer;
            // A stored zoom box from the context wins; the full extent is used only when none is
            // stored and layers exist.
            boundingBox = _currentContext.BoundingBoxForZoom;

            // Maps a legend item's display name to its checked state. Names not yet present are
            // added below as on, so later calls bring back the user's choices.
            Dictionary<string, bool> dictOnOffLayersMap = _currentContext.LayersOnOff;

            if (geoLayers != null && geoLayers.Layers != null)
            {
                layersCount = geoLayers.Layers.Count;
            }

            if (geoLayers != null && geoLayers.Layers != null && boundingBox == null)
            {
                boundingBox = GetFullExtent();
            }

            // With no layers, no group or zoom is set. The control is still invalidated and the
            // now empty legend is reinitialized, so stale items from a previous context disappear.
            if (layersCount > 0)
            {
                GroupLegendItem legendItem = new GroupLegendItem("Всі дані");
                legendItem.IsExpanded = true;
                legend.Items.Add(legendItem);

                GeoLegendItem newItem;
                GeoLayerAppearance layerAppearance;

                // Every layer gets its own child item under the single group. Layers whose names
                // match one of the five known headers get a fixed line colour, a fixed width and a
                // Ukrainian display name. Any other layer keeps its own name and the default look.
                foreach (GeoLayer layer in geoLayers.Layers)
                {
                    newItem = new GeoLegendItem(layer.Name, legendItem, layer);
                    legendItem.Items.Add(newItem);
                    layerAppearance = newItem.LayerAppearance as GeoLayerAppearance;
                    if (layer.Name == BaseModel.CadastralZoneHeader)
                    {
                        layerAppearance.LineColor = System.Drawing.Color.Brown;
                        layerAppearance.LineWidth = 3;
                        // Renaming happens before the on/off lookup below, so dictionary keys are
                        // these display names, not the header constants. Renaming a known layer
                        // here therefore starts its stored state over.
                        newItem.Name = "Кадастрова зона";
                    }
                    else
                        if (layer.Name == BaseModel.CadastralQuarterHeader)
                        {
                            layerAppearance.LineColor = System.Drawing.Color.Black;
                            layerAppearance.LineWidth = 3;
                            newItem.Name = "Кадастровий квартал";
                        }
                        else
                            if (layer.Name == BaseModel.ParcelHeader)
                            {
                                layerAppearance.LineColor = System.Drawing.Color.Blue;
                                layerAppearance.LineWidth = 2;
                                newItem.Name = "Земельна ділянка";
                            }
                            else
                                if (layer.Name == BaseModel.AdjacentUnitHeader)
                                {
                                    layerAppearance.LineColor = System.Drawing.Color.DarkRed;
                                    layerAppearance.LineWidth = 1;
                                    newItem.Name = "Суміжник кадастрової одиниці";
                                }
                                else
                                    if (layer.Name == BaseModel.LandParcelHeader)
                                    {
                                        layerAppearance.LineColor = System.Drawing.Color.Green;
                                        layerAppearance.LineWidth = 2;
                                        newItem.Name = "Угіддя земельної ділянки";
                                    }

                    // Each item is subscribed so that toggling it in the legend reaches
                    // LegenItemChecked.
                    newItem.LegenItemChecked += LegenItemChecked;

                    // Example: the user unchecked "Земельна ділянка" earlier, so the entry holds
                    // false and the item is shown unchecked again. A layer seen for the first time
                    // is added with true and keeps its default state.
                    if (dictOnOffLayersMap.ContainsKey(newItem.Name)) 
                    {
                        newItem.SetChecked(dictOnOffLayersMap[newItem.Name]);
                    }
                    else
                    {
                        dictOnOffLayersMap.Add(newItem.Name, true);
                    }
                }

                // The geometry-errors layer is added last, with a solid red fill. It is neither
                // looked up in nor recorded into the on/off dictionary.
                if (geoLayerGeometryErrors != null)
                {
                    GeoLegendItem newItemErrors;
                    GeoLayerAppearance layerAppearanceErrors;
                    newItemErrors = new GeoLegendItem("Помилки", legendItem, geoLayerGeometryErrors);
                    legendItem.Items.Add(newItemErrors);
                    layerAppearanceErrors = newItemErrors.LayerAppearance as GeoLayerAppearance;
                    layerAppearanceErrors.FillColor = System.Drawing.Color.Red;
                    layerAppearanceErrors.FillStyle = GeoLayerAppearance.FillingStyle.Solid;
                }

                // The zoom box is applied only inside this branch, so a context without layers
                // leaves the map's current view unchanged.
                if (boundingBox != null)
                {
                    gisControl.SetBoundingBox(boundingBox);
                }
            }

            gisControl.Invalidate();

            // The legend control is re-initialized with the rebuilt legend, so it shows the new
            // items rather than the ones from a previous call.
            legendControl.Initialize(legend);
            legendControl.Invalidate();

            // Показ списка помилок
            ShowGeometryErrorsList();
        }

        /// <summary>
        /// Refreshes every page for _currentContext. Button states come first so the controls match
        /// the context before the pages are filled, and AddToTreeViewFiles runs last so the file
        /// tree shows the final document statuses.
        /// </summary>
        public void ShowContext()
        {
            SetButtonEnebles(); // обновлення доступності кнопкок
            // With no context, every page is cleared and the combo boxes are reloaded. The method
            // returns before the file tree is touched.
            if (_currentContext == null)
            {
                ClearIn4Page();
                ClearXmlPage();
                ClearMapPage();
                // Очищення TreeView елементів
                LoadSelectGoToElement();
                LoadXSDSchemas();
                return;
            }

            // ------ Відображення IN4 ------//
            if (_currentContext.In4Status != DocumentStatus.None)
            {
                // The rich text box may normalize the text it is given, for example its line
                // breaks. Copying the control's text back keeps the context's In4Text equal to
                // what is actually shown, so later edit comparisons don't flag a change that never
                // happened.
                richTextBoxIn4.Text = _currentContext.In4Text;
                if (_currentContext.In4Text != richTextBoxIn4.Text)
                {
                    _currentContext.In4Text = richTextBoxIn4.Text;
                }
                CheckOnEditsIn4Page(true);
                ShowIn4Errors(null, 0); //  Відображення синтаксичних помилок
            }
            else
            {
                // The map page is cleared along with the IN4 page. If the context has XML only,
                // the next block redraws the map from the XML data straight away.
                ClearIn4Page();
                ClearMapPage();
            }

            // ----- Відображення карти ----- //
            if ((_currentContext.In4Status != DocumentStatus.None) || (_currentContext.XmlStatus != DocumentStatus.None))
            {
                // The map is shown when either document exists. Which one feeds it depends on the
                // IsIn4Map and IsXmlMap flags that SetButtonEnebles set above.
                ShowMap();
            }

            // ----- Відображення XML ----- //
            if (_currentContext.XmlStatus != DocumentStatus.None)
            {
                LoadXmlDocument();
                ShowXmlErrors(); //  Відображення похибок валідації
            }
            else
            {
                ClearXmlPage();
            }

            // Видалення з комбобоксів непотрібних елементів
            LoadSelectGoToElement();
            LoadXSDSchemas();
            
            // Adds the context's root node to the file list, or updates the existing one, so the
            // list shows the statuses just displayed.
            AddToTreeViewFiles();
        }

        /// <summary>
        /// Finds or creates the root node for _currentContext and makes sure it has "IN4" and "XML"
        /// child nodes for the documents the context holds. Node Name is the key used by
        /// ContainsKey and Find, while Text may gain a "*" suffix.
        /// </summary>
        private void AddToTreeViewFiles()
        {
            if (_currentContext == null)
            {
                return;
            }

            // Перевіряємо чи ми змінюємо вже існуючий контекст чи додаємо новий в панель
            TreeNode rootTreeNode;
            // The context already has a node when the selected node is its root or one of its
            // document children; in that case that root is reused instead of adding a second
            // entry.
            if (treeViewFiles.SelectedNode != null && (treeViewFiles.SelectedNode.Tag == _currentContext ||
                (treeViewFiles.SelectedNode.Parent != null && treeViewFiles.SelectedNode.Parent.Tag == _currentContext)))
            {
                if (treeViewFiles.SelectedNode.Tag == _currentContext)
                {
                    rootTreeNode = treeViewFiles.SelectedNode;
                }
                else
                {
                    rootTreeNode = treeViewFiles.SelectedNode.Parent;
                }
            }
            else
            {
                rootTreeNode = new TreeNode();
                rootTreeNode.Tag = _currentContext;
                rootTreeNode.Text = _currentContext.FileNameWithoutExtension;
                // The tooltip shows the folder of the IN4 file when that file exists on disk,
                // otherwise the folder of the XML file.
                rootTreeNode.ToolTipText = Path.GetDirectoryName(_currentContext.IsIn4FileExists() ? _currentContext.FileNameIN4 : _currentContext.FileNameXml);
            }

            TreeNode treeNode = null;
            
            // Додаємо IN4
            if (_currentContext.In4Status != DocumentStatus.None)
            {
                if (!rootTreeNode.Nodes.ContainsKey("IN4"))
                {
                    treeNode = new TreeNode();
                    treeNode.Name = treeNode.Text = "IN4";
                    treeNode.ToolTipText = _currentContext.FileNameIN4;
                    // The context keeps a reference to its own document node, so other code can
                    // reach that node without searching the tree.
                    _currentContext.In4Tag = treeNode;
                    rootTreeNode.Nodes.Add(treeNode);
                }
                else
                {
                    // The "IN4" child is known to exist from the ContainsKey check, so index 0 is
                    // present.
                    treeNode = rootTreeNode.Nodes.Find("IN4", true)[0];
                }

                if (_currentContext.In4Status == DocumentStatus.Edited)
                {
                    // The asterisk marks an IN4 document that has unsaved edits.
                    treeNode.Text = "IN4*";
                }
            }

            // Додаємо XML
            if (_currentContext.XmlStatus != DocumentStatus.None)
            {
                if (!rootTreeNode.Nodes.ContainsKey("XML"))
                {
                    treeNode = new TreeNode();
                    treeNode.Name = treeNode.Text = "XML";
                    treeNode.ToolTipText = _currentContext.FileNameXml;
                    _currentContext.XmlTag = treeNode;
                    rootTreeNode.Nodes.Add(treeNode);
                }
                else
                {
                    treeNode = rootTreeNode.Nodes.Find("XML", true)[0];
                }

                // Edited, New and Converted XML all count as unsaved. This is the same set
                // SetButtonEnebles uses to enable the save commands.
                if (_currentContext.XmlStatus == DocumentStatus.Edited || _currentContext.XmlStatus == DocumentStatus.New || _currentContext.XmlStatus == DocumentStatus.Converted)
                {
                    treeNode.Text = "XML*";
                }
            }

            rootTreeNode.Expand();
            // This is the negation of the reuse test above, and the selection has not changed in
            // between, so only a newly created root is added. Setting SelectedNode raises
            // AfterSelect. Because its Tag is already _currentContext, that handler does not call
            // ShowContext again.
            if (treeViewFiles.SelectedNode == null || (treeViewFiles.SelectedNode.Tag != _currentContext && (treeViewFiles.SelectedNode.Parent == null || treeViewFiles.SelectedNode.Parent.Tag != _currentContext)))
            {
                treeViewFiles.Nodes.Add(rootTreeNode);
                treeViewFiles.SelectedNode = rootTreeNode;
            }
        }

        /// <summary>
        /// Sets the enabled and checked state of the commands from the current context, the
        /// selected tab (0 IN4 text, 1 XML, 2 map) and all root contexts in treeViewFiles.
        /// </summary>
        private void SetButtonEnebles()
        {
            // While the current context has an operation running, the file and convert commands
            // are switched off and the method returns early. The IN4 text box and the GIS buttons
            // keep whatever state they had.
            if (_currentContext != null && _currentContext.Operation != ContextOperation.None)
            {
                checkToolStripButton.Enabled = false;
                convertAllToolStripButton.Enabled = false;
                convertToolStripButton.Enabled = false;
                saveToolStripButton.Enabled = false;
                saveAllToolStripButton.Enabled = false;

                checkToolStripMenuItem.Enabled = false;
                convertAllToolStripMenuItem.Enabled = false;
                convertToolStripMenuItem.Enabled = false;

                saveToolStripMenuItem.Enabled = false;
                saveAsToolStripMenuItem.Enabled = false;
                saveAllToolStripMenuItem.Enabled = false;
                closeToolStripMenuItem.Enabled = false;
                closeAllToolStripMenuItem.Enabled = false;

                return;
            }

            // Перевіряємо чи є невідпрацьовані файли
            bool canSaveAll = false;
            // Only top-level nodes are scanned; they are the ones whose Tag holds a Context. Save
            // All is enabled as soon as any one of them has an edited IN4 document or unsaved XML.
            foreach (TreeNode tn in treeViewFiles.Nodes)
            {
                Context context = tn.Tag as Context;
                if (context != null)
                {
                    if (context.In4Status == DocumentStatus.Edited || context.XmlStatus == DocumentStatus.Edited || context.XmlStatus == DocumentStatus.Converted || context.XmlStatus == DocumentStatus.New)
                    {
                        canSaveAll = true;
                    }
                }
            }

            saveAllToolStripButton.Enabled = canSaveAll;
            saveAllToolStripMenuItem.Enabled = canSaveAll;

            bool canConvertAll = false;

            // Перевірка чи всі дані є розпаршеними
            int numberDocumens = 0;
            // A context counts as ready when it has IN4 that is either unedited or edited and
            // checked, and its In4Document has loaded data. Convert All needs at least two ready
            // contexts.
            foreach (TreeNode tn in treeViewFiles.Nodes)
            {
                Context context = tn.Tag as Context;
                if (context != null)
                {
                    if (context.In4Status != DocumentStatus.None)
                    {
                        if (context.In4Status != DocumentStatus.Edited || (context.In4Status == DocumentStatus.Edited && context.IsIn4Checked))
                        {
                            if (context.In4Document != null && context.In4Document.IsIn4DataLoaded)
                            {
                                // The count is raised after this test, so the flag flips only on
                                // the second ready context. For example, with A and B both ready:
                                // A sees 0 and raises the count to 1; B sees 1 and sets the flag.
                                if (numberDocumens > 0)
                                {
                                    canConvertAll = true;
                                }
                                numberDocumens++;
                            }
                        }
                    }
                }
            }
            // перевірка чи всі документи можна сконвертувати
            if (canConvertAll) // перевіряємо якщо більше ніж 1 документ готовий для конвертації
            {
                // Any context with an operation running disables Convert All, even if enough
                // documents are ready.
                foreach (TreeNode tn in treeViewFiles.Nodes)
                {
                    Context context = tn.Tag as Context;
                    if (context != null)
                    {
                        if (context.Operation != ContextOperation.None)
                        {
                            canConvertAll = false;
                        }
                    }
                }
            }

            convertAllToolStripButton.Enabled = canConvertAll;
            convertAllToolStripMenuItem.Enabled = canConvertAll;

            bool canConvert = false;
            // This first branch covers three cases: no context, XML without IN4, or IN4 edited but
            // not yet checked. Of these, conversion is allowed only for XML without IN4 when the
            // XML-to-IN4 option is on.
            if (_currentContext == null || (_currentContext != null && ((_currentContext.In4Status == DocumentStatus.None && _currentContext.XmlStatus != DocumentStatus.None)
                                            || (_currentContext.In4Status == DocumentStatus.Edited && !_currentContext.IsIn4Checked)
                                           )))
            {
                if (_currentContext != null && _currentContext.In4Status == DocumentStatus.None
                    && OptionsForm.IsConvertFromXmlToIn4
                    )
                {
                    canConvert = true;
                }
                else
                {
                    canConvert = false;
                }

                // Якщо файл редагується то дозволяємо коригувати
                if (_currentContext != null && _currentContext.In4Status == DocumentStatus.Edited)
                {
                    richTextBoxIn4.Enabled = true;
                }
                else
                {
                    richTextBoxIn4.Enabled = false;
                }
            }
            else
            {
                // In every other case conversion is allowed, unless the context has an IN4
                // document whose data did not load.
                if (_currentContext != null && _currentContext.In4Status != DocumentStatus.None && _currentContext.In4Document != null && !_currentContext.In4Document.IsIn4DataLoaded)
                {
                    canConvert = false;
                }
                else
                {
                    canConvert = true;
                }

                richTextBoxIn4.Enabled = true;
            }

            convertToolStripButton.Enabled = canConvert;
            convertToolStripMenuItem.Enabled = canConvert;

            bool canCheck = false;
            // Check needs the document behind the current tab: the IN4 tab and the map tab need
            // IN4, and the XML tab needs XML. On any other tab index, Check is enabled whenever a
            // context exists.
            if (_currentContext == null || 
                (_currentContext != null &&
                ((tabControl.SelectedIndex == 0 && _currentContext.In4Status == DocumentStatus.None)
                || (tabControl.SelectedIndex == 2 && _currentContext.In4Status == DocumentStatus.None)
                || (tabControl.SelectedIndex == 1 && _currentContext.XmlStatus == DocumentStatus.None)
                 ))
               )
            {
                canCheck = false;
            }
            else
            {
                canCheck = true;
            }

            checkToolStripButton.Enabled = canCheck;
            checkToolStripMenuItem.Enabled = canCheck;

            // Save and Save As act on the current tab's own document. They are enabled only for an
            // edited IN4 on tab 0 or unsaved XML on tab 1, and never on the map tab.
            if (_currentContext != null && ((tabControl.SelectedIndex == 0 && _currentContext.In4Status == DocumentStatus.Edited)
                                            || (tabControl.SelectedIndex == 1 && (_currentContext.XmlStatus == DocumentStatus.Edited || _currentContext.XmlStatus == DocumentStatus.Converted || _currentContext.XmlStatus == DocumentStatus.New))
                                           )
               )
            {
                saveToolStripButton.Enabled = true;
                saveToolStripMenuItem.Enabled = true;
                saveAsToolStripMenuItem.Enabled = true;
            }
            else
            {
                saveToolStripButton.Enabled = false;
                saveToolStripMenuItem.Enabled = false;
                saveAsToolStripMenuItem.Enabled = false;
            }

            if (_currentContext != null)
            {
                closeToolStripMenuItem.Enabled = true;
            }
            else
            {
                closeToolStripMenuItem.Enabled = false;
            }

            // Close All mirrors Close, so both depend only on whether a context is selected.
            closeAllToolStripMenuItem.Enabled = closeToolStripMenuItem.Enabled;

            // The GIS tools need at least one document. The two map-source flags are kept
            // consistent with the documents the context actually has.
            if(_currentContext != null && (_currentContext.In4Status != DocumentStatus.None || _currentContext.XmlStatus != DocumentStatus.None))
            {
                if (_currentContext.In4Status != DocumentStatus.None)
                {
                    toolStripGISButtonIn4Map.Enabled = true;
                    // && binds tighter than ||, so the IN4 map is forced on when neither flag is
                    // set or when there is no XML. Example: with both documents and both flags
                    // false, IsIn4Map becomes true. The XML test below then fails because IN4
                    // exists, so IN4 is the default source.
                    if (!_currentContext.IsXmlMap && !_currentContext.IsIn4Map || _currentContext.XmlStatus == DocumentStatus.None)
                        _currentContext.IsIn4Map = true;
                }
                else
                {
                    toolStripGISButtonIn4Map.Enabled = false;
                    _currentContext.IsIn4Map = false;
                }

                if (_currentContext.XmlStatus != DocumentStatus.None)
                {
                    toolStripGISButtonXmlMap.Enabled = true;
                    // XML becomes the source when no flag is set or when there is no IN4. After
                    // the IN4 branch above has run, this mostly covers the XML-only case.
                    if (!_currentContext.IsXmlMap && !_currentContext.IsIn4Map || _currentContext.In4Status == DocumentStatus.None)
                        _currentContext.IsXmlMap = true;
                }
                else
                {
                    toolStripGISButtonXmlMap.Enabled = false;
                    _currentContext.IsXmlMap = false;
                }

                // The toggle buttons show the flags after the adjustments above.
                toolStripGISButtonIn4Map.Checked = _currentContext.IsIn4Map;
                toolStripGISButtonXmlMap.Checked = _currentContext.IsXmlMap;
                toolStripGISButtonRefresh.Enabled = true;
                toolStripGISButtonCheckGeometry.Enabled = true;
                toolStripGISButtonZoomIn.Enabled = true;
                toolStripGISButtonZoomOut.Enabled = true;
                toolStripGISButtonFullExtent.Enabled = true;
            }
            else
            {
                // With no documents, both flags are cleared and every GIS button is turned off and
                // unchecked.
                if(_currentContext != null)
                {
                    _currentContext.IsXmlMap = false;
                    _currentContext.IsIn4Map = false;
                }
                toolStripGISButtonIn4Map.Checked = false;
                toolStripGISButtonXmlMap.Checked = false;
                toolStripGISButtonIn4Map.Enabled = false;
                toolStripGISButtonXmlMap.Enabled = false;
                toolStripGISButtonCheckGeometry.Enabled = false;
                toolStripGISButtonZoomIn.Enabled = false;
                toolStripGISButtonZoomOut.Enabled = false;
                toolStripGISButtonRefresh.Enabled = false;
                toolStripGISButtonFullExtent.Enabled = false;
            }
        }

        /// <summary>
        /// Moves to the context that owns the clicked node, whether a root or a document child, and
        /// redraws everything for it. A wait cursor is shown while that runs.
        /// </summary>
        private void treeViewFiles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Painting is finished before the cursor changes, so the tree shows the new selection
            // while the work runs.
            Update();
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // Clicking a document node brings its text tab forward, unless the map tab is already
            // showing; the map stays since it serves both documents.
            if (e.Node.Name == "IN4" && tabControl.SelectedIndex != 0 && tabControl.SelectedIndex != 2)
                tabControl.SelectedIndex = 0;
            if (e.Node.Name == "XML" && tabControl.SelectedIndex != 1 && tabControl.SelectedIndex != 2)
                tabControl.SelectedIndex = 1;

            if (e.Node != null)
            {
                // ShowContext runs only when the owning context differs from the current one. This
                // stops the reselection done by AddToTreeViewFiles from redrawing twice. Document
                // nodes sit one level below their root, so checking the parent is enough.
                if ((e.Node.Parent == null && (e.Node.Tag is Context) && e.Node.Tag != _currentContext) || (e.Node.Parent != null && (e.Node.Parent.Tag is Context) && e.Node.Parent.Tag != _currentContext))
                {
                    if (e.Node.Parent == null && (e.Node.Tag is Context) && e.Node.Tag != _currentContext)
                    {
                        _currentContext = (Context)e.Node.Tag;
                    }
                    else
                    {
                        _currentContext = (Context)e.Node.Parent.Tag;
                    }

                    ShowContext();
                }
            }

            Cursor = currentCursor;
        }

        /// <summary>
        /// Button states are recomputed on every tab switch, because Check and Save depend on which
        /// tab is selected.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // оновлення доступності кнопкок
            SetButtonEnebles();

            // Tab index 2 holds the map. IsNewElementEdit is a one-shot flag that is cleared on the
            // first switch to it.
            if (tabControl.SelectedIndex == 2) // якщо mapControl
            {
                if (_currentContext != null)
                {
                    if (IsNewElementEdit)
                    {
                        IsNewElementEdit = false;
                        return;
                    }
                }
                else
                {
                    // Without a context the flag is cleared too, so it does not carry over to a
                    // context opened later.
                    IsNewElementEdit = false;
                }
            }
        }

        /// <summary>
        /// Leaving the XML tab hands its edits to SaveXmlEditsIdNeed. Deselected fires before the
        /// new tab's SelectedIndexChanged, so those edits are handled before the buttons are
        /// recomputed.
        /// </summary>
        private void tabControl_Deselected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if (e.TabPageIndex == 1)
            {
                // Збереження редагувань в xml
                SaveXmlEditsIdNeed();
            }
        }

        #region Form to Tree

        /// <summary>
        /// Only nodes currently showing the open-folder icon swap to the closed one, so nodes with
        /// a Critical or Warning icon are left alone. The validity check runs again because it may
        /// put the error icon back over the folder.
        /// </summary>
        private void treeViewXml_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Node.ImageKey == "VSFolder_open.bmp")
                {
                    e.Node.ImageKey = "VSFolder_closed.bmp";
                    e.Node.SelectedImageKey = "VSFolder_closedSelected.bmp";
                    ValidityTreeNodeFromXObject((e.Node.Tag as XObject), e.Node);
                }
            }
        }

        /// <summary>
        /// This is the mirror of the collapse handler: a closed folder becomes an open one, and the
        /// validity icon is applied again on top.
        /// </summary>
        private void treeViewXml_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Node.ImageKey == "VSFolder_closed.bmp")
                {
                    e.Node.ImageKey = "VSFolder_open.bmp";
                    e.Node.SelectedImageKey = "VSFolder_openSelected.bmp";
                    ValidityTreeNodeFromXObject((e.Node.Tag as XObject), e.Node);
                }
            }
        }

        /// <summary>
        /// Схема валідності елемента xml документа із відповідним об'єектом дерева
        /// </summary>
        /// <param name="xmlObject"></param>
        /// <param name="treeNode"></param>
        private void ValidityTreeNodeFromXObject(XObject xmlObject, TreeNode treeNode)
        {
            // Only elements and attributes are judged. Any other object, or a null Tag, leaves the
            // node as it is.
            if (treeNode != null)
            {
                if (xmlObject is XElement || xmlObject is XAttribute)
                {
                    IXmlSchemaInfo schemaInfo;
                    if (xmlObject is XElement)
                    {
                        schemaInfo = ((XElement)xmlObject).GetSchemaInfo();
                    }
                    else
                    {
                        schemaInfo = ((XAttribute)xmlObject).GetSchemaInfo();
                    }
                    // A node counts as a problem when it has no schema info, is not marked Valid,
                    // or carries an XmlError annotation.
                    if (schemaInfo == null || (schemaInfo != null && schemaInfo.Validity != XmlSchemaValidity.Valid) || xmlObject.Annotation<XmlError>() != null)
                    {
                        // Critical means no schema info at all, or no matching schema declaration.
                        // Otherwise Warning is shown only when an XmlError annotation exists. So
                        // an object that is declared and not Valid but has no annotation keeps its
                        // current icon.
                        if (schemaInfo == null || (schemaInfo != null && ((xmlObject is XElement && schemaInfo.SchemaElement == null) || (xmlObject is XAttribute && schemaInfo.SchemaAttribute == null))))
                        {
                            treeNode.ImageKey = "Critical.bmp";
                            treeNode.SelectedImageKey = "CriticalSelected.bmp";
                        }
                        else
                        {
                            XmlError xerr = xmlObject.Annotation<XmlError>();
                            if (xerr != null)
                            {
                                treeNode.ImageKey = "Warning.bmp";
                                treeNode.SelectedImageKey = "WarningSelected.bmp";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the base label of a tree node without its value. Elements and attributes use
        /// their qualified name, which for a namespaced name reads as "{namespace}local". When
        /// translated names are on, non-empty schema app info replaces that name. Other node kinds
        /// get a fixed English or Ukrainian word, and unknown kinds return "".
        /// </summary>
        internal static string GetLabelForTreeNodeFromXObject(XObject xmlObject, XmlSchemaObject xmlSchemaObject)
        {
            string newLabel = "";
            XElement xmlElement = xmlObject as XElement;
            if (xmlElement != null)
            {
                XmlSchemaElement xmlSchemaElement = null;
                if (xmlSchemaObject != null)
                {
                    // A schema object of the wrong kind becomes null after the cast, and the app
                    // info is then looked up with a null schema element.
                    xmlSchemaElement = xmlSchemaObject as XmlSchemaElement;
                }
                newLabel = xmlElement.Name.ToString();
                if (OptionsForm.UseTranslatedElementNames)
                {
                    string appInformation = XmlProcessing.XmlProcessing.GetXElementAppInfo(xmlElement, xmlSchemaElement);
                    if (appInformation != null && appInformation.Length > 0)
                    {
                        newLabel = appInformation;
                    }
                }
            }
            else
            {
                XAttribute xmlAttribute = xmlObject as XAttribute;
                if (xmlAttribute != null)
                {
                    XmlSchemaAttribute xmlSchemaAttribute = null;
                    if (xmlSchemaObject != null)
                    {
                        xmlSchemaAttribute = xmlSchemaObject as XmlSchemaAttribute;
                    }
                    newLabel = xmlAttribute.Name.ToString();
                    if (OptionsForm.UseTranslatedElementNames)
                    {
                        string appInformation = XmlProcessing.XmlProcessing.GetXAttributeAppInfo(xmlAttribute, xmlSchemaAttribute);
                        if (appInformation != null && appInformation.Length > 0)
                        {
                            newLabel = appInformation;
                        }
                    }
                }
                else
                {
                    XComment xmlComment = xmlObject as XComment;
                    XText xmlText = xmlObject as XText;
                    XDocumentType xmlDocType = xmlObject as XDocumentType;
                    XProcessingInstruction xmlProcessingInstruction = xmlObject as XProcessingInstruction;

                    if (xmlComment != null)
                    {
                        newLabel = "Comment";
                        if (OptionsForm.UseTranslatedElementNames)
                        {
                            newLabel = "Коментар";
                        }
                    }

                    if (xmlText != null)
                    {
                        newLabel = "Text";
                        if (OptionsForm.UseTranslatedElementNames)
                        {
                            newLabel = "Текст";
                        }
                    }

                    if (xmlDocType != null)
                    {
                        newLabel = "Document type";
                        if (OptionsForm.UseTranslatedElementNames)
                        {
                            newLabel = "Тип документу";
                        }
                    }

                    if (xmlProcessingInstruction != null)
                    {
                        newLabel = "Processing instruction";
                        if (OptionsForm.UseTranslatedElementNames)
                        {
                            newLabel = "Інструкція обробки даних";
                        }
                    }
                }
            }

            return newLabel;
        }

        /// <summary>
        /// Встановлення назви елемента дерева з урахуванням його значення.
        /// Виводиться як <Назва_Тега> (<значення тега> {<значення атрибута>}| <значення атрибутів>)
        /// </summary>
        /// <param name="xmlObject"></param>
        private void SetTreeNodeTextFromXObject(XObject xmlObject)
        {
            if (xmlObject != null)
            {
                // Only objects that already carry a TreeNode annotation, set by
                // GetTreeNodeFromXObject, are relabelled. Anything else is skipped silently.
                TreeNode treeNode = xmlObject.Annotation<TreeNode>();
                if (treeNode != null)
                {
                    // No schema object is passed, so any translated name must come from the
                    // element or attribute itself.
                    string labelTreeNode = GetLabelForTreeNodeFromXObject(xmlObject, null);

                    XElement xmlElement = xmlObject as XElement;
                    if (xmlElement != null)
                    {
                        // A leaf is an element with no attributes and either no child nodes or
                        // exactly one text node. Only leaves can show a value, and only when their
                        // schema type is simple or the complex anyType. Example: <Area>12.5</Area>
                        // with a simple type becomes "Area {12.5}", and an empty one becomes "Area
                        // {}".
                        if (xmlElement.Attributes().Count() == 0 && (xmlElement.Nodes().Count() == 0 || (xmlElement.Nodes().Count() == 1 && xmlElement.Nodes().ToArray()[0] is XText)))
                        {
                            string xmlSchemeAttrNameForElement = "";
                            XmlSchemaComplexType xmlSchemaComplexType = XmlProcessing.XmlProcessing.GetXmlSchemaType(xmlElement) as XmlSchemaComplexType;
                            if (xmlSchemaComplexType != null && xmlSchemaComplexType.QualifiedName != null)
                            {
                                xmlSchemeAttrNameForElement = xmlSchemaComplexType.QualifiedName.Name;
                            }
                            if ((XmlProcessing.XmlProcessing.GetXmlSchemaType(xmlElement) is XmlSchemaSimpleType) || xmlSchemeAttrNameForElement == "anyType")
                            {
                                if (xmlElement.Value != null && xmlElement.Value.Length > 0)
                                {
                                    labelTreeNode += " {" + xmlElement.Value + "}";
                                }
                                else
                                {
                                    labelTreeNode += " {}";
                                }
                            }
                        }
                    }
                    else
                    {
                        XAttribute xmlAttribute = xmlObject as XAttribute;
                        if (xmlAttribute != null)
                        {
                            // Attributes, comments and text always get braces, with "{}" when the
                            // value is empty.
                            if (xmlAttribute.Value != null && xmlAttribute.Value.Length > 0)
                            {
                                labelTreeNode += " {" + xmlAttribute.Value + "}";
                            }
                            else
                            {
                                labelTreeNode += " {}";
                            }
                        }
                        else
                        {
                            XComment xmlComment = xmlObject as XComment;
                            XText xmlText = xmlObject as XText;
                            XDocumentType xmlDocType = xmlObject as XDocumentType;
                            XProcessingInstruction xmlProcessingInstruction = xmlObject as XProcessingInstruction;

                            if (xmlComment != null)
                            {
                                if (xmlComment.Value != null && xmlComment.Value.Length > 0)
                                {
                                    labelTreeNode += " {" + xmlComment.Value + "}";
                                }
                                else
                                {
                                    labelTreeNode += " {}";
                                }
                            }

                            if (xmlText != null)
                            {
                                if (xmlText.Value != null && xmlText.Value.Length > 0)
                                {
                                    labelTreeNode += " {" + xmlText.Value + "}";
                                }
                                else
                                {
                                    labelTreeNode += " {}";
                                }
                            }

                            // A document type or processing instruction gets braces only when its
                            // name or data is non-empty; otherwise the bare label stays.
                            if (xmlDocType != null)
                            {
                                if (xmlDocType.Name != null && xmlDocType.Name.Length > 0)
                                {
                                    labelTreeNode += " {" + xmlDocType.Name + "}";
                                }
                            }

                            if (xmlProcessingInstruction != null)
                            {
                                if (xmlProcessingInstruction.Data != null && xmlProcessingInstruction.Data.Length > 0)
                                {
                                    labelTreeNode += " {" + xmlProcessingInstruction.Data + "}";
                                }
                            }
                        }
                    }

                    treeNode.Text = labelTreeNode;
                }
            }
        }

        /// <summary>
        /// Builds a node, with children, for one XObject. The object keeps a TreeNode annotation
        /// that SetTreeNodeTextFromXObject and other code use to find its node again.
        /// </summary>
        private TreeNode GetTreeNodeFromXObject(XObject xmlObject)
        {
            if (xmlObject == null)
            {
                return null;
            }

            TreeNode node = new TreeNode();
            node.Tag = xmlObject;

            // Old TreeNode annotations are removed first, so when the tree is rebuilt each object
            // points only to its newest node.
            xmlObject.RemoveAnnotations<TreeNode>();
            xmlObject.AddAnnotation(node);

            // The label is set as soon as the annotation exists, because
            // SetTreeNodeTextFromXObject finds the node through that annotation.
            SetTreeNodeTextFromXObject(xmlObject);


            if (xmlObject is XElement)
            {
                XElement xmlElement = xmlObject as XElement;
                node.Name = xmlElement.Name.ToString();
                // This uses the same leaf test as the labelling code. A leaf gets the record icon,
                // unless its schema type is a named complex type other than anyType; then it shows
                // a closed folder, since it is a container that happens to be empty.
                if ((xmlElement.Attributes().Count() == 0 && (xmlElement.Nodes().Count() == 0 || (xmlElement.Nodes().Count() == 1 && xmlElement.Nodes().ToArray()[0] is XText))))
                {
                    node.ImageKey = "Record.bmp";
                    node.SelectedImageKey = "RecordSelected.bmp";

                    XmlSchemaComplexType xmlSchemaComplexType = XmlProcessing.XmlProcessing.GetXmlSchemaComplexType(xmlObject as XElement);
                    if (xmlSchemaComplexType != null && xmlSchemaComplexType.QualifiedName != null && xmlSchemaComplexType.QualifiedName.Name != "anyType")
                    {
                        node.ImageKey = "VSFolder_closed.bmp";
                        node.SelectedImageKey = "VSFolder_closedSelected.bmp";
                    }
                }
                else
                {
                    // Attributes are added before child nodes, so they are listed above the
                    // element's content. Each child is built by the same recursion.
                    foreach (XAttribute xmlAttribute in xmlElement.Attributes())
                    {
                        TreeNode attrNode = GetTreeNodeFromXObject(xmlAttribute);
                        node.Nodes.Add(attrNode);
                    }

                    foreach (XNode xmlNode in xmlElement.Nodes())
                    {
                        TreeNode childNode = GetTreeNodeFromXObject(xmlNode);
                        node.Nodes.Add(childNode);
                    }

                    // Whether the node is expanded is decided by the option for that element, so
                    // elements configured as closed stay collapsed.
                    if (node.Tag is XElement && !OptionsForm.IsElementClosed(node.Tag as XElement))
                    {
                        node.Expand();
                    }

                    node.ImageKey = "VSFolder_open.bmp";
                    node.SelectedImageKey = "VSFolder_openSelected.bmp";
                }

                // Validity runs after the folder or record icon is set, so a Critical or Warning
                // icon wins over it.
                ValidityTreeNodeFromXObject(xmlObject, node);
            }
            else
            {
                if (xmlObject is XAttribute)
                {
                    XAttribute xmlAttribute = xmlObject as XAttribute;
                    node.ImageKey = "VSObject_Attribute.bmp";
                    node.SelectedImageKey = "VSObject_AttributeSelected.bmp";
                    node.Name = xmlAttribute.Name.ToString();

                    ValidityTreeNodeFromXObject(xmlObject, node);
                }

                if (xmlObject is XComment)
                {
                    node.ImageKey = "VSObject_Comment.bmp";
                    node.SelectedImageKey = "VSObject_CommentSelected.bmp";
                    node.Name = "Comment";
                }

                // XCData derives from XText, so CDATA sections also take the text icon and the
                // name "Text".
                if (xmlObject is XText)
                {
                    node.ImageKey = "VSObject_Text.bmp";
                    node.SelectedImageKey = "VSObject_TextSelected.bmp";
                    node.Name = "Text";
                }

                if (xmlObject is XDocumentType)
                {
                    XDocumentType xmlDocType = xmlObject as XDocumentType;
                    node.ImageKey = "VSObject_DocumentType.bmp";
                    node.SelectedImageKey = "VSObject_DocumentTypeSelected.bmp";
                    node.Name = xmlDocType.Name;
                }

                if (xmlObject is XProcessingInstruction)
                {
                    XProcessingInstruction xmlProcessingInstruction = xmlObject as XProcessingInstruction;
                    node.ImageKey = "VSObject_ProcessingInstruction.bmp";
                    node.SelectedImageKey = "VSObject_ProcessingInstructionSelected.bmp";
                    // A processing instruction is named by its data, not its target.
                    node.Name = xmlProcessingInstruction.Data;
                }
            }

            return node;
        }
        
        #endregion
    }
}
