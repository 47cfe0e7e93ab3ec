/*
 * Handles the map, error-grid, IN4 text-editing and save-as commands of the main form, and runs
 * the geometry check whose results fill both a map layer and an error list. The geometry check
 * click clears the error list and error layer that live in `_currentContext`. It then runs the
 * per-layer polygon checks and the containment checks, which append polygons to the layer and rows
 * to the list, and shows the list. On the first run it also adds a red legend item for that layer.
 * Error grids are refilled through LoadDataSourceToGrid, which sets `isErrorsLoaded` so the grids'
 * Layout handlers don't overwrite saved column settings mid-rebuild. Double-clicking a row jumps
 * to the XML tree node, map extent or IN4 text range the error refers to. The two combo boxes
 * detach their SelectedIndexChanged handlers while being refilled, so rebuilding them never
 * triggers navigation or a schema change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using IN4Converter.Properties;
using In4ToXmlProcessing;
using IN4Processing;
using GIS;
using Geometries;
using Geometries.Visualization;
using XmlProcessing;
using RALTAZO.DataProcessing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Reflection;
using System.Linq.Expressions;

namespace IN4Converter
{

    /// <summary>
    /// Головна форма програми конвертації в XML
    /// </summary>
    public partial class MainForm : Form
    {

        /// <summary>
        /// Метод перевіряє коректність геометрії усіх об'єктів кадастру
        /// </summary>
        private void CheckGeometryCorrectnessAllObjects()
        {
            // The four layers are checked in this fixed order: zone, quarter, parcel, land parcel.
            // Each call only appends to the shared error list and layer and never clears them;
            // clearing is left to the caller, toolStripGISButtonCheckGeometry_Click.
            CheckGeometryCorrectnessOneLayerObjects(In4Model.BaseModel.CadastralZoneHeader);
            CheckGeometryCorrectnessOneLayerObjects(In4Model.BaseModel.CadastralQuarterHeader);
            CheckGeometryCorrectnessOneLayerObjects(In4Model.BaseModel.ParcelHeader);
            CheckGeometryCorrectnessOneLayerObjects(In4Model.BaseModel.LandParcelHeader);
        }

        /// <summary>
        /// Метод перевіряє коректність геометрії об'єктів одного шару SRD (ZAK. KV. ZD. UG. SR)
        /// </summary>
        /// <param name="objectHeader"></param>
        private void CheckGeometryCorrectnessOneLayerObjects(string objectHeader)
        {
            // Without an active context there is nowhere to read layers from or write errors to,
            // so nothing is reported.
            if (_currentContext == null) return;
            GeoLayers layers = null;
            GeoLayer errorsLayer = null;
            List<GeometryError> errors = null;

            layers = _currentContext.Layers;
            // The error layer is made lazily. If it is first made here rather than in the check
            // button handler, no legend item is created for it, because only that handler adds
            // one.
            if (_currentContext.GeometryErrorsLayer == null)
            {
                _currentContext.GeometryErrorsLayer = new GeoLayer(Geometries.GeoTypes.Polygon);
            }
            errorsLayer = _currentContext.GeometryErrorsLayer;

            errors = _currentContext.GeometryErrors;
            // A missing error list or layer set means results could not be stored, so the check is
            // skipped.
            if (layers == null || errors == null || errorsLayer == null) return;
            // A header with no matching layer in the document ends the check for that header
            // silently.
            GeoLayer layer = layers.FindLayer(objectHeader);
            if (layer == null) return;
            // fieldName is the IN4 attribute holding the object's code, attributeName is an XPath
            // used when the source is XML, and alias starts the message text. A header matching
            // none of the four cases leaves all three empty.
            string fieldName = "";
            string attributeName = "";
            string alias = "";
            if (objectHeader == In4Model.BaseModel.CadastralZoneHeader)
            {
                fieldName = "CR";
                attributeName = "CadastralZoneNumber";
                alias = "Кадастрова зона";
            }
            if (objectHeader == In4Model.BaseModel.CadastralQuarterHeader)
            {
                fieldName = "BC";
                attributeName = "CadastralQuarterNumber";
                alias = "Кадастровий квартал";
            }
            if (objectHeader == In4Model.BaseModel.ParcelHeader)
            {
                fieldName = "SC";
                attributeName = "ParcelMetricInfo/ParcelID";
                alias = "Земельна ділянка";
            }
            if (objectHeader == In4Model.BaseModel.LandParcelHeader)
            {
                fieldName = "CI";
                attributeName = "CadastralCode";
                alias = "Угіддя земельної ділянки";
            }
            object sourceObject = null;

            // Only objects whose Attributes are IN4GeoObjectAttributes are examined. Other map
            // objects are passed over.
            for (int i = 0; i < layer.Objects.Count; i++)
            {
                if (layer.Objects[i].Attributes is IN4GeoObjectAttributes)
                {
                    string code = "";
                    GeoPolygon errorPolygon = null;
                    ListError listErrors = new ListError();
                    // checkResult starts true and is only turned false by GetAndCheckPolygon. The
                    // error branch below therefore needs that call to have reported a failure.
                    bool checkResult = true;

                    // Source is the data the map object was built from: either an IN4 data object
                    // or an XML element. The two branches below handle each kind.
                    sourceObject = (layer.Objects[i].Attributes as IN4GeoObjectAttributes).Source;
                    if (sourceObject is In4DataObject)
                    {
                        In4DataObject data = sourceObject as In4DataObject;
                        // The code shown in the message comes from the attribute's value via
                        // ToString. It stays empty when the attribute or its value is missing.
                        In4DataAttribute attribute = data.GetAttribute(fieldName);
                        if (attribute != null && attribute.In4Data != null && attribute.In4Data.Value != null)
                        {
                            code = (attribute.In4Data.Value).ToString();
                        }
                        //Перевірка геометричного об'єкта про корректність його геометрії
                        In4Polygon polygon = data.GetAndCheckPolygon(ref checkResult, ref listErrors);
                        // A GeoPolygon is built only for a polygon that failed the check. A
                        // passing polygon leaves errorPolygon null, so nothing is added.
                        if (polygon != null && checkResult == false)
                        {
                            errorPolygon = polygon.GetGeoPolygon();
                        }
                    }
                    if (sourceObject is System.Xml.Linq.XElement)
                    {
                        System.Xml.Linq.XElement xElement = sourceObject as System.Xml.Linq.XElement;
                        // The XPath is evaluated relative to the source element. For a parcel,
                        // "ParcelMetricInfo/ParcelID" reads the ParcelID child of
                        // ParcelMetricInfo. Its text is used as the code only when it has no child
                        // elements.
                        System.Xml.Linq.XElement element = xElement.XPathSelectElement(attributeName);
                        if (element != null && element.Elements().Count() == 0 && element.Value != null)
                        {
                            code = element.Value;
                        }
                        // For XML sources the map object itself is taken as the error polygon when
                        // it is a GeoPolygon; otherwise the `as` cast gives null.
                        errorPolygon = layer.Objects[i] as Geometries.GeoPolygon;
                    }
                    if (checkResult == false && errorPolygon != null)
                    {
                        // The polygon goes into the error layer once, however many detailed errors
                        // are listed for it, so the map highlights it a single time.
                        errorsLayer.Objects.Add(errorPolygon);
                        // Default header, e.g. alias "Земельна ділянка" with code 12 gives:
                        // Земельна ділянка "12" має помилку геометрії.
                        string header = alias + " \"" + code + "\" має помилку геометрії";
                        string description = "";
                        ErrorCategory errorCategory = ErrorCategory.ProgramExeption;
                        if (listErrors != null && listErrors.Errors != null && listErrors.Errors.Count > 0)
                        {
                            // Each detailed error becomes its own row, all pointing at the same
                            // polygon. When FullDescription exists the header carries the short
                            // Description and the row text is FullDescription. Otherwise the
                            // generic header is used and Description becomes the row text. Each
                            // row takes its category from its own entry.
                            for (int j = 0; j < listErrors.Errors.Count; j++)
                            {
                                errorCategory = listErrors.Errors[j].Category;
                                if (listErrors.Errors[j].FullDescription != null)
                                {
                                    header = alias + " \"" + code + "\": " + listErrors.Errors[j].Description;
                                    description = listErrors.Errors[j].FullDescription;
                                }
                                else
                                {
                                    header = alias + " \"" + code + "\" має помилку геометрії";
                                    description = listErrors.Errors[j].Description;
                                }
                                errors.Add(new GeometryError(ErrorType.Error, header, description, errorCategory, errorPolygon));
                            }
                        }
                        else
                        {
                            // A failed check with no detailed errors still gets one generic row,
                            // with category ProgramExeption and no description.
                            errors.Add(new GeometryError(ErrorType.Error, header, description, errorCategory, errorPolygon));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Метод виконання контролю геомєтрії
        /// </summary>
        private void toolStripGISButtonCheckGeometry_Click(object sender, EventArgs e)
        {
            // Entry point of the geometry check. Order matters: the list and layer are reset, all
            // checks refill them, then the map, legend and error grid are redrawn.
            if (_currentContext == null) return;

            GeoLayers layers = _currentContext.Layers;
            List<GeometryError> errors = _currentContext.GeometryErrors;
            // Records whether the error layer was created by this call, so the legend item is
            // added only once, on the first check run for the context.
            bool isCreateErrorLayerAndLegendElement = false;
            if (_currentContext.GeometryErrorsLayer == null)
            {
                _currentContext.GeometryErrorsLayer = new GeoLayer(Geometries.GeoTypes.Polygon);
                isCreateErrorLayerAndLegendElement = true;
            }
            GeoLayer errorsLayer = _currentContext.GeometryErrorsLayer;
            if (layers == null || errors == null || errorsLayer == null) return;
            // Both collections are emptied before checking, so repeated runs or mode switches
            // never accumulate duplicate rows or polygons.
            errors.Clear();
            errorsLayer.Objects.Clear();
            // Repaints the form before the long check, then shows the wait cursor until the
            // results are displayed.
            this.Update();
            Cursor currentCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            // Per-polygon geometry checks run first; the three containment checks after them
            // append to the same list and layer.
            CheckGeometryCorrectnessAllObjects();
            CheckCadasterQuarterOutsideCadastralZone();
            CheckParcelOutsideCadasterQuarter();
            CheckLandParcelOutsideBlockParcel();
            // The legend item is only added when the legend already has a first item; with an
            // empty legend the error layer is still drawn but has no legend entry.
            if (isCreateErrorLayerAndLegendElement && gisControl.Legend != null && gisControl.Legend.Items != null && gisControl.Legend.Items.Count > 0 && gisControl.Legend.Items[0] != null)
            {
                Legend legend = gisControl.Legend;
                GroupLegendItem firstGroupItem = legend.Items[0] as GroupLegendItem;
                //Створення елемента легенди для шару помилок
                GeoLegendItem errorItem = new GeoLegendItem("Помилки", firstGroupItem, errorsLayer, null);
                firstGroupItem.Items.Add(errorItem);
                GeoLayerAppearance errorItemAppearance = errorItem.LayerAppearance as GeoLayerAppearance;
                errorItemAppearance.FillColor = System.Drawing.Color.Red;
                errorItemAppearance.FillStyle = GeoLayerAppearance.FillingStyle.Custom;
                // Re-initialising the legend control makes it pick up the item just added.
                legendControl.Initialize(legend);
            }
            gisControl.Invalidate();
            legendControl.Invalidate();
            // The error grid is refreshed from the context's list before the previous cursor is
            // restored.
            ShowGeometryErrorsList();
            this.Cursor = currentCursor;
        }

        /// <summary>
        /// Метод масштабування карти на усі об'єкти
        /// </summary>
        private void toolStripGISButtonFullExtent_Click(object sender, EventArgs e)
        {
            if (_currentContext != null)
            {
                // A null extent means there is nothing to zoom to, and the view is left unchanged.
                GeoRectangle globalBoundingBox = GetFullExtent();
                if (globalBoundingBox != null)
                {
                    this.gisControl.SetBoundingBox(globalBoundingBox);
                    this.gisControl.Invalidate();
                    // After every view change the control's resulting box is copied into the
                    // context's BoundingBoxForZoom. Zoom in/out, mouse move and error double-click
                    // do the same.
                    _currentContext.BoundingBoxForZoom = this.gisControl.BoundingBox;
                }
            }
        }

        /// <summary>
        /// Метод масштабування (наближення) карти
        /// </summary>
        private void toolStripGISButtonZoomIn_Click(object sender, EventArgs e)
        {
            if (_currentContext != null)
            {
                this.gisControl.ZoomIn();
                this.gisControl.Invalidate();
                _currentContext.BoundingBoxForZoom = this.gisControl.BoundingBox;
            }
        }

        /// <summary>
        /// Метод масштабування карти (віддалення)
        /// </summary>
        private void toolStripGISButtonZoomOut_Click(object sender, EventArgs e)
        {
            if (_currentContext != null)
            {
                this.gisControl.ZoomOut();
                this.gisControl.Invalidate();
                _currentContext.BoundingBoxForZoom = this.gisControl.BoundingBox;
            }
        }

        /// <summary>
        /// Метод виходу з програми
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Метод переміщення мишею по карті
        /// </summary>
        private void GISControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Coordinates are shown only once the legend has items. The pointer's pixel position
            // is inverted through the map transform into map coordinates.
            if (gisControl.Legend.Items.Count > 0)
            {
                //Обчисляємо координати в картографічних координатах
                if (_currentContext != null)
                {
                    PointD p = new PointD(e.Location.X, e.Location.Y);
                    gisControl.Transform.InvertTransformPoint(ref p);
                    // F02 prints two decimals, e.g. "X : 1234.50   Y : 678.00".
                    this.coordinatesInfo.Text = "X : " + p.X.ToString("F02") + "   Y : " + p.Y.ToString("F02");
                    // Each mouse move also refreshes the context's stored view box.
                    _currentContext.BoundingBoxForZoom = this.gisControl.BoundingBox;
                }
            }
        }

        /// <summary>
        /// Метод виклику форми "Про програму" (головне меню)
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The options flag chooses which of the two about dialogs is shown modally.
            if (OptionsForm.IsAboutBoxWithRENMEVIO)
            {
                AboutBoxWithUSAID ab = new AboutBoxWithUSAID();
                ab.ShowDialog();
            }
            else
            {
                AboutBox ab = new AboutBox();
                ab.ShowDialog();
            }
        }

        /// <summary>
        /// Метод запуску форми настройок
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionsForm options = new OptionsForm();
            options.ShowDialog();
        }

        /// <summary>
        /// Метод відображення карти в формі IN4
        /// </summary>
        private void toolStripGISButtonIn4Map_Click(object sender, EventArgs e)
        {
            // Acts only when the IN4 map isn't already shown. The IsIn4Map/IsXmlMap flags and the
            // two toolbar check marks are kept mutually exclusive.
            if (_currentContext != null && _currentContext.IsIn4Map == false)
            {
                Cursor currentCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                _currentContext.IsIn4Map = true;
                this.toolStripGISButtonIn4Map.Checked = true;
                _currentContext.IsXmlMap = false;
                this.toolStripGISButtonXmlMap.Checked = false;

                //Зберігаємо шар помилок в геометрії для оновлення цього шару потім
                bool isNeedRecalcCheck = false;
                // A non-null error layer means a check was run before. Since the layers are about
                // to be rebuilt, the check is run again so its errors match the new map objects.
                if (_currentContext.GeometryErrorsLayer != null)
                {
                    isNeedRecalcCheck = true;
                }
                // Layers are rebuilt before the recheck because the check reads the context's
                // current layers.
                _currentContext.CollectIn4Layers();
                if (isNeedRecalcCheck) toolStripGISButtonCheckGeometry_Click(null, null);
                ShowMap();
                this.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Метод відображення карти в формі XML
        /// </summary>
        private void toolStripGISButtonXmlMap_Click(object sender, EventArgs e)
        {
            // Mirror of the IN4 map handler: switches to XML layers, flips both flags and check
            // marks, and re-runs the geometry check if one was already run.
            if (_currentContext != null && _currentContext.IsXmlMap == false)
            {
                Cursor currentCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                _currentContext.IsIn4Map = false;
                this.toolStripGISButtonIn4Map.Checked = false;
                _currentContext.IsXmlMap = true;
                this.toolStripGISButtonXmlMap.Checked = true;
                bool isNeedRecalcCheck = false;
                if (_currentContext.GeometryErrorsLayer != null)
                {
                    isNeedRecalcCheck = true;
                }
                // Layers are rebuilt before the recheck, as in the IN4 handler, and the map is
                // redrawn last.
                _currentContext.CollectXmlLayers();
                if (isNeedRecalcCheck) toolStripGISButtonCheckGeometry_Click(null, null);
                ShowMap();
                this.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Метод перечитування шарів
        /// </summary>
        private void toolStripGISButtonRefresh_Click(object sender, EventArgs e)
        {
            // Rebuilds the layers of whichever map mode is active and redraws. Unlike a mode
            // switch, it does not re-run the geometry check.
            Cursor currentCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            if (_currentContext != null && _currentContext.IsIn4Map == true)
            {
                _currentContext.CollectIn4Layers();
                ShowMap();
            }
            if (_currentContext != null && _currentContext.IsXmlMap == true)
            {
                _currentContext.CollectXmlLayers();
                ShowMap();
            }
            this.Cursor = currentCursor;
        }

        /// <summary>
        /// Подія при виборі елемента в списку елементів, куди слід перейти в дереві Xml
        /// </summary>
        private void cbSelectGoToElement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // XML elements carry their TreeNode as an annotation. Picking an item moves the XML
            // tree's selection to that node; an element without one is ignored.
            if (cbSelectGoToElement.SelectedItem is SelectableXElement)
            {
                SelectableXElement selectedElement = cbSelectGoToElement.SelectedItem as SelectableXElement;
                if (selectedElement.Element != null)
                {
                    System.Windows.Forms.TreeNode node = selectedElement.Element.Annotation<System.Windows.Forms.TreeNode>();
                    if (node != null)
                    {
                        treeViewXml.SelectedNode = node;
                    }
                }
            }
        }


        /// <summary>
        /// Метод для заповнення списку швидкого переходу до необхідних елементів в дереві XML
        /// </summary>
        private void LoadSelectGoToElement()
        {
            // The handler is detached while the list is rebuilt so clearing and re-selecting items
            // doesn't navigate the tree. It is reattached at the end.
            this.cbSelectGoToElement.SelectedIndexChanged -= cbSelectGoToElement_SelectedIndexChanged;
            // The previous index is kept so the same position can be restored after refilling.
            int oldSelectedItem = this.cbSelectGoToElement.SelectedIndex;
            if (cbSelectGoToElement.Properties.Items != null) cbSelectGoToElement.Properties.Items.Clear();

            //Перевіряємо наявність налаштувань про необхідність проходження елементів
            XmlCheckingSet set = XmlCheckingSet.CheckingSet;
            // Items are only built when the checking set defines go-to elements and the context
            // holds a loaded XML document whose status is not None.
            if (set != null && set.ListGoToXElements != null && set.ListGoToXElements.Count > 0)
            {
                if (_currentContext != null && _currentContext.XmlStatus != DocumentStatus.None && _currentContext.XmlDocument != null)
                {
                    List<GoToXElement> listElements = set.ListGoToXElements;
                    List<SelectableXElement> selectableElements = new List<SelectableXElement>();
                    // Every descendant is visited in document order and matched against the
                    // configured entries. The first entry that matches wins, via break, so an
                    // element appears at most once.
                    var elements = _currentContext.XmlDocument.Descendants();
                    foreach (System.Xml.Linq.XElement el in elements)
                    {
                        // The name is compared as the full XName string, so a namespaced element
                        // compares as "{namespace}local".
                        string elName = el.Name.ToString();
                        for (int i = 0; i < listElements.Count; i++)
                        {
                            if (listElements[i].IsSelectable && listElements[i].ElementName == elName)
                            {
                                // An entry with no CheckParentElementName matches any element with
                                // its name. Otherwise the element must have a parent with exactly
                                // that name.
                                if (listElements[i].CheckParentElementName == null || listElements[i].CheckParentElementName.Length <= 0 || (el.Parent != null && (el.Parent == null || el.Parent.Name.ToString() == listElements[i].CheckParentElementName)))
                                {
                                    selectableElements.Add(new SelectableXElement(el, listElements[i]));
                                    break;
                                }
                            }
                        }
                    }
                    cbSelectGoToElement.Properties.Items.AddRange(selectableElements.ToArray());
                }
            }
            // The old index is reused if it is still in range, else the first item is chosen. E.g.
            // old index 5 with 3 new items gives 0; an old index of -1 keeps no selection.
            if (this.cbSelectGoToElement.Properties.Items.Count > 0)
            {
                if (oldSelectedItem < this.cbSelectGoToElement.Properties.Items.Count)
                {
                    this.cbSelectGoToElement.SelectedIndex = oldSelectedItem;
                }
                else
                {
                    this.cbSelectGoToElement.SelectedIndex = 0;
                }
                this.cbSelectGoToElement.Enabled = true;
            }
            else
            {
                // An empty list disables the combo box.
                this.cbSelectGoToElement.Enabled = false;
            }
            this.cbSelectGoToElement.SelectedIndexChanged += cbSelectGoToElement_SelectedIndexChanged;
        }

        private void richTextBoxIn4Fon_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Метод виклику команди "Провести конвертацію активного документу"
        /// </summary>
        private void convertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same action as the toolbar convert button, called with the same arguments.
            this.convertToolStripButton_Click(sender, e);
        }

        /// <summary>
        /// Метод виклику команди "Провести конвертацію" для всіх документів
        /// </summary>
        private void convertAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same action as the toolbar convert-all button.
            this.convertAllToolStripButton_Click(sender, e);
        }

        /// <summary>
        /// Подія виклику форми гарячих клавіш програми
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Alt together with Backspace, Escape, Enter or any of Q, W, E, R, T, Y opens the
            // hot-key form modally and marks the key as handled.
            if (e.Control && e.Alt && (e.KeyCode == Keys.Back || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return ||
                e.KeyCode == Keys.Q || e.KeyCode == Keys.W || e.KeyCode == Keys.E || e.KeyCode == Keys.R || e.KeyCode == Keys.T || e.KeyCode == Keys.Y))
            {
                HotKey formHotKey = new HotKey();
                formHotKey.ShowDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Метод для налаштування відповідності полів даних при відображенні у колонках таблиці
        /// </summary>
        /// <param name="columnView">Таблиця в яку загружаються дані</param>
        /// <param name="list">Колекція даних, за яким формуються колонки таблиці</param>
        private void CustomizeColumns(ColumnView columnView, System.Collections.IList list)
        {
            // Works on columns that already exist, so PopulateColumns must run first; it only
            // renames, hides or restyles them.
            if (columnView != null && columnView.Columns != null && columnView.Columns.Count > 0 && list != null)
            {
                TypeDescription listItemDescription = null;
                // The property description is taken from the first item's runtime type. For an
                // empty list it falls back to the list's first generic argument, e.g.
                // List<GeometryError> gives GeometryError. An empty non-generic list leaves
                // columns unchanged.
                if (list.Count > 0)
                {
                    listItemDescription = PropertyDescriptionHelper.GetTypeDescription(list[0]);
                }
                else
                {
                    Type colletionType = list.GetType();
                    if (colletionType.IsGenericType)
                    {
                        Type[] types = colletionType.GetGenericArguments();
                        if (types != null && types.Length > 0)
                        {
                            listItemDescription = PropertyDescriptionHelper.GetTypeDescription(types[0]);
                        }
                    }
                }

                if (listItemDescription != null && listItemDescription.ListProperties != null && listItemDescription.ListProperties.Count > 0)
                {
                    // Each column is matched to the property named by its FieldName. Visible
                    // properties set caption, tooltip and the memo editor. Hidden ones remove the
                    // column, and k is stepped back so the column shifted into its slot is not
                    // skipped. Columns with no matching property stay as populated.
                    for (int k = 0; k < columnView.Columns.Count; k++)
                    {
                        for (int i = 0; i < listItemDescription.ListProperties.Count; i++)
                        {
                            if (listItemDescription.ListProperties[i].PropertyInfo != null && listItemDescription.ListProperties[i].PropertyInfo.Name == columnView.Columns[k].FieldName)
                            {
                                if (listItemDescription.ListProperties[i].VisibleInTable)
                                {
                                    columnView.Columns[k].Caption = listItemDescription.ListProperties[i].Name;
                                    columnView.Columns[k].ToolTip = listItemDescription.ListProperties[i].Description;
                                    columnView.Columns[k].ColumnEdit = repositoryItemMemoEdit1;
                                    break;
                                }
                                else
                                {
                                    columnView.Columns.RemoveAt(k);
                                    k--;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Метод заповнення таблиці таблиці помилок даними для відображення
        /// </summary>
        /// <param name="grid">Візуальний елемент таблиці-даних</param>
        /// <param name="dataSource">Відображувані дані</param>
        private void LoadDataSourceToGrid(GridControl grid, System.Collections.IList dataSource)
        {
            // While true, the grids' Layout handlers skip saving column settings, so the rebuild
            // below cannot replace the user's saved widths. It is reset at the end.
            isErrorsLoaded = true;
            grid.DataSource = dataSource;
            grid.RefreshDataSource();
            if (grid.MainView is ColumnView)
            {
                ColumnView errorsView = grid.MainView as ColumnView;

                // Columns are cleared and regenerated from the new data. A null data source leaves
                // the grid with no columns.
                errorsView.Columns.Clear();
                if (dataSource != null)
                {
                    errorsView.PopulateColumns();
                    CustomizeColumns(errorsView, dataSource);
                    if (errorsView is GridView)
                    {
                        (errorsView as GridView).BestFitColumns();
                    }
                }

                // Saved column settings are reapplied to whichever of the three error views this
                // grid shows, matched by view identity.
                if (errorsView == gridIn4ErrorsView && this.ListIn4ErrorsColumns != null && ListIn4ErrorsColumns.Count > 0)
                {
                    clsReg.SetListColumnsToGrid(errorsView, this.ListIn4ErrorsColumns);
                }
                if (errorsView == gridXmlErrorsView && this.ListXmlErrorsColumns != null && ListXmlErrorsColumns.Count > 0)
                {
                    clsReg.SetListColumnsToGrid(errorsView, this.ListXmlErrorsColumns);
                }
                if (errorsView == gridGeometryErrorsView && this.ListGeometryErrorsColumns != null && ListGeometryErrorsColumns.Count > 0)
                {
                    clsReg.SetListColumnsToGrid(errorsView, this.ListGeometryErrorsColumns);
                }
            }
            grid.Update();
            isErrorsLoaded = false;
        }

        /// <summary>
        /// Перехід до помилки у вигляді елемента XML
        /// </summary>
        private void gridXmlErrorsView_DoubleClick(object sender, EventArgs e)
        {
            // The view comes from the event sender. The selected error navigates only when it is
            // an XmlError whose Sender is an XML node.
            GridView gridXmlErrorsView = sender as GridView;
            if (gridXmlErrorsView != null)
            {
                RALTAZO.DataProcessing.Error error = GetSelectedErrorObject(gridXmlErrorsView);
                if (error is XmlError)
                {
                    XmlError xmlError = error as XmlError;
                    if (xmlError != null && xmlError.Sender is System.Xml.Linq.XObject)
                    {
                        System.Xml.Linq.XObject xObject = xmlError.Sender as System.Xml.Linq.XObject;
                        // The TreeNode annotation links the XML node to its tree node. Selecting
                        // it scrolls the tree to the error.
                        System.Windows.Forms.TreeNode node = xObject.Annotation<System.Windows.Forms.TreeNode>();
                        if (node != null)
                        {
                            treeViewXml.SelectedNode = node;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Перехід до помилки у вигляді елемента карти
        /// </summary>
        private void gridGeometryErrorsView_DoubleClick(object sender, EventArgs e)
        {
            GridView gridGeometryErrorsView = sender as GridView;
            if (gridGeometryErrorsView != null)
            {
                RALTAZO.DataProcessing.Error error = GetSelectedErrorObject(gridGeometryErrorsView);
                if (error is GeometryError)
                {
                    GeometryError geoError = error as GeometryError;
                    if (geoError.GeoObject != null)
                    {
                        // The map is zoomed to the error object's bounding box, scaled by 1.2 to
                        // leave a margin around it, and the new view box is stored in the context.
                        GeoRectangle geoExtent = geoError.GeoObject.BoundingBox;
                        if (geoExtent != null)
                        {
                            geoExtent.Scale(1.2);
                            this.gisControl.SetBoundingBox(geoExtent);
                            this.gisControl.Invalidate();
                            _currentContext.BoundingBoxForZoom = this.gisControl.BoundingBox;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Перехід до помилки в тексті IN4
        /// </summary>
        private void gridIn4ErrorsView_DoubleClick(object sender, EventArgs e)
        {
            GridView gridIn4ErrorsView = sender as GridView;
            if (gridIn4ErrorsView != null)
            {
                RALTAZO.DataProcessing.Error error = GetSelectedErrorObject(gridIn4ErrorsView);
                if (error is IN4Processing.In4Error)
                {
                    IN4Processing.In4Error in4Error = error as IN4Processing.In4Error;
                    if (in4Error != null && in4Error.LineNumber > 0 && in4Error.LineNumber - 1 < richTextBoxIn4.Lines.Count())
                    {
                        int errorLength = 1;
                        int start = 0;
                        int currentLineNumber = 0;
                        int destineLineNumber = in4Error.LineNumber - 1;
                        int len = this.richTextBoxIn4.TextLength;
                        string text = this.richTextBoxIn4.Text;
                        while (start < len && currentLineNumber < destineLineNumber)
                        {
                            if (text[start++] == '\n') currentLineNumber++;
                        }
                        // By default the selection runs from Position to the end of the line: a
                        // 20-character line with Position 5 gives 15. A Position at or past the
                        // end gives length 1.
                        if (in4Error.Position < richTextBoxIn4.Lines[in4Error.LineNumber - 1].Length)
                        {
                            errorLength = richTextBoxIn4.Lines[in4Error.LineNumber - 1].Length - in4Error.Position;
                        }
                        else
                        {
                            errorLength = 1;
                        }

                        // A positive ErrorLength shorter than that default narrows it, e.g.
                        // ErrorLength 4 selects 4 characters.
                        if (in4Error.ErrorLength > 0 && in4Error.ErrorLength < errorLength)
                        {
                            errorLength = in4Error.ErrorLength;
                        }

                        // The selection starts at the line's offset plus the error's column
                        // position.
                        this.richTextBoxIn4.Select(start + in4Error.Position, errorLength);
                    }
                }
            }
        }

        /// <summary>
        /// Визначає помилку, що обрана для переходу, виходячи з обраного рядка
        /// </summary>
        private RALTAZO.DataProcessing.Error GetSelectedErrorObject(ColumnView columnView)
        {
            // Returns the focused row only when rows are selected, the focused handle is
            // non-negative and the row is an Error. Any exception from the grid is swallowed and
            // gives null.
            if (columnView != null && columnView.SelectedRowsCount > 0 && columnView.FocusedRowHandle >= 0)
            {
                try
                {
                    object focusedRow = columnView.GetFocusedRow();
                    if (focusedRow is RALTAZO.DataProcessing.Error)
                    {
                        return focusedRow as RALTAZO.DataProcessing.Error;
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Метод збереження ширини колонок таблиці
        /// </summary>
        /// <param name="view">Таблиця помилок</param>
        /// <param name="listColumns">Колекція для запису</param>
        private void saveErrorsViewColumns(GridView view, ref Dictionary<string, clsGridColumn> listColumns)
        {
            // Skipped while LoadDataSourceToGrid is rebuilding columns. Otherwise the whole field
            // behind the ref is replaced by a fresh dictionary read from the grid.
            if (!isErrorsLoaded)
            {
                if (view != null)
                {
                    listColumns = clsReg.GetListColumnsFromGrid(view);
                }
            }
        }

        /// <summary>
        /// Each error grid saves its layout into its own field, which LoadDataSourceToGrid
        /// reapplies the next time that grid is filled.
        /// </summary>
        private void gridIn4ErrorsView_Layout(object sender, EventArgs e)
        {
            saveErrorsViewColumns(gridIn4ErrorsView, ref ListIn4ErrorsColumns);
        }

        /// <summary>
        /// Same as the IN4 handler, for the XML error grid.
        /// </summary>
        private void gridXmlErrorsView_Layout(object sender, EventArgs e)
        {
            saveErrorsViewColumns(gridXmlErrorsView, ref ListXmlErrorsColumns);
        }

        /// <summary>
        /// Same as the IN4 handler, for the geometry error grid.
        /// </summary>
        private void gridGeometryErrorsView_Layout(object sender, EventArgs e)
        {
            saveErrorsViewColumns(gridGeometryErrorsView, ref ListGeometryErrorsColumns);
        }

        private void tsMenuItemCut_Click(object sender, EventArgs e)
        {
            // Cut only runs when there is selected text.
            if (richTextBoxIn4.SelectedText != "")
            {
                this.richTextBoxIn4.Cut();
            }
        }

        private void tsMenuItemCopy_Click(object sender, EventArgs e)
        {
            // Copy needs a non-empty selection.
            if (richTextBoxIn4.SelectionLength > 0)
            {
                richTextBoxIn4.Copy();
            }
        }

        private void tsMenuItemPaste_Click(object sender, EventArgs e)
        {
            // Paste is only attempted when the clipboard holds text.
            IDataObject iData = Clipboard.GetDataObject();

            // Determines whether data is in a format you can use.
            if (iData != null && iData.GetDataPresent(DataFormats.Text))
            {
                this.richTextBoxIn4.Paste();
            }
        }

        private void tsMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Behaves like the Delete key. With no selection, the character after the caret is
            // selected, unless the caret is at the end of the text.
            if (this.richTextBoxIn4.SelectionStart >= 0)
            {
                if (richTextBoxIn4.SelectionLength == 0 && this.richTextBoxIn4.SelectionStart < this.richTextBoxIn4.Text.Length)
                {
                    this.richTextBoxIn4.Select(this.richTextBoxIn4.SelectionStart, 1);
                }
                if (richTextBoxIn4.SelectionLength > 0)
                {
                    // The clipboard is read first because Cut overwrites it. The old contents are
                    // then put back, or the clipboard is cleared if it was empty, so deleting
                    // never changes the clipboard. Clipboard failures are ignored.
                    IDataObject iData = Clipboard.GetDataObject();

                    this.richTextBoxIn4.Cut();
                    try
                    {
                        if (iData != null)
                        {
                            Clipboard.Clear();
                            Clipboard.SetDataObject(iData);
                        }
                        else
                        {
                            Clipboard.Clear();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void tsMenuItemUndo_Click(object sender, EventArgs e)
        {
            if (richTextBoxIn4.CanUndo)
            {
                richTextBoxIn4.Undo();
            }
        }

        private void tsMenuItemRedo_Click(object sender, EventArgs e)
        {
            if (richTextBoxIn4.CanRedo)
            {
                richTextBoxIn4.Redo();
            }
        }

        private void tsMenuItemFind_Click(object sender, EventArgs e)
        {
            // A single Find window is reused through FindTextOptions.CurrentFindText. A new one is
            // made for the IN4 text box only when none exists.
            FindTextOptions formFindOptions = null;
            if (FindTextOptions.CurrentFindText != null)
            {
                formFindOptions = FindTextOptions.CurrentFindText;
            }
            else
            {
                formFindOptions = new FindTextOptions(this.richTextBoxIn4);
            }
            // Selected text, if any, becomes the search text.
            if (richTextBoxIn4.SelectionLength > 0)
            {
                formFindOptions.TextForFind = richTextBoxIn4.SelectedText;
            }
            // The window is shown non-modally with this form as owner, or brought to front if
            // already open.
            if (!formFindOptions.Visible)
                formFindOptions.Show(this);
            else
                formFindOptions.Activate();
        }

        private void in4TextContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Copy, Cut and Delete are enabled only while text is selected.
            if (richTextBoxIn4.SelectionLength > 0)
            {
                tsMenuItemCopy.Enabled = true;
                tsMenuItemCut.Enabled = true;
                tsMenuItemDelete.Enabled = true;
            }
            else
            {
                tsMenuItemCopy.Enabled = false;
                tsMenuItemCut.Enabled = false;
                tsMenuItemDelete.Enabled = false;
            }

            // Paste is enabled only when the clipboard offers text, matching the check in the
            // paste handler.
            IDataObject iData = Clipboard.GetDataObject();

            // Determines whether data is in a format you can use.
            if (iData != null && iData.GetDataPresent(DataFormats.Text))
            {
                tsMenuItemPaste.Enabled = true;
            }
            else
            {
                tsMenuItemPaste.Enabled = false;
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Pending edits on the IN4 page are checked first, before the save conditions below
            // are evaluated.
            CheckOnEditsIn4Page(true);
            if (_currentContext != null)
            {
                // Tab 0 is the IN4 page and tab 1 the XML page, as the file filters below show.
                // IN4 is offered for saving only when Edited; XML when Edited, Converted or New.
                // Otherwise the command does nothing.
                if ((tabControl.SelectedIndex == 0 && _currentContext.In4Status == DocumentStatus.Edited) ||
                    (tabControl.SelectedIndex == 1 && (_currentContext.XmlStatus == DocumentStatus.Edited || _currentContext.XmlStatus == DocumentStatus.Converted || _currentContext.XmlStatus == DocumentStatus.New))
                 )
                {
                    DialogResult dialogResult = DialogResult.OK;
                    // Pending XML edits are written into the document before the dialog opens, and
                    // again just before saving.
                    SaveXmlEditsIdNeed();
                    SaveFileDialog sfd = new SaveFileDialog();
                    if (tabControl.SelectedIndex == 1)
                    {
                        sfd.Filter = "XML files(*.xml)|*.xml";
                        // The dialog starts with only the file name part of the current path for
                        // the active page.
                        sfd.FileName = Path.GetFileName(_currentContext.FileNameXml);
                    }
                    else
                    {
                        sfd.Filter = "IN4 files(*.in4)|*.in4";
                        sfd.FileName = Path.GetFileName(_currentContext.FileNameIN4);
                    }
                    dialogResult = sfd.ShowDialog();
                    // The context's file name changes only when the user confirms; cancelling
                    // leaves both name and file untouched.
                    if (dialogResult == DialogResult.OK)
                    {
                        if (tabControl.SelectedIndex == 1)
                        {
                            _currentContext.FileNameXml = sfd.FileName;
                        }
                        if (tabControl.SelectedIndex == 0)
                        {
                            _currentContext.FileNameIN4 = sfd.FileName;
                        }
                    }

                    if (dialogResult == DialogResult.OK)
                    {
                        this.Update();
                        Cursor currentCursor = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;
                        bool saveResult = false;
                        string saveErrorString = "";
                        if (tabControl.SelectedIndex == 0)
                        {
                            saveResult = _currentContext.SaveIn4(ref saveErrorString);
                        }
                        if (tabControl.SelectedIndex == 1)
                        {
                            SaveXmlEditsIdNeed();
                            saveResult = _currentContext.SaveXml(ref saveErrorString);
                        }
                        // A failed save with an error text shows it in a message box. Otherwise
                        // the document's tree node is renamed to plain "IN4" or "XML".
                        if (saveResult == false && saveErrorString.Length > 0)
                        {
                            System.Windows.Forms.MessageBox.Show(saveErrorString, "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            if (tabControl.SelectedIndex == 0 && _currentContext.In4Tag is System.Windows.Forms.TreeNode)
                            {
                                (_currentContext.In4Tag as System.Windows.Forms.TreeNode).Text = "IN4";
                            }
                            if (tabControl.SelectedIndex == 1 && _currentContext.XmlTag is System.Windows.Forms.TreeNode)
                            {
                                (_currentContext.XmlTag as System.Windows.Forms.TreeNode).Text = "XML";
                            }
                        }
                        // Button states are refreshed after saving, then the cursor is restored.
                        SetButtonEnebles();
                        this.Cursor = currentCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Метод завантаження списку завантажених XSD схем у список вибору схем
        /// </summary>
        private void LoadXSDSchemas()
        {
            // The handler is detached so the selections made while refilling don't change the
            // context's current schema.
            this.cbListXSDSchemas.SelectedIndexChanged -= cbListXSDSchemas_SelectedIndexChanged;
            this.cbListXSDSchemas.Properties.Items.Clear();
            if (_currentContext != null && _currentContext.XmlProcessingData != null)
            {
                bool isSelectedInit = false;
                if (_currentContext.XmlProcessingData.ListLoadedXSD != null)
                {
                    // Loaded schemas are listed in order, and the context's current one is
                    // selected as it is added.
                    foreach (XSDItem item in _currentContext.XmlProcessingData.ListLoadedXSD)
                    {
                        cbListXSDSchemas.Properties.Items.Add(item);
                        if (_currentContext.XmlProcessingData.CurrentXSDItem == item)
                        {
                            cbListXSDSchemas.SelectedIndex = cbListXSDSchemas.Properties.Items.Count - 1;
                            isSelectedInit = true;
                        }
                    }
                }
                // The common schema item is always appended last. When no loaded schema is current
                // it is selected, e.g. with 2 loaded schemas, index 2.
                cbListXSDSchemas.Properties.Items.Add(XmlProcessing.XmlProcessing.CommonXSDItem);
                if (isSelectedInit == false)
                {
                    cbListXSDSchemas.SelectedIndex = cbListXSDSchemas.Properties.Items.Count - 1;
                }
            }
            this.cbListXSDSchemas.SelectedIndexChanged += cbListXSDSchemas_SelectedIndexChanged;
        }

        /// <summary>
        /// Метод-подія для вибору поточної XSD схеми
        /// </summary>
        private void cbListXSDSchemas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The current schema set is reset to null first, then set to the loaded item that is
            // the selected object. Picking the common item, which isn't in ListLoadedXSD, leaves
            // it null.
            if (_currentContext != null && _currentContext.XmlProcessingData != null)
            {
                _currentContext.XmlProcessingData.SetCurrentSchemaSets(null);

                if (_currentContext.XmlProcessingData.ListLoadedXSD != null)
                {
                    foreach (XSDItem item in _currentContext.XmlProcessingData.ListLoadedXSD)
                    {
                        if (item == cbListXSDSchemas.SelectedItem)
                        {
                            _currentContext.XmlProcessingData.SetCurrentSchemaSets(item);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Очищення ресурсів
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, before the base
            // form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
