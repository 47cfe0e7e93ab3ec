/*
 * Keeps a tree view of an XML document in step with editor controls that each carry the XObject
 * they edit in their Tag. The tree is rebuilt from the current context's document and expanded or
 * collapsed per OptionsForm.IsElementClosed, and each node's icon is chosen from its XML kind, its
 * children and its schema type. GetControlValue reads a control as XML text and GetXmlObjectValue
 * reads the bound object, and where they differ SetElementValueByControl writes the value back,
 * marks the document edited, runs Context.CheckXML and refreshes icons and labels.
 * SaveXmlEditsIdNeed, called from the tree's BeforeSelect handler, flushes pending edits, and
 * _listXObjects holds objects whose node text refresh was deferred by focus-leave commits.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Schema;
using XmlProcessing;
using XmlDictionary = XmlProcessing.XmlDictionary;

namespace IN4Converter
{
    public partial class MainForm : Form
    {
        #region Private Methods
        /// <summary>
        /// Picks icons in layers: any node with children gets an open or closed folder from
        /// IsExpanded; a leaf gets the record icon, unless it is an element whose schema complex
        /// type is named something other than anyType, which shows as a closed folder. The
        /// object-kind checks below then override either choice. Validity marking follows, then
        /// optional recursion, and node text is rebuilt only when the final ImageKey differs from
        /// the one on entry.
        /// </summary>
        void ResetTreeViewXmlImageKeys(TreeNode treeNode, bool isRecursive)
        {
            // A null node, such as an empty root collection entry, is ignored.
            if (treeNode == null)
            {
                return;
            }
            // Captured before any change so the end of the method can tell whether the icon really
            // changed.
            string oldImageKey = treeNode.ImageKey;
            XObject xmlObject = treeNode.Tag as XObject;
            // For example, an element with two child nodes that is collapsed ends with
            // VSFolder_closed; the same element once expanded ends with VSFolder_open.
            if (treeNode.Nodes.Count > 0)
            {
                if (treeNode.IsExpanded)
                {
                    treeNode.ImageKey = "VSFolder_open.bmp";
                    treeNode.SelectedImageKey = "VSFolder_openSelected.bmp";
                }
                else
                {
                    treeNode.ImageKey = "VSFolder_closed.bmp";
                    treeNode.SelectedImageKey = "VSFolder_closedSelected.bmp";
                }
            }
            else
            {
                treeNode.ImageKey = "Record.bmp";
                treeNode.SelectedImageKey = "RecordSelected.bmp";

                // Only leaf elements reach this schema check; an element with child nodes already
                // has its folder icon from the branch above.
                if (xmlObject is XElement)
                {
                    // если схема для xsi:type содержит полезные данные
                    XmlSchemaComplexType sc = XmlProcessing.XmlProcessing.GetXmlSchemaComplexType(xmlObject as XElement);
                    if (sc != null && sc.QualifiedName != null && sc.QualifiedName.Name != "anyType")
                    {
                        treeNode.ImageKey = "VSFolder_closed.bmp";
                        treeNode.SelectedImageKey = "VSFolder_closedSelected.bmp";
                    }
                }
            }
            // These checks run after the children branch, so an attribute, comment, text, document
            // type or processing instruction always ends with its own kind icon whether or not its
            // tree node has children; CDATA nodes derive from XText and so get the text icon.
            if (xmlObject is XAttribute)
            {
                treeNode.ImageKey = "VSObject_Attribute.bmp";
                treeNode.SelectedImageKey = "VSObject_AttributeSelected.bmp";
            }
            if (xmlObject is XComment)
            {
                treeNode.ImageKey = "VSObject_Comment.bmp";
                treeNode.SelectedImageKey = "VSObject_CommentSelected.bmp";
            }
            if (xmlObject is XText)
            {
                treeNode.ImageKey = "VSObject_Text.bmp";
                treeNode.SelectedImageKey = "VSObject_TextSelected.bmp";
            }
            if (xmlObject is XDocumentType)
            {
                treeNode.ImageKey = "VSObject_DocumentType.bmp";
                treeNode.SelectedImageKey = "VSObject_DocumentTypeSelected.bmp";
            }
            if (xmlObject is XProcessingInstruction)
            {
                treeNode.ImageKey = "VSObject_ProcessingInstruction.bmp";
                treeNode.SelectedImageKey = "VSObject_ProcessingInstructionSelected.bmp";
            }

            // Runs after the kind-based keys are set and before recursion, so each node is marked
            // before its children are visited.
            ValidityTreeNodeFromXObject(xmlObject, treeNode);

            if (isRecursive)
            {
                foreach (TreeNode childNode in treeNode.Nodes)
                {
                    // The recursive call passes the same flag, so a recursive refresh covers the
                    // whole subtree.
                    ResetTreeViewXmlImageKeys(childNode, isRecursive);
                }
            }

            // Only ImageKey is compared; because recursion has already run, children have their
            // text refreshed before their parent.
            if (oldImageKey != treeNode.ImageKey)
            {
                SetTreeNodeTextFromXObject(xmlObject);
            }
        }

        /// <summary>
        /// Refreshes every root node and, through the recursive flag, the entire tree.
        /// </summary>
        void ResetTreeViewXmlImageKeys()
        {
            foreach (TreeNode treeNode in treeViewXml.Nodes)
            {
                ResetTreeViewXmlImageKeys(treeNode, true);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the context's document only when a context exists, its XML status
        /// is not None, and both the document and its processing data are present;
        /// otherwise the tree is left as it is.
        /// </summary>
        void LoadXmlDocument()
        {
            // BeginUpdate and EndUpdate sit outside the condition so they stay paired even when
            // nothing is reloaded.
            treeViewXml.BeginUpdate();
            // перезагружаем данные в на странице редактирования XML
            if (_currentContext != null && _currentContext.XmlStatus != DocumentStatus.None 
                && _currentContext.XmlDocument != null && _currentContext.XmlProcessingData != null)
            {
                XDocument document = _currentContext.XmlDocument;
                // The tree is cleared only inside the condition, so when any precondition fails
                // the old tree stays visible.
                ClearXmlPage();
                // Only the document's top-level nodes are added here; the XML declaration is not
                // an XNode and gets no tree node.
                foreach (XNode node in document.Nodes())
                {
                    TreeNode treeNode = GetTreeNodeFromXObject(node);
                    treeViewXml.Nodes.Add(treeNode);
                }
            }
            treeViewXml.EndUpdate();
        }

        /// <summary>
        /// Applies the option rule to the children of the given node, not to the node itself. A
        /// child element marked closed is collapsed together with its descendants and given the
        /// closed folder icon; otherwise it is expanded. Every child is then recursed into, so a
        /// descendant whose rule says open is expanded again even beneath a collapsed ancestor, and
        /// the state shows once that ancestor is opened.
        /// </summary>
        void SetTreeViewXmlCollapseByDefault(TreeNode treeNode)
        {
            if (treeNode != null && treeNode.Nodes != null)
            {
                foreach (TreeNode childNode in treeNode.Nodes)
                {
                    // Nodes tagged with attributes, text or comments are neither expanded nor
                    // collapsed, but are still recursed into.
                    if (childNode.Tag is XElement)
                    {
                        if (OptionsForm.IsElementClosed(childNode.Tag as XElement))    // проверка текущего элемента
                        {
                            childNode.Collapse(true);
                            childNode.ImageKey = "VSFolder_closed.bmp";
                            childNode.SelectedImageKey = "VSFolder_closedSelected.bmp";
                        }
                        else
                        {
                            childNode.Expand();
                        }
                    }
                    SetTreeViewXmlCollapseByDefault(childNode);    // рекурсия для всех потомков
                }
            }
        }

        /// <summary>
        /// Same rule as the recursive overload, applied to the root nodes, which that overload
        /// never checks itself because it only looks at children.
        /// </summary>
        void SetTreeViewXmlCollapseByDefault()
        {
            if (treeViewXml != null && treeViewXml.Nodes != null)
            {
                foreach (TreeNode childNode in treeViewXml.Nodes)
                {
                    if (childNode.Tag is XElement)
                    {
                        if (OptionsForm.IsElementClosed(childNode.Tag as XElement))    // проверка текущего элемента
                        {
                            childNode.Collapse(true);
                            childNode.ImageKey = "VSFolder_closed.bmp";
                            childNode.SelectedImageKey = "VSFolder_closedSelected.bmp";
                        }
                        else
                        {
                            childNode.Expand();
                        }
                    }
                    SetTreeViewXmlCollapseByDefault(childNode);    // рекурсия для всех потомков
                }
            }
        }

        /// <summary>
        /// Reports whether the control's value differs from its bound XML value, and as a side
        /// effect marks the document edited when it does. A null control value, meaning an
        /// unrecognised control type or a combo box with empty text and no usable selection, never
        /// counts as an edit.
        /// </summary>
        bool CheckControlOnEdits(Control control)
        {
            bool res = false;
            if (control != null && control.Tag is XObject)
            {
                XElement xmlElement = control.Tag as XElement;
                XAttribute xmlAttribute = control.Tag as XAttribute;
                XComment xmlComment = control.Tag as XComment;
                XText xmlText = control.Tag as XText;
                string presentXmlValue = GetXmlObjectValue(control.Tag);
                string currentControlValue = GetControlValue(control);
                if (presentXmlValue != currentControlValue && currentControlValue != null)
                {
                    SetXmlEdited();
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Commits on focus loss with setTextInNode false, so the tree node's text refresh is
        /// queued in _listXObjects instead of done at once.
        /// </summary>
        private void ElementValue_Leave(object sender, EventArgs e)
        {
            SetElementValueByControl(sender as Control, false);
        }

        /// <summary>
        /// Rebuilds a combo box's list as a dependent dictionary whenever it gains focus. The
        /// element's path selects a dictionary and a mapping that must name a parent path and at
        /// least one key mask. The parent element is found by that XPath relative to the edited
        /// element, its value is looked up as a title in the parent's own dictionary, and that
        /// item's key filters this dictionary's items through the masks. If any step finds nothing,
        /// the list is left untouched.
        /// </summary>
        void ElementValue_GotFocus(object sender, EventArgs e)
        {
            if (sender is ComboBox && (sender as ComboBox).Tag is XElement)
            {
                XElement xmlElement = (sender as ComboBox).Tag as XElement;
                string xElementPath = XmlProcessing.XmlProcessing.GetXElementPath(xmlElement);
                string value = xmlElement.Value;
                XmlDictionary dictionary = XmlProcessing.XmlCheckingSet.GetXmlDictionaryByXmlPath(xElementPath);   // определение справочника по XML пути (для текущего элемента)
                XmlDictionaryToXmlPath xmlDictionaryToXmlPath = XmlProcessing.XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlPath(xElementPath);   // определение настроек в файле словарей для текущего элемента
                if (dictionary != null && xmlDictionaryToXmlPath != null && xmlDictionaryToXmlPath.XmlPathForParentDictionaryElement != null && xmlDictionaryToXmlPath.XmlPathForParentDictionaryElement.Length > 0 && xmlDictionaryToXmlPath.DictionaryKeyMask != null && xmlDictionaryToXmlPath.DictionaryKeyMask.Count > 0)
                {
                    // The XPath is evaluated with the edited element as context node, so the
                    // mapping's path is relative to it.
                    XElement parentXElement = xmlElement.XPathSelectElement(xmlDictionaryToXmlPath.XmlPathForParentDictionaryElement);   // элемент родителя элемента, редактируемого в данный момент
                    if (parentXElement != null)
                    {
                        string xmlPathForParentDictionaryElement = XmlProcessing.XmlProcessing.GetXElementPath(parentXElement);
                        XmlDictionary parentDictionary = XmlProcessing.XmlCheckingSet.GetXmlDictionaryByXmlPath(xmlPathForParentDictionaryElement);   // определение справочника родителя
                        XmlDictionaryItem dictionaryItem = null;
                        if (parentDictionary != null && parentDictionary.Items != null)
                        {
                            // The parent's value is matched by title, and the index is
                            // range-checked before use because the lookup may return a negative
                            // value.
                            int dictionaryItemIndex = parentDictionary.GetItemIndexByTitle(parentXElement.Value);
                            if (dictionaryItemIndex >= 0 && dictionaryItemIndex < parentDictionary.Items.Count)
                            {
                                dictionaryItem = parentDictionary.Items[dictionaryItemIndex];
                            }
                        }

                        if (dictionaryItem != null)
                        {
                            (sender as ComboBox).Items.Clear();
                            // Puts a blank entry first so the user can clear the value; it is
                            // added only after Clear, so it is never duplicated.
                            if (xmlDictionaryToXmlPath.IsEmptyItem)
                            {
                                (sender as ComboBox).Items.Add(new XmlElementValue("", null));  // "пустой" элемент
                            }
                            for (int i = 0; i < dictionary.Items.Count; i++)
                            {
                                XmlElementValue xmlElementValue = null;
                                bool ifContainsDictionaryItem = false;
                                // An item is kept when any one of the masks matches it against the
                                // parent item's key; the first match ends the mask loop.
                                for (int j = 0; j < xmlDictionaryToXmlPath.DictionaryKeyMask.Count; j++)
                                {
                                    string keyMask = xmlDictionaryToXmlPath.DictionaryKeyMask[j];
                                    if (dictionary.Items[i].IsKeyCorrespondToMask(keyMask, dictionaryItem.Key))
                                    {
                                        ifContainsDictionaryItem = true;    // элемент удовлетворяет маске
                                        break;
                                    }
                                }
                                if (ifContainsDictionaryItem) // если ключ удовлетворяет маске, текущему элемента присваиваем значение
                                {
                                    // In title-only mode the title itself becomes the stored
                                    // value; otherwise the key is stored and the title travels
                                    // along as the second argument.
                                    if (xmlDictionaryToXmlPath.IsTitleViewOnly)
                                    {
                                        xmlElementValue = new XmlElementValue(dictionary.Items[i].Title, null);
                                    }
                                    else
                                    {
                                        xmlElementValue = new XmlElementValue(dictionary.Items[i].Key, dictionary.Items[i].Title);
                                    }
                                    (sender as ComboBox).Items.Add(xmlElementValue);
                                    // Selects the entry whose value equals the element's current
                                    // text; if several entries share that value, the last one
                                    // added stays selected.
                                    if (value == xmlElementValue.Value)
                                    {
                                        (sender as ComboBox).SelectedIndex = (sender as ComboBox).Items.Count - 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of an element, attribute, comment or text node, and null for anything
        /// else, including processing instructions, document types and non-XObject tags. An
        /// element's Value joins the text of all its descendants, so an element with child elements
        /// compares as that joined text.
        /// </summary>
        public string GetXmlObjectValue(object xmlObject)
        {
            string presentXmlValue = null;
            if (xmlObject is XObject)
            {
                XElement xmlElement = xmlObject as XElement;
                if (xmlElement != null)
                {
                    presentXmlValue = xmlElement.Value;
                }
                else
                {
                    XAttribute xmlAttribute = xmlObject as XAttribute;
                    if (xmlAttribute != null)
                    {
                        presentXmlValue = xmlAttribute.Value;
                    }
                    else
                    {
                        XComment xmlComment = xmlObject as XComment;
                        if (xmlComment != null)
                        {
                            presentXmlValue = xmlComment.Value;
                        }
                        else
                        {
                            XText xmlText = xmlObject as XText;
                            if (xmlText != null)
                            {
                                presentXmlValue = xmlText.Value;
                            }
                        }
                    }
                }
            }
            return presentXmlValue;
        }

        /// <summary>
        /// Reads a control as the string that would be stored in XML: DurationControl through
        /// DurationInXml, TextBox through Text, ComboBox through its selection or a dictionary
        /// lookup of its text, and DateEdit as a formatted date. Any other control, or a combo box
        /// with empty text and no matching selection, yields null, which callers treat as no edit.
        /// </summary>
        public string GetControlValue(Control control)
        {
            string currentControlValue = null;
            if (control is DurationControl)
            {
                DurationControl durationControl = control as DurationControl;
                currentControlValue = durationControl.DurationInXml;
            }
            if (control is TextBox)
            {
                currentControlValue = (control as TextBox).Text;
            }
            if (control is ComboBox)
            {
                // The selected item is trusted only when its ToString equals the visible text;
                // when the user has typed something different, the text goes through the
                // dictionary lookup below.
                if ((control as ComboBox).SelectedItem is XmlElementValue && (control as ComboBox).SelectedItem.ToString() == (control as ComboBox).Text)
                {
                    currentControlValue = ((control as ComboBox).SelectedItem as XmlElementValue).Value;
                }
                else if ((control as ComboBox).Text != null && (control as ComboBox).Text.Length > 0)
                {
                    // A dictionary path exists only for element or attribute tags; for other tags
                    // the path stays null and the raw text is used.
                    string xElementPath = null;
                    if (control.Tag is XObject)
                    {
                        if (control.Tag is XElement)
                        {
                            xElementPath = XmlProcessing.XmlProcessing.GetXElementPath(control.Tag as XElement);
                        }
                        if (control.Tag is XAttribute)
                        {
                            xElementPath = XmlProcessing.XmlProcessing.GetXElementPath(control.Tag as XAttribute);
                        }
                    }
                    XmlDictionaryItem xmlDictionaryItem = null;
                    XmlDictionaryToXmlPath xmlDictionaryToXmlPath = null;
                    XmlDictionary dictionary = null;
                    if (xElementPath != null)
                    {
                        dictionary = XmlProcessing.XmlCheckingSet.GetXmlDictionaryByXmlPath(xElementPath);  // определение справочника по XML пути (для текущего элемента)
                        xmlDictionaryToXmlPath = XmlProcessing.XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlPath(xElementPath);   // определение настроек в файле словарей для текущего элемента
                        if (dictionary != null && xmlDictionaryToXmlPath != null)
                        {
                            // Matches how GotFocus filled the list: in title-only mode the text is
                            // looked up as a title, otherwise as a key.
                            if (xmlDictionaryToXmlPath.IsTitleViewOnly)
                            {
                                xmlDictionaryItem = dictionary.GetItemByTitle(((ComboBox)control).Text);
                            }
                            else
                            {
                                xmlDictionaryItem = dictionary.GetItem((control as ComboBox).Text);
                            }
                        }
                    }

                    // A found item is rebuilt into the same value form the list uses and matched
                    // against the entries by Value. On a match that entry is selected and its
                    // value returned; otherwise the typed text is returned as is.
                    if (xmlDictionaryItem != null)
                    {
                        XmlElementValue xmlElementValue = null;
                        if (xmlDictionaryToXmlPath.IsTitleViewOnly)
                        {
                            xmlElementValue = new XmlElementValue(xmlDictionaryItem.Title, null);
                        }
                        else
                        {
                            xmlElementValue = new XmlElementValue(xmlDictionaryItem.Key, xmlDictionaryItem.Title);
                        }
                        if ((control as ComboBox).Items != null)
                        {
                            int i = 0;
                            for (i = 0; i < (control as ComboBox).Items.Count; i++)
                            {
                                if (((control as ComboBox).Items[i] is XmlElementValue) && (((control as ComboBox).Items[i] as XmlElementValue).Value == xmlElementValue.Value))
                                {
                                    (control as ComboBox).SelectedIndex = i;
                                    currentControlValue = xmlElementValue.Value;
                                    break;
                                }
                            }
                            // The index equals the item count only when the loop finished without
                            // a break, that is, when no entry matched.
                            if (i == (control as ComboBox).Items.Count)
                            {
                                currentControlValue = (control as ComboBox).Text;
                            }
                        }
                    }
                    else
                    {
                        // Text not found in any dictionary is passed through unchanged, so free
                        // input is still written.
                        currentControlValue = (control as ComboBox).Text;
                    }
                }
            }
            // A new CultureInfo instance is writable, so its short date pattern can be set to
            // year-month-day, and the "d" format then uses it; a date renders as a four-digit
            // year, two-digit month and two-digit day joined by hyphens. An empty edit value or
            // any exception gives an empty string, and the finally block puts the pattern back.
            if (control is DevExpress.XtraEditors.DateEdit)
            {
                CultureInfo info = new CultureInfo("uk-UA");
                string saveS = info.DateTimeFormat.ShortDatePattern;
                try
                {
                    info.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                    if ((control as DevExpress.XtraEditors.DateEdit).EditValue != null && (control as DevExpress.XtraEditors.DateEdit).EditValue.ToString().Length > 0)
                    {
                        currentControlValue = (control as DevExpress.XtraEditors.DateEdit).DateTime.ToString("d", info);
                    }
                    else
                    {
                        currentControlValue = "";
                    }
                }
                catch
                {
                    currentControlValue = "";
                }
                finally
                {
                    info.DateTimeFormat.ShortDatePattern = saveS;
                }
            }
            return currentControlValue;
        }

        /// <summary>
        /// Writes the control's value into its bound XML object, but only when there is a context,
        /// the value is non-null and it differs from the current XML value. Only after such a
        /// change does it mark the document edited, run CheckXML on that object under a wait
        /// cursor, update or queue the node text, refresh the node icon, and refresh the error
        /// label when the tree's selected node is bound to the same object.
        /// </summary>
        void SetElementValueByControl(Control control, bool setTextInNode)
        {
            if (control != null && control.Tag is XObject && this.Context != null)
            {
                bool ifSetXmlEdited = false;
                string presentXmlValue = GetXmlObjectValue(control.Tag);
                string currentControlValue = null;
                currentControlValue = GetControlValue(control);
                if (currentControlValue != null && presentXmlValue != currentControlValue)
                {
                    SetXmlEdited();
                    ifSetXmlEdited = true;
                    // Separate checks rather than else-if; each object matches exactly one of
                    // these kinds, so exactly one assignment runs.
                    if (control.Tag is XElement)
                    {
                        (control.Tag as XElement).Value = currentControlValue;
                    }
                    if (control.Tag is XAttribute)
                    {
                        (control.Tag as XAttribute).Value = currentControlValue;
                    }
                    if (control.Tag is XComment)
                    {
                        (control.Tag as XComment).Value = currentControlValue;
                    }
                    if (control.Tag is XText)
                    {
                        (control.Tag as XText).Value = currentControlValue;
                    }
                }
                if (ifSetXmlEdited)
                {
                    // The previous cursor is saved so it can be put back once checking and
                    // refreshing are done.
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    {
                        this.Context.CheckXML(control.Tag as XObject);
                        // An immediate text update is used when saving on selection change;
                        // otherwise the object is queued once, with duplicates skipped, for a
                        // later batch refresh.
                        if (setTextInNode)
                        {
                            SetTreeNodeTextFromXObject(control.Tag as XObject);
                        }
                        else if (!_listXObjects.Contains(control.Tag as XObject))
                        {
                            _listXObjects.Add(control.Tag as XObject);
                        }

                        // замена иконки элемента
                        CheckXElementImageKey(control.Tag as XObject);

                        if (treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag == control.Tag)   // текущий тег в окне просмотра
                        {
                            SetLabelElementErrors(control.Tag as XObject);
                        }
                    }
                    this.Cursor = cursor;
                }
            }
        }

        /// <summary>
        /// Stops at the first edited control; controls before it have each been compared, and the
        /// edited one has already marked the document edited.
        /// </summary>
        bool CheckAllControlOnEdits()
        {
            for (int i = 0; i < _listElementControls.Count; i++)
            {
                if (CheckControlOnEdits(_listElementControls[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs while the selection is about to change. If any editor control differs from its XML,
        /// every control is committed with immediate node text, the selected object is re-checked
        /// once, and its own icon plus the icons of its attributes and child nodes are refreshed.
        /// Otherwise the node text of objects queued by focus-leave commits is refreshed and the
        /// queue emptied. The queue is cleared only in the second branch.
        /// </summary>
        public void SaveXmlEditsIdNeed()
        {
            if (this.Context != null && this.Context.XmlProcessingData != null 
                && treeViewXml != null && treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag is XObject && _listElementControls != null)
            {          
                if (CheckAllControlOnEdits())
                {
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    treeViewXml.BeginUpdate();

                    XObject currentXmlObject = treeViewXml.SelectedNode.Tag as XObject;
                    for (int i = 0; i < _listElementControls.Count; i++)
                    {
                        SetElementValueByControl(_listElementControls[i], true);
                    }

                    // Each control commit checked only the object it changed, so the selected
                    // object is checked again after all controls are applied, picking up the
                    // effect of the whole set.
                    this.Context.CheckXML(currentXmlObject);    // проверка текущего обрабатываемого элемента

                    CheckXElementImageKey(currentXmlObject);    // замена иконки элемента

                    if (currentXmlObject is XElement)
                    {
                        // Attributes are not XNodes, so they need their own loop besides Nodes().
                        foreach (XAttribute xmlObjectChild in (currentXmlObject as XElement).Attributes())
                        {
                            CheckXElementImageKey(xmlObjectChild);
                        }
                        foreach (XNode xmlObjectChild in (currentXmlObject as XElement).Nodes())
                        {
                            CheckXElementImageKey(xmlObjectChild);
                        }
                    }

                    treeViewXml.EndUpdate();
                    this.Cursor = cursor;
                }
                else if (_listXObjects.Count > 0)
                {
                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    treeViewXml.BeginUpdate();
                    for (int i = 0; i < _listXObjects.Count; i++)
                    {
                        SetTreeNodeTextFromXObject(_listXObjects[i]);
                    }
                    treeViewXml.EndUpdate();
                    _listXObjects.Clear();
                    this.Cursor = cursor;
                }
            }
        }

        /// <summary>
        /// Because this runs before the selection moves, SelectedNode is still the previously
        /// selected node, and the pending edits are applied to its objects.
        /// </summary>
        private void treeViewXml_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            SaveXmlEditsIdNeed();
        }

        void CheckXElementImageKey(XObject xmlObject)
        {
            // The tree node is found through the TreeNode annotation on the XML object; an object
            // without one is skipped, and only that single node is refreshed, not its subtree.
            TreeNode treeNode = xmlObject.Annotation<TreeNode>();
            if (treeNode != null)
            {
                ResetTreeViewXmlImageKeys(treeNode, false);
            }
        }

        #endregion
    }
}
