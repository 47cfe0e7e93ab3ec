/*
 * Implements the add, delete and replace buttons of the XML tree editor, and geometric checks on
 * cadastral layers. Each XML node is paired with its TreeView node: an XObject carries its
 * TreeNode as an annotation, and each TreeNode holds its XObject in Tag. Every edit changes the
 * XDocument and the matching tree nodes together, inside BeginUpdate/EndUpdate, then refreshes
 * selection, buttons and the go-to list. The check methods read polygons and identifying codes
 * from the layers of the current context. They append each finding to the shared GeometryErrors
 * list and its polygon to GeometryErrorsLayer, so repeated calls add to earlier results rather
 * than replacing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using RALTAZO;
using RALTAZO.DataProcessing;
using IN4Processing;
using static IN4Processing.In4Model;
using In4ToXmlProcessing;
using log4net;
using GIS;
using Shape;
using VectorOperation;
using Geometries;

namespace IN4Converter
{
    /// <summary>
    /// Класс формы
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Добавление нового элемента выбранного в выпадающем списке
        /// </summary>
        private void btnAddElement_Click(object sender, EventArgs e)
        {
            // Получаем список доступных объектов для добавления
            List<XObject> addedXObject = null;
            List<XmlSchemaObject> addedXmlObject = null;
            bool getSchemaOnly = true;
            // The last flag is true unless IsXmlSchemaChoice reports a choice at the current
            // position, so the candidate list is narrowed to attributes outside a choice.
            bool getAttributesOnly = !IsXmlSchemaChoice();
            // Both lists are filled through ref parameters and may stay null, which the guard
            // below treats the same as an empty list.
            GetListXObjectForAdded(ref addedXObject, ref addedXmlObject, getSchemaOnly, getAttributesOnly);
            XElement xEl = GetCurrentXElement();
            XmlSchemaElement xmlEl = GetCurrentXmlSchemaElement();
            // Nothing happens without a current XML element, its schema element and at least one
            // candidate in each list. The dialog has nothing to offer in those cases.
            if (xEl != null && xmlEl != null && addedXObject != null && addedXObject.Count > 0 && addedXmlObject != null && addedXmlObject.Count > 0)
            {
                // Инициализируем форму
                SelectElementForm form = new SelectElementForm(xEl, addedXObject, addedXmlObject, false);
                // The final false tells the dialog that the current element is not being swapped
                // within a parent choice, unlike the replace handler, which passes its computed
                // flag.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Update();
                    // The previous cursor is kept here and put back at the end of the OK branch,
                    // after all tree work is finished.
                    Cursor oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    // Repainting is suspended until EndUpdate further down, so the tree does not
                    // redraw after each node insertion.
                    treeViewXml.BeginUpdate();

                    XObject xObject = form.GetSelectObject();
                    XElement xCreateElement = xObject as XElement;
                    // The dialog returns one object, so at most one of these casts succeeds, and
                    // at most one of the two branches below runs.
                    XAttribute xCreateAttribute = xObject as XAttribute;
                    // The annotation links the XML element to its tree node. Without it, neither
                    // branch runs, but the refresh steps at the end still execute.
                    TreeNode nodeCur = xEl.Annotation<TreeNode>();
                    TreeNode nodeNew = null;
                    // The scroll position is captured before any node moves, so it can be restored
                    // once the inserts are done.
                    TreeNode treeViewXmlTopNode = treeViewXml.TopNode;

                    // Если выбранный для добавления объект - Атрибут
                    if (xCreateAttribute != null && nodeCur != null && Context != null && Context.XmlProcessingData != null)
                    {
                        // XML attribute order carries no meaning, so the attribute is simply
                        // appended. The tree, however, keeps attribute nodes ahead of child nodes,
                        // which the loop below preserves.
                        xEl.Add(xCreateAttribute);
                        Context.CheckXML(xEl);
                        TreeNode nodeAttr = GetTreeNodeFromXObject(xCreateAttribute);
                        // After the loop, pos is the index of the first child node whose Tag is
                        // not an XAttribute. For children [attr, attr, elem], pos ends at 2; if
                        // every child is an attribute, pos equals the count and the node is
                        // appended.
                        int pos = 0;
                        // Определяем позицию для вставки Атрибута (позиция перед Элементами)
                        for (pos = 0; pos < nodeCur.Nodes.Count; pos++)
                        {
                            if (!(nodeCur.Nodes[pos].Tag is XAttribute))
                            {
                                break;
                            }
                        }
                        nodeCur.Nodes.Insert(pos, nodeAttr);
                    }

                    // Если выбранный для добавления объект - Элемент
                    if (xCreateElement != null && nodeCur != null && Context != null && Context.XmlProcessingData != null)
                    {
                        List<XmlSchemaObject> objListSchem = null;
                        // The schema children come back in declared order, and that order decides
                        // where the new element goes among existing siblings.
                        GetListSchemaAllChildObjects(ref objListSchem);
                        if (objListSchem != null)
                        {
                            // This variable keeps its value across iterations. It ends up pointing
                            // at the existing child for the last schema item seen so far, which
                            // becomes the anchor for insertion.
                            XElement xRenewCurElement = null;
                            for (int j = 0; j < objListSchem.Count; j++)
                            {
                                // Если схемный объект - Группа ( choice )
                                if (objListSchem[j] is XmlSchemaGroupBase)
                                {
                                    XmlSchemaGroupBase group = objListSchem[j] as XmlSchemaGroupBase;
                                    // Once the match in this group has been inserted, the flag
                                    // makes the remaining items of the group skip both the lookup
                                    // and the insert.
                                    bool added = false;
                                    foreach (var item in group.Items)
                                    {
                                        if (!added && item is XmlSchemaElement)
                                        {
                                            XmlSchemaElement schEl = item as XmlSchemaElement;
                                            if (schEl != null)
                                            {
                                                string elName = schEl.Name;
                                                // The qualified name is used when present because it
                                                // is what the XML children are matched against.
                                                if (schEl.QualifiedName != null)
                                                {
                                                    elName = schEl.QualifiedName.Name;
                                                }
                                                // Ищем в текущем элементе дочерний для вставки нового
                                                if (xEl.Element(elName) != null)
                                                {
                                                    // Element returns the first child with this name.
                                                    // The run of same-named siblings after it is walked
                                                    // only at insertion time.
                                                    xRenewCurElement = xEl.Element(elName);
                                                }
                                                // Тегам нужен позиционный порядок их расположения по документации
                                                if (elName == xCreateElement.Name.ToString())
                                                {
                                                    // Если дочерних нет - вставляем первым
                                                    if (xRenewCurElement == null)
                                                    {
                                                        // ... первым
                                                        xEl.AddFirst(xCreateElement);
                                                        Context.SetDefaultElementsValue(xCreateElement);
                                                        // Defaults are filled in and the parent is checked
                                                        // before the tree node is built from the new
                                                        // element.
                                                        Context.CheckXML(xEl);
                                                        TreeNode nodeNewChild = GetTreeNodeFromXObject(xCreateElement);
                                                        // The tree index is one past the last node in front
                                                        // of the first element node. For children [attr,
                                                        // text, elem], pos becomes 2, and with no element
                                                        // nodes it equals the count.
                                                        int pos = 0;
                                                        // Определяем позицию для вставки Элемента (позиция после Аттрибутов)
                                                        if (nodeCur.Nodes.Count > 0)
                                                        {
                                                            for (int i = 0; i < nodeCur.Nodes.Count; i++)
                                                            {
                                                                if (nodeCur.Nodes[i].Tag is XElement)
                                                                {
                                                                    break;
                                                                }
                                                                pos = i + 1;
                                                            }
                                                        }
                                                        nodeCur.Nodes.Insert(pos, nodeNewChild);
                                                    }
                                                    else
                                                    {
                                                        // ... после последнего найденного ребенка с таким же именем
                                                        XElement xCurRef = xRenewCurElement;
                                                        // Starting from the first matching child, this walks
                                                        // consecutive siblings with the same name. For
                                                        // children b, b, c anchored at the first b, xCurRef
                                                        // stops on the second b.
                                                        foreach (var remEl in xRenewCurElement.ElementsAfterSelf())
                                                        {
                                                            if (remEl.Name.ToString() != xRenewCurElement.Name.ToString())
                                                            {
                                                                break;
                                                            }
                                                            xCurRef = remEl;
                                                        }
                                                        // The new element goes directly after that run. It
                                                        // therefore follows every same-named sibling that
                                                        // precedes any differently named one.
                                                        xCurRef.AddAfterSelf(xCreateElement);
                                                        Context.SetDefaultElementsValue(xCreateElement);
                                                        // The tree node of the reference sibling positions
                                                        // the new node next to it in the tree.
                                                        nodeNew = xCurRef.Annotation<TreeNode>();
                                                        Context.CheckXML(xEl);
                                                        TreeNode nodeNewChild = GetTreeNodeFromXObject(xCreateElement);
                                                        if (nodeNew != null)
                                                        {
                                                            int pos = nodeCur.Nodes.IndexOf(nodeNew);
                                                            // If the reference node is not a direct child of the
                                                            // current tree node, IndexOf returns -1 and no tree
                                                            // node is inserted.
                                                            if (pos >= 0)
                                                            {
                                                                nodeCur.Nodes.Insert(pos + 1, nodeNewChild);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // When the reference sibling has no tree node, the
                                                            // new node is appended after all existing child
                                                            // nodes.
                                                            nodeCur.Nodes.Add(nodeNewChild);
                                                        }
                                                    }
                                                    // Marks the group as handled. The outer loop over
                                                    // schema objects still continues, because only the
                                                    // element branch below breaks out of it.
                                                    added = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Если схемный элемент - Элемент
                                if (objListSchem[j] is XmlSchemaElement)
                                {
                                    // A plain schema element is handled like one group item, with
                                    // the same anchor tracking and insertion rules.
                                    XmlSchemaElement schElement = objListSchem[j] as XmlSchemaElement;
                                    string elName = schElement.Name;
                                    if (schElement.QualifiedName != null)
                                    {
                                        elName = schElement.QualifiedName.Name;
                                    }
                                    // Ищем в текущем элементе дочерний для вставки нового
                                    if (xEl.Element(elName) != null)
                                    {
                                        xRenewCurElement = xEl.Element(elName);
                                    }
                                    // Тегам нужен позиционный порядок их расположения по документации
                                    if (elName == xCreateElement.Name.ToString())
                                    {
                                        // Если дочерних нет - вставляем первым
                                        if (xRenewCurElement == null)
                                        {
                                            // Определяем ограничит ли тег <td></td>, нужно для чтоб добавить тег 1 и его пробелы
                                            XNode pos = null;
                                            bool lim = false;
                                            // An element whose only content is a single text node
                                            // is a special case. That text is remembered so its
                                            // tree node can be recreated next to the new child.
                                            if (xEl.Nodes().Count() == 1 && xEl.Nodes().ToArray()[0] is XText)
                                            {
                                                lim = true;
                                                pos = xEl.Nodes().ToArray()[0] as XText;
                                            }
                                            // ... первым
                                            xEl.AddFirst(xCreateElement);
                                            Context.SetDefaultElementsValue(xCreateElement);
                                            Context.CheckXML(xEl);
                                            TreeNode nodeNewChild = GetTreeNodeFromXObject(xCreateElement);
                                            int pos2 = 0;
                                            bool containOnlyText = false;
                                            // Определяем позицию для вставки Элемента (позиция после Аттрибутов)
                                            if (nodeCur.Nodes.Count > 0)
                                            {
                                                for (int i = 0; i < nodeCur.Nodes.Count; i++)
                                                {
                                                    if (nodeCur.Nodes[i].Tag is XElement)
                                                    {
                                                        break;
                                                    }
                                                    pos2 = i + 1;
                                                }
                                            }
                                            else
                                            {
                                                containOnlyText = true;
                                            }
                                            nodeCur.Nodes.Insert(pos2, nodeNewChild);

                                            // После второго добаления елемента проверяем пробелы, если нет, то добавляем
                                            if (containOnlyText && lim)
                                            {
                                                // A tree node is built from the remembered text and
                                                // placed right after the new element's node. The
                                                // tree then mirrors the XML order: new element
                                                // first, then the text.
                                                TreeNode nodePos = GetTreeNodeFromXObject(pos as XText);
                                                if (nodePos != null)
                                                {
                                                    nodeCur.Nodes.Insert(pos2 + 1, nodePos);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // ... после последнего найденного ребенка с таким же именем
                                            XElement xCurRef = xRenewCurElement;
                                            foreach (var remEl in xRenewCurElement.ElementsAfterSelf())
                                            {
                                                if (remEl.Name.ToString() != xRenewCurElement.Name.ToString())
                                                {
                                                    break;
                                                }
                                                xCurRef = remEl;
                                            }
                                            xCurRef.AddAfterSelf(xCreateElement);
                                            Context.SetDefaultElementsValue(xCreateElement);
                                            nodeNew = xCurRef.Annotation<TreeNode>();
                                            Context.CheckXML(xEl);
                                            TreeNode nodeNewChild = GetTreeNodeFromXObject(xCreateElement);
                                            if (nodeNew != null)
                                            {
                                                int pos = nodeCur.Nodes.IndexOf(nodeNew);
                                                if (pos >= 0)
                                                {
                                                    nodeCur.Nodes.Insert(pos + 1, nodeNewChild);
                                                }
                                            }
                                            else
                                            {
                                                nodeCur.Nodes.Add(nodeNewChild);
                                            }
                                        }
                                        // Ends the scan over schema objects once the matching
                                        // element has been inserted.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // These refresh steps run even when neither branch inserted anything, for
                    // example when the selected object had no tree node.
                    SaveXmlEditsIdNeed();
                    ResetTreeViewXmlImageKeys();

                    // Иначе выбор изменяется на тот, что был выбран при открытии формы
                    treeViewXml_AfterSelect(treeViewXml, new TreeViewEventArgs(nodeCur));
                    if (treeViewXmlTopNode != null)
                    {
                        // Restoring the captured top node brings the tree back to its previous
                        // scroll position.
                        treeViewXml.TopNode = treeViewXmlTopNode;
                    }

                    treeViewXml.EndUpdate();

                    // Button states, the go-to list and the edited flag are refreshed only after
                    // EndUpdate, once the tree reflects the change.
                    SetBtnEnable();
                    LoadSelectGoToElement();
                    SetXmlEdited();

                    this.Cursor = oldCursor;
                }
            }
        }

        /// <summary>
        /// Удаляет выбранный элемент
        /// </summary>
        private void btnDeleteElement_Click(object sender, EventArgs e)
        {
            // Only a selected node whose Tag holds an XML object can be deleted.
            if (treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag is XObject)
            {
                XObject xOb = treeViewXml.SelectedNode.Tag as XObject;
                // A node without a parent, such as the root element, is never removed here. An
                // attribute's Parent is its owning element, so attributes pass this check.
                if (xOb.Parent != null)
                {
                    // Получаем узел TreeNode для удаления
                    TreeNode nodeRemove = xOb.Annotation<TreeNode>();
                    if (nodeRemove != null)
                    {
                        XAttribute xAtt = xOb as XAttribute;
                        XElement xEl = xOb as XElement;
                        XComment xCom = xOb as XComment;
                        XText xText = xOb as XText;

                        // Other XML node kinds, such as processing instructions, leave this
                        // question empty, but the confirmation dialog is still shown.
                        string quest = "";

                        // Если выбранный для удаления объект - Текст
                        if (xText != null)
                        {
                            quest = "Ви впевнені, що хочете видалити текст?";
                        }

                        // Если выбранный для удаления объект - Комментарий
                        if (xCom != null)
                        {
                            quest = "Ви впевнені, що хочете видалити коментар?";
                        }

                        // Если выбранный для удаления объект - Атрибут
                        if (xAtt != null)
                        {
                            string annot = XmlProcessing.XmlProcessing.GetXAttributeAnnotation(xAtt);
                            string name = GetLabelForTreeNodeFromXObject(xOb, null);
                            // For an attribute "a" with annotation "x", the question ends in
                            // 'a'\n(x)?. With an empty annotation it ends in 'a'?.
                            quest = "Ви впевнені, що хочете видалити атрибут '" + name + "'" + ((annot.Length > 0) ? ("\n(" + annot + ")?") : ("?"));
                        }

                        // Если выбранный для удаления объект - Элемент
                        if (xEl != null)
                        {
                            string annot = XmlProcessing.XmlProcessing.GetXElementAnnotation(xEl);
                            string name = GetLabelForTreeNodeFromXObject(xOb, null);
                            // The element question adds the annotation on its own line when
                            // present and mentions that the element's attributes go with it.
                            quest = "Ви впевнені, що хочете видалити елемент '" + name + "'\n" + ((annot.Length > 0) ? ("(" + annot + ")\n") : (""))
                                + "з усіма його атрибутами?";
                        }

                        // Запрашиваем подтверждение на удаление
                        DialogResult result = MessageBox.Show(quest, "Підтвердіть видалення",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        // Declining the dialog leaves both the XML and the tree untouched.
                        if (result == DialogResult.Yes)
                        {
                            this.Update();
                            Cursor oldCursor = this.Cursor;
                            this.Cursor = Cursors.WaitCursor;

                            treeViewXml.BeginUpdate();

                            // Удаляем узел TreeView
                            nodeRemove.Remove();

                            // XText also covers CDATA sections, because XCData derives from XText.
                            if (xText != null)
                            {
                                xText.Remove();
                            }

                            if (xCom != null)
                            {
                                xCom.Remove();
                            }

                            if (xAtt != null)
                            {
                                xAtt.Remove();
                            }

                            if (xEl != null)
                            {
                                // Removing an element detaches it together with its attributes and
                                // all its descendants.
                                xEl.Remove();
                            }

                            treeViewXml.EndUpdate();
                            SetBtnEnable();
                            LoadSelectGoToElement();
                            SetXmlEdited();

                            this.Cursor = oldCursor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Заменяет выбранный элемент на другой
        /// </summary>
        private void btnReplaceElement_Click(object sender, EventArgs e)
        {
            List<XObject> addedXObject = null;
            List<XmlSchemaObject> addedXmlObject = null;

            // Unlike adding, this requests element candidates and passes the parent-choice flag.
            // That flag also selects which replacement mode runs below.
            bool getSchemaOnly = false;
            bool getElementsOnly = true;
            bool parentXmlSchemaChoice = IsParentXmlSchemaChoice();
            GetListXObjectForAdded(ref addedXObject, ref addedXmlObject, getSchemaOnly, getElementsOnly, parentXmlSchemaChoice);

            XElement xEl = GetCurrentXElement();
            XmlSchemaElement xmlEl = GetCurrentXmlSchemaElement();

            // Context and its processing data are also required here, so the dialog is never shown
            // when they are missing.
            if (xEl != null && xmlEl != null && addedXObject != null && addedXObject.Count > 0 && addedXmlObject != null && addedXmlObject.Count > 0 &&
                Context != null && Context.XmlProcessingData != null)
            {
                // Инициализируем форму
                SelectElementForm form = new SelectElementForm(xEl, addedXObject, addedXmlObject, parentXmlSchemaChoice);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Update();
                    Cursor oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    treeViewXml.BeginUpdate();

                    // Top node is captured after BeginUpdate here. It may be cleared below if the
                    // node it points at gets removed.
                    TreeNode treeViewXmlTopNode = treeViewXml.TopNode;
                    XElement xCreateElement = form.GetSelectObject() as XElement;
                    TreeNode nodeCur = xEl.Annotation<TreeNode>();

                    if (xCreateElement != null && nodeCur != null)
                    {
                        // Inside a parent choice, the element itself is swapped for the chosen
                        // alternative at the same position.
                        if (parentXmlSchemaChoice)
                        {
                            TreeNode nodeParentEl = nodeCur.Parent;
                            // The index is taken before the XML changes, so the new tree node
                            // lands exactly where the old one was.
                            int idx = nodeParentEl.Nodes.IndexOf(nodeCur);

                            xEl.ReplaceWith(xCreateElement);
                            Context.SetDefaultElementsValue(xCreateElement);
                            // The check runs on the new element's parent, since the element itself
                            // is the part that changed.
                            Context.CheckXML(xCreateElement.Parent);

                            TreeNode nodeNew = GetTreeNodeFromXObject(xCreateElement);
                            nodeParentEl.Nodes.RemoveAt(idx);
                            nodeParentEl.Nodes.Insert(idx, nodeNew);
                            // Selection and nodeCur move to the new node, because the old node and
                            // its XML element are no longer in the tree.
                            treeViewXml.SelectedNode = nodeNew;
                            nodeCur = nodeNew;
                        }
                        else
                        {
                            // Удаляем из дерева дочерние ноды с XElement
                            foreach (TreeNode no in nodeCur.Nodes.Cast<TreeNode>().ToList())
                            {
                                if (no.Tag is XElement)
                                {
                                    // If the saved top node is among the removed ones, it is
                                    // dropped so a detached node is not restored as TopNode.
                                    if (treeViewXmlTopNode == no)
                                    {
                                        treeViewXmlTopNode = null;
                                    }
                                    no.Remove();
                                }
                            }

                            // Удаляем дочерние XElement
                            xEl.Elements().Remove();
                            xEl.Add(xCreateElement);
                            Context.SetDefaultElementsValue(xCreateElement);
                            Context.CheckXML(xEl);

                            TreeNode nodeNew = GetTreeNodeFromXObject(xCreateElement);
                            if (nodeNew != null)
                            {
                                // The new element was appended as the last XML child, so its tree
                                // node is appended after all remaining nodes.
                                int pos = nodeCur.Nodes.Count;
                                nodeCur.Nodes.Insert(pos, nodeNew);
                            }
                        }

                        // Only a top node that survived the edit is restored.
                        if (treeViewXmlTopNode != null)
                        {
                            treeViewXml.TopNode = treeViewXmlTopNode;
                        }

                        SaveXmlEditsIdNeed();
                        ResetTreeViewXmlImageKeys();

                        // Иначе выбор изменяется на тот, что был выбран при открытии формы
                        treeViewXml_AfterSelect(treeViewXml, new TreeViewEventArgs(nodeCur));
                        SetBtnEnable();
                        LoadSelectGoToElement();
                        SetXmlEdited();
                    }

                    // EndUpdate runs even when no replacement happened, keeping it paired with
                    // BeginUpdate above.
                    treeViewXml.EndUpdate();

                    this.Cursor = oldCursor;
                }
            }
        }


        /// <summary>
        /// Each wrapper passes the enclosing layer first and the contained layer second. Here,
        /// quarters are checked against the zones that own them.
        /// </summary>
        private void CheckCadasterQuarterOutsideCadastralZone()
        {
            CheckInnerLayerOutsideOuterLayer(BaseModel.CadastralZoneHeader, BaseModel.CadastralQuarterHeader);
        }

        private void CheckParcelOutsideCadasterQuarter()
        {
            CheckInnerLayerOutsideOuterLayer(BaseModel.CadastralQuarterHeader, BaseModel.ParcelHeader);
        }

        private void CheckLandParcelOutsideBlockParcel()
        {
            CheckInnerLayerOutsideOuterLayer(BaseModel.ParcelHeader, BaseModel.LandParcelHeader);
        }

        private void CheckInnerLayerOutsideOuterLayer(string OuterLayerHeader, string InnerLayerHeader)
        {
            // Without a current context there are no layers or error collections to work with.
            if (_currentContext == null)
            {
                return;
            }

            GeoLayers geoLayers = null;
            GeoLayer geometryErrorsLayer = null;
            List<GeometryError> geometryErrors = null;           

            geoLayers = _currentContext.Layers;

            // The error layer is created on first use as a polygon layer, so later checks add to
            // the same layer.
            if (_currentContext.GeometryErrorsLayer == null)
            {
                _currentContext.GeometryErrorsLayer = new GeoLayer(GeoTypes.Polygon);
            }

            geometryErrorsLayer = _currentContext.GeometryErrorsLayer;
            geometryErrors = _currentContext.GeometryErrors;

            // A missing error list stops the check entirely. Polygons are never added to the layer
            // without a matching GeometryError entry.
            if (geoLayers == null || geometryErrors == null || geometryErrorsLayer == null)
            {
                return;
            }

            // Either layer may be absent from the document. That is checked only after the header
            // mapping below.
            GeoLayer OuterLayer = geoLayers.FindLayer(OuterLayerHeader);
            GeoLayer InnerLayer = geoLayers.FindLayer(InnerLayerHeader);

            string OuterLayerCode = "";
            string InnerLayerCode = "";
            string InnerLayerPartObjectName = "";
            string InnerLayerObjectName = "";
            string OuterLayerObjectType = "";
            string InnerLayerObjectType = "";
            string OuterLayerFullObjectName = "";
            // Each recognised header sets the attribute key used for In4 sources, the XPath used
            // for XML sources and the wording of the warning. An unrecognised header leaves these
            // strings empty, so codes read as empty.
            if (OuterLayerHeader == BaseModel.CadastralZoneHeader)
            {
                OuterLayerCode = "CR";
                OuterLayerFullObjectName = "кадастрової зони";
                OuterLayerObjectType = "CadastralZoneNumber";
            }
            if (OuterLayerHeader == BaseModel.CadastralQuarterHeader)
            {
                OuterLayerCode = "BC";
                OuterLayerFullObjectName = "кадастрового кварталу";
                OuterLayerObjectType = "CadastralQuarterNumber";
            }
            if (OuterLayerHeader == BaseModel.ParcelHeader)
            {
                OuterLayerCode = "SC";
                OuterLayerFullObjectName = "земельної ділянки";
                OuterLayerObjectType = "ParcelMetricInfo/ParcelID";
            }
            if (InnerLayerHeader == BaseModel.CadastralQuarterHeader)
            {
                InnerLayerCode = "BC";
                InnerLayerObjectName = "Кадастровий квартал";
                InnerLayerPartObjectName = "Частина кадастрового кварталу";
                InnerLayerObjectType = "CadastralQuarterNumber";
            }
            if (InnerLayerHeader == BaseModel.ParcelHeader)
            {
                InnerLayerCode = "SC";
                InnerLayerObjectName = "Земельна ділянка";
                InnerLayerPartObjectName = "Частина земельної ділянки";
                InnerLayerObjectType = "ParcelMetricInfo/ParcelID";
            }
            if (InnerLayerHeader == BaseModel.LandParcelHeader)
            {
                InnerLayerCode = "CI";
                InnerLayerObjectName = "Угіддя земельної ділянки";
                InnerLayerPartObjectName = "Частина угіддя земельної ділянки";
                InnerLayerObjectType = "CadastralCode";
            }

            // Missing layers end the check without adding anything.
            if (OuterLayer == null || InnerLayer == null)
            {
                return;
            }

            // Source is reused for every outer and inner object. Each use reassigns it before
            // reading.
            object Source = null;
            foreach (GeoObject OL in OuterLayer.Objects)
            {
                // Objects whose attributes are not IN4GeoObjectAttributes are skipped, because
                // both the source and the parent link come from those attributes.
                if (OL.Attributes is IN4GeoObjectAttributes)
                {
                    string OLcode = "";
                    GeoPolygon OL_GP = null;
                    // The source is either an In4DataObject or an XElement. Each form has its own
                    // way of giving the code and the polygon.
                    Source = (OL.Attributes as IN4GeoObjectAttributes).Source;
                    if (Source is In4DataObject)
                    {
                        In4DataObject objData = Source as In4DataObject;
                        // For In4 data, the code is the value stored under the attribute key
                        // chosen above, and the polygon is rebuilt from the object's In4 polygon.
                        In4DataAttribute at = objData.GetAttribute(OuterLayerCode);
                        if (at != null && at.In4Data != null && at.In4Data.Value != null)
                        {
                            OLcode = at.In4Data.Value.ToString();
                        }
                        In4Polygon pol = objData.GetPolygon();
                        if (pol != null)
                        {
                            OL_GP = pol.GetGeoPolygon();
                        }
                    }
                    if (Source is XElement)
                    {
                        XElement xEl = Source as XElement;
                        // For XML data, the code is the text of the element at the chosen path,
                        // and the layer object itself supplies the geometry.
                        XElement xE = xEl.XPathSelectElement(OuterLayerObjectType);
                        // Only a leaf element's text is taken. An element with child elements
                        // would yield their concatenated text instead.
                        if (xE != null && xE.Elements().Count() == 0 && xE.Value != null)
                        {
                            OLcode = xE.Value;
                        }
                        OL_GP = OL as GeoPolygon;
                    }
                    // An outer object without a polygon cannot contain anything, so its inner
                    // objects are not examined.
                    if (OL_GP != null)
                    {
                        // The outer shape is converted once and reused for every inner object
                        // compared against it.
                        ShpPolygon OL_ShpPol = Convertor.ToShape(OL_GP);
                        foreach (GeoObject IL in InnerLayer.Objects)
                        {
                            // Only inner objects whose Parent equals this outer object's Child are
                            // compared, so each inner object is tested against its own container
                            // rather than every container.
                            if (IL.Attributes is IN4GeoObjectAttributes && (IL.Attributes as IN4GeoObjectAttributes).Parent == (OL.Attributes as IN4GeoObjectAttributes).Child)
                            {
                                string ILcode = "";
                                GeoPolygon IL_GP = null;
                                Source = (IL.Attributes as IN4GeoObjectAttributes).Source;
                                if (Source is In4DataObject)
                                {
                                    In4DataObject objData = Source as In4DataObject;
                                    In4DataAttribute at = objData.GetAttribute(InnerLayerCode);
                                    if (at != null && at.In4Data != null && at.In4Data.Value != null)
                                    {
                                        ILcode = at.In4Data.Value.ToString();
                                    }
                                    In4Polygon pol = objData.GetPolygon();
                                    if (pol != null)
                                    {
                                        IL_GP = pol.GetGeoPolygon();
                                    }
                                }
                                if (Source is XElement)
                                {
                                    XElement xEl = Source as XElement;
                                    XElement xE = xEl.XPathSelectElement(InnerLayerObjectType);
                                    if (xE != null && xE.Elements().Count() == 0 && xE.Value != null)
                                    {
                                        ILcode = xE.Value;
                                    }
                                    IL_GP = IL as GeoPolygon;
                                }
                                if (ILcode == "1054")
                                {
                                    ILcode = "1054_nn";
                                }
                                if (IL_GP != null)
                                {
                                    //перевіряємо перетин границь BoundingBox, якщо немає - то помилка
                                    if (IL_GP.BoundingBox.IsIntersect(OL_GP.BoundingBox))
                                    {
                                        // Boxes overlap, so the exact test runs: the outer polygon
                                        // is subtracted from the inner one. Any remaining area is
                                        // the part lying outside.
                                        ShpPolygon IL_ShpPol = Convertor.ToShape(IL_GP);
                                        VectorOperation.VectorOperation op = new VectorOperation.VectorOperation();

                                        ShpObject res = null;
                                        //віднімаємо зовнішній полігон від внутрішнього
                                        if (op.DoOperation(OperationType.Subtraction, IL_ShpPol, OL_ShpPol, out res))
                                        {
                                            // A result that converts to a polygon is recorded. Its
                                            // warning uses the "part of" wording and names both
                                            // the inner and the outer code.
                                            GeoPolygon geoPol = Convertor.FromShape(res as ShpPolygon);
                                            if (geoPol != null)
                                            {
                                                geometryErrorsLayer.Objects.Add(geoPol);
                                                geometryErrors.Add(new GeometryError(ErrorType.Warning,
                                                    InnerLayerPartObjectName + " '" + ILcode + "' знаходиться за межами " + OuterLayerFullObjectName + " '" + OLcode + "'", ErrorCategory.GeometryError, geoPol));
                                            }
                                        }
                                        else if (res != null)
                                        {
                                            res = null;
                                        }
                                    }
                                    else
                                    {
                                        // When the bounding boxes do not even meet, the whole
                                        // inner polygon lies outside. It is recorded as is, with
                                        // the wording for the entire object.
                                        GeoPolygon geoPol = IL_GP;
                                        geometryErrorsLayer.Objects.Add(geoPol);
                                        geometryErrors.Add(new GeometryError(ErrorType.Warning,
                                                    InnerLayerObjectName + " '" + ILcode + "' знаходиться за межами " + OuterLayerFullObjectName + " '" + OLcode + "'", ErrorCategory.GeometryError, geoPol));
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Runs the same overlap check for zones, quarters, parcels and land-use areas, in that
        /// order. All findings are added to the shared error collections.
        /// </summary>
        private void CheckIntersectionAllObjects()
        {
            CheckIntersectionCadastralZones();
            CheckIntersectionCadastralQuarters();
            CheckIntersectionParcels();
            CheckIntersectionLandsParcel();
        }
        private void CheckIntersectionCadastralZones()
        {
            CheckIntersectionOneLayerObjects(BaseModel.CadastralZoneHeader);
        }
        private void CheckIntersectionCadastralQuarters()
        {
            CheckIntersectionOneLayerObjects(BaseModel.CadastralQuarterHeader);
        }
        private void CheckIntersectionParcels()
        {
            CheckIntersectionOneLayerObjects(BaseModel.ParcelHeader);
        }
        private void CheckIntersectionLandsParcel()
        {
            CheckIntersectionOneLayerObjects(BaseModel.LandParcelHeader);
        }

        /// <summary>
        /// Перевірка перетину об'єктів одного шару
        /// </summary>
        private void CheckIntersectionOneLayerObjects(string objectHeader)
        {
            // Uses the same context, error-layer and error-list preconditions as the containment
            // check.
            if (_currentContext == null)
            {
                return;
            }

            GeoLayers geoLayers = null;
            GeoLayer geometryErrorsLayer = null;
            List<GeometryError> geometryErrors = null;

            geoLayers = _currentContext.Layers;

            if (_currentContext.GeometryErrorsLayer == null)
            {
                _currentContext.GeometryErrorsLayer = new GeoLayer(GeoTypes.Polygon);
            }

            geometryErrorsLayer = _currentContext.GeometryErrorsLayer;
            geometryErrors = _currentContext.GeometryErrors;

            if (geoLayers == null || geometryErrors == null || geometryErrorsLayer == null)
            {
                return;
            }

            GeoLayer Layer = geoLayers.FindLayer(objectHeader);
            if (Layer == null)
            {
                return;
            }

            // Despite the Outer prefix, these values describe the single layer being checked. The
            // key, path and plural name depend on the header, and an unrecognised header leaves
            // them empty.
            string OuterLayerCode = "";
            string OuterLayerObjectType = "";
            string OuterLayerObjectName = "";
            if (objectHeader == BaseModel.CadastralZoneHeader)
            {
                OuterLayerCode = "CR";
                OuterLayerObjectType = "CadastralZoneNumber";
                OuterLayerObjectName = "Кадастрові зони";
            }
            if (objectHeader == BaseModel.CadastralQuarterHeader)
            {
                OuterLayerCode = "BC";
                OuterLayerObjectType = "CadastralQuarterNumber";
                OuterLayerObjectName = "Кадастрові квартали";
            }
            if (objectHeader == BaseModel.ParcelHeader)
            {
                OuterLayerCode = "SC";
                OuterLayerObjectType = "ParcelMetricInfo/ParcelID";
                OuterLayerObjectName = "Земельні ділянки";
            }
            if (objectHeader == BaseModel.LandParcelHeader)
            {
                OuterLayerCode = "CI";
                OuterLayerObjectType = "CadastralCode";
                OuterLayerObjectName = "Угіддя земельної ділянки";
            }

            object Source = null;
            // The outer index stops one short of the end, and the inner index starts after it, so
            // each unordered pair is compared once. Three objects give the pairs (0,1), (0,2) and
            // (1,2).
            for (int i = 0; i < Layer.Objects.Count - 1; i++)
            {
                if (Layer.Objects[i].Attributes is IN4GeoObjectAttributes)
                {
                    string IL1code = "";
                    GeoPolygon IL1_GP = null;
                    // The first object's code and polygon are read the same way as in the
                    // containment check, from either an In4DataObject or an XElement.
                    Source = (Layer.Objects[i].Attributes as IN4GeoObjectAttributes).Source;
                    if (Source is In4DataObject)
                    {
                        In4DataObject objData = Source as In4DataObject;
                        In4DataAttribute at = objData.GetAttribute(OuterLayerCode);
                        if (at != null && at.In4Data != null && at.In4Data.Value != null)
                        {
                            IL1code = at.In4Data.Value.ToString();
                        }
                        In4Polygon pol = objData.GetPolygon();
                        if (pol != null)
                        {
                            IL1_GP = pol.GetGeoPolygon();
                        }
                    }
                    if (Source is XElement)
                    {
                        XElement xEl = Source as XElement;
                        XElement xE = xEl.XPathSelectElement(OuterLayerObjectType);
                        if (xE != null && xE.Elements().Count() == 0 && xE.Value != null)
                        {
                            IL1code = xE.Value;
                        }
                        IL1_GP = Layer.Objects[i] as GeoPolygon;
                    }

                    // An object without a polygon overlaps nothing.
                    if (IL1_GP == null)
                    {
                        continue;
                    }
                    //форматуємо перший полігон
                    ShpPolygon IL1_ShpPol = Convertor.ToShape(IL1_GP);

                    // Objects after i are read in the same two ways. An object lacking a polygon
                    // or IN4 attributes is skipped as a partner.
                    for (int k = i + 1; k < Layer.Objects.Count; k++)
                    {
                        if (Layer.Objects[k].Attributes is IN4GeoObjectAttributes)
                        {
                            string IL2_code = "";
                            GeoPolygon IL2_GP = null;
                            Source = (Layer.Objects[k].Attributes as IN4GeoObjectAttributes).Source;
                            if (Source is In4DataObject)
                            {
                                In4DataObject objData = Source as In4DataObject;
                                In4DataAttribute at = objData.GetAttribute(OuterLayerCode);
                                if (at != null && at.In4Data != null && at.In4Data.Value != null)
                                {
                                    IL2_code = at.In4Data.Value.ToString();
                                }
                                In4Polygon pol = objData.GetPolygon();
                                if (pol != null)
                                {
                                    IL2_GP = pol.GetGeoPolygon();
                                }
                            }
                            if (Source is XElement)
                            {
                                XElement xEl = Source as XElement;
                                XElement xE = xEl.XPathSelectElement(OuterLayerObjectType);
                                if (xE != null && xE.Elements().Count() == 0 && xE.Value != null)
                                {
                                    IL2_code = xE.Value;
                                }
                                IL2_GP = Layer.Objects[k] as GeoPolygon;
                            }

                            //перевіряємо перетин границь BoundingBox, якщо немає - то перетину не буде
                            if (IL2_GP != null && IL1_GP.BoundingBox.IsIntersect(IL2_GP.BoundingBox))
                            {
                                //форматуємо другий полігон
                                ShpPolygon IL2_ShpPol = Convertor.ToShape(IL2_GP);
                                // The exact intersection is computed only for pairs whose bounding
                                // boxes overlap. Disjoint boxes cannot share any area.
                                VectorOperation.VectorOperation op = new VectorOperation.VectorOperation();

                                ShpObject res = null;
                                //перетинаємо полігони
                                if (op.DoOperation(OperationType.Intersection, IL1_ShpPol, IL2_ShpPol, out res))
                                {
                                    // Only an intersection that converts to a polygon is recorded,
                                    // with the overlap area as its geometry.
                                    GeoPolygon geoPol = Convertor.FromShape(res as ShpPolygon);
                                    if (geoPol != null)
                                    {
                                        geometryErrorsLayer.Objects.Add(geoPol);
                                        // The message joins the layer's plural name and both
                                        // codes. For two parcels with codes A and B it names the
                                        // parcels 'A' and 'B' and says that they intersect.
                                        geometryErrors.Add(new GeometryError(ErrorType.Warning,
                                            OuterLayerObjectName + " '" + IL1code + "' і '" + IL2_code + "' перетинаються", ErrorCategory.GeometryError, geoPol));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
