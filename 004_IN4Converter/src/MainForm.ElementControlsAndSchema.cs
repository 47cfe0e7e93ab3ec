/*
 * Builds the editing panel for the XML node selected in the tree, and sets which add, delete and
 * replace buttons are enabled, from the schema objects that the XmlProcessing helpers find for
 * each node. When a tree node is selected, treeViewXml_AfterSelect clears the panel and fills the
 * path, annotation and error labels. It then calls CreateControlsForXObject for the node itself
 * and, for an element that has attributes or non-text children, for each attribute and direct
 * child node, passing one running row counter by reference. Each call may add a label and an
 * editor (combo box, duration control, date editor or text box) to panel1 and to the two control
 * lists, with the editor tagged with its XObject. SetBtnEnable then calls CanBeAdded, CanBeDeleted
 * and the choice checks, which all read the tree's currently selected node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Globalization;
using RALTAZO.DataProcessing;
using XmlProcessing;
using XmlDictionary = XmlProcessing.XmlDictionary;

namespace IN4Converter
{
    /// <summary>
    /// Главная форма для окна
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Создает контрол на основе XObject с текущей позцией numberControl и возвращает вычисленное значение numberControl
        /// </summary>
        private void CreateControlsForXObject(XObject xmlObject, ref int numberControl, out Label labelControl, out Control editControl)
        {
            // Both outputs start as null and stay null when the node gets no row. The caller then
            // adds nothing and numberControl is left unchanged.
            labelControl = null;
            editControl = null;
            // value takes the text of whichever cast below succeeds. For an element this is
            // XElement.Value, which joins all descendant text, so it is only a single value for
            // the leaf elements that pass the test below.
            string value = null;
            string editControlName = "";
            //в зависимости от типа узла создаются соотвествующие атрибуты окна
            XAttribute xAttr = xmlObject as XAttribute;
            if (xAttr != null)
            {
                value = xAttr.Value;
            }
            // typeName is filled only for an element whose complex type has a qualified name. Its
            // only use is the "anyType" comparison that lets such elements get a row.
            XmlSchemaComplexType xmlSchemaComplexType = null;
            string typeName = "";
            XElement xElement = xmlObject as XElement;
            if (xElement != null)
            {
                value = xElement.Value;                
                xmlSchemaComplexType = XmlProcessing.XmlProcessing.GetXmlSchemaComplexType(xElement);
                if (xmlSchemaComplexType != null && xmlSchemaComplexType.QualifiedName != null)
                {
                    typeName = xmlSchemaComplexType.QualifiedName.Name;
                }
            }

            XComment xComment = xmlObject as XComment;
            if (xComment != null)
            {
                value = xComment.Value;
            }
            XText xText = xmlObject as XText;
            if (xText != null)
            {
                value = xText.Value;
            }

            // The editor width comes from the gBAttributs group box, not from panel1, and is
            // reduced by 157 when the editor is sized.
            int editWidth = gBAttributs.Width;
            List<string> listID = null;

            //создается контроло для значения tag
            if (xAttr != null ||
                xComment != null ||
                xText != null ||
                (xElement != null &&
                    (XmlProcessing.XmlProcessing.GetXmlSchemaSimpleType(xElement) != null ||
                    typeName == "anyType" ) &&
                    (xElement.Attributes().Count() > 0 ||
                    (xElement.Attributes().Count() == 0 && 
                        (xElement.Nodes().Count() == 0 ||                         
                        (xElement.Nodes().Count() == 1 && xElement.Nodes().ToArray()[0] as XText != null)
                    ))))
                )
            {
                // A row is made for any attribute, comment or text node. An element gets a row
                // only if it has a simple schema type or the type named anyType, and also has
                // attributes, no child nodes, or exactly one child that is text. For example, a
                // simple-typed <a x="1"><b/></a> qualifies through its attribute, while a
                // simple-typed <a><b/></a> gets no row. Other node kinds never get a row.
                labelControl = new Label();

                // Rows are 25 pixels apart. For row 2, the label is placed at y = 5 - 6 + 50 = 49
                // and the editor at y = 5 - 1 + 50 = 54, so the editor sits 5 pixels lower than
                // its label.
                int shiftY = 5;
                labelControl.Enabled = true;
                labelControl.Location = new System.Drawing.Point(2, shiftY - 6 + numberControl * 25);
                labelControl.Name = "lblElementName" + numberControl.ToString();
                labelControl.Size = new System.Drawing.Size(145, 28);

                // The label caption comes from the same helper used for the tree node text, with
                // null as its second argument.
                labelControl.Text = GetLabelForTreeNodeFromXObject(xmlObject, null);

                labelControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                labelControl.Visible = true;

                XmlSchemaSimpleTypeRestriction xmlSchemaSimpleTypeRestriction = null;
                XmlSchemaSimpleType xmlSchemaSimpleType = null;
                XmlSchemaElement xmlSchemaElement = null;
                XmlSchemaAttribute xmlSchemaAttribute = null;
                // xPathElement stays empty for comments and text nodes, so the dictionary lookups
                // below run with an empty path for them.
                string xPathElement = "";
                if (xElement != null)
                {
                    xmlSchemaSimpleType = XmlProcessing.XmlProcessing.GetXmlSchemaSimpleType(xElement);
                    xmlSchemaElement = XmlProcessing.XmlProcessing.GetXmlSchemaElement(xElement);
                    // The element path is the key that XmlCheckingSet uses to find a dictionary
                    // and its link for this node.
                    xPathElement = XmlProcessing.XmlProcessing.GetXElementPath(xElement);
                }
                if (xAttr != null)
                {
                    xmlSchemaSimpleType = XmlProcessing.XmlProcessing.GetXmlSchemaSimpleType(xAttr);
                    xmlSchemaAttribute = XmlProcessing.XmlProcessing.GetXmlSchemaAttribute(xAttr);
                    // For an attribute, the path comes from the same helper, so attributes can
                    // have their own dictionary links.
                    xPathElement = XmlProcessing.XmlProcessing.GetXElementPath(xAttr);
                }
                if (xmlSchemaSimpleType != null)
                {
                    // Only restriction content is examined. Any other simple-type content leaves
                    // the restriction null, so no enumeration list is built from it.
                    xmlSchemaSimpleTypeRestriction = xmlSchemaSimpleType.Content as XmlSchemaSimpleTypeRestriction;
                }
                //обозначаем существующие XML-словарики
                XmlDictionary xmlDict = XmlCheckingSet.GetXmlDictionaryByXmlPath(xPathElement);              
                // A dictionary combo box needs both the dictionary and its path link, and the
                // dictionary must have at least one item.
                XmlDictionaryToXmlPath xmlDictLink = XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlPath(xPathElement);

                //если атрибут или элемент имеют простой тип или ссылаются на XML-словарь, то создается комбо-бокс
                if (xmlSchemaSimpleTypeRestriction != null && xmlSchemaSimpleTypeRestriction.Facets != null && 
                    xmlSchemaSimpleTypeRestriction.Facets.Count > 0 && xmlSchemaSimpleTypeRestriction.Facets[0] as XmlSchemaEnumerationFacet != null ||
                    (XmlProcessing.XmlProcessing.IsPointReference(xElement) ||
                    XmlProcessing.XmlProcessing.IsPolylineReference(xElement) ||
                    XmlProcessing.XmlProcessing.IsEndPointsOfPolylineReference(xElement)||
                    (xmlDict != null && xmlDictLink != null && xmlDict.Items != null && xmlDict.Items.Count > 0)
                    )
                    )
                {
                    // A combo box is chosen when the first facet of the restriction is an
                    // enumeration, when the reference helpers report the element as a point,
                    // polyline or polyline-endpoint reference, or when a non-empty dictionary with
                    // a link exists for the path.
                    ComboBox comboBox = new ComboBox();
                    comboBox.Leave += new EventHandler(ElementValue_Leave);
                    comboBox.GotFocus += new EventHandler(ElementValue_GotFocus);
                    // DropDownList allows no free typing. The dictionary branch switches to
                    // DropDown when its link allows typing.
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                    // isValueExist records whether the node's current value was selected from the
                    // items. If it stays false, the raw value is written to the combo box text at
                    // the end.
                    bool isValueExist = false;

                    //устанавливаем комбо-бокс, если есть значение результирующего элемента в перечнь ID точек
                    if (XmlProcessing.XmlProcessing.IsEndPointsOfPolylineReference(xElement))
                    {
                        // The polyline ID is read from a sibling element whose name is the link's
                        // ParentIdName, under the element's parent. That value and the document
                        // are passed to GetListPolylineEndsID to get the candidate point IDs.
                        ParentChild parentChild = XmlProcessing.XmlProcessing.GetEndPointsOfPolylineReference(xElement);
                        if (parentChild != null && xElement.Parent != null)
                        {
                            XElement parentElement = xElement.Parent.Element(parentChild.ParentIdName);
                            if (parentElement != null)
                            {
                                List<string> pointIDs = XmlProcessing.XmlProcessing.GetListPolylineEndsID(xElement.Document, parentElement.Value);
                                foreach (string id in pointIDs)
                                {
                                    XmlElementValue xmlID = new XmlElementValue(id, "");
                                    comboBox.Items.Add(xmlID);
                                    // Every matching id overwrites SelectedIndex, so when an id
                                    // appears twice the later item ends up selected.
                                    if ((xElement != null && xElement.Value == xmlID.Value) ||
                                        (xAttr != null && xAttr.Value == xmlID.Value))
                                    {
                                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                                        isValueExist = true;
                                    }
                                }
                            }
                        }
                    }

                    //устанавливаем комбо-бокс, если есть значение результирующего элемента в перечнь ID линий
                    if (XmlProcessing.XmlProcessing.IsPolylineReference(xElement))
                    {
                        // This check does not depend on the endpoint check above. If both helpers
                        // report true, the line IDs are added after the endpoint IDs in the same
                        // list.
                        List<string> lineIDs = XmlProcessing.XmlProcessing.GetListPolylineID(xElement.Document);
                        foreach (string id in lineIDs)
                        {
                            XmlElementValue xmlID = new XmlElementValue(id, "");
                            comboBox.Items.Add(xmlID);
                            if ((xElement != null && xElement.Value == xmlID.Value) ||
                                 (xAttr != null && xAttr.Value == xmlID.Value))
                            {
                                comboBox.SelectedIndex = comboBox.Items.Count - 1;
                                isValueExist = true;
                            }
                        }
                    }
                    //устанавливаем комбо-бокс, если есть значение результирующего элемента в перечнь ID точек
                    if (XmlProcessing.XmlProcessing.IsPointReference(xElement))
                    {
                        // This branch starts an if/else-if chain. When the element is a point
                        // reference, the enumeration and dictionary branches are skipped even if
                        // they would also apply, and the point IDs are kept in listID.
                        listID = XmlProcessing.XmlProcessing.GetListPointID(xElement.Document);
                        foreach (string id in listID)
                        {
                            XmlElementValue xmlID = new XmlElementValue(id, "");
                            comboBox.Items.Add(xmlID);
                            if ((xElement != null && xElement.Value == xmlID.Value) ||
                                 (xAttr != null && xAttr.Value == xmlID.Value))
                            {
                                comboBox.SelectedIndex = comboBox.Items.Count - 1;
                                isValueExist = true;
                            }
                        }
                    }
                    //если исходный тип элемента или атрибута - перечесление
                    else if (xmlSchemaSimpleTypeRestriction != null && xmlSchemaSimpleTypeRestriction.Facets != null &&
                             xmlSchemaSimpleTypeRestriction.Facets.Count > 0 && xmlSchemaSimpleTypeRestriction.Facets[0] as XmlSchemaEnumerationFacet != null)
                    {                        
                        // Only enumeration facets become items, other facets are skipped. Only
                        // the first facet is tested in the condition above.
                        foreach (XmlSchemaObject schemaEnum in xmlSchemaSimpleTypeRestriction.Facets)
                        {
                            XmlSchemaEnumerationFacet enumeration = schemaEnum as XmlSchemaEnumerationFacet;
                            if (enumeration == null)
                            {
                                continue;
                            }
                            // An item's description is the first markup node of the facet's first
                            // annotation item, and only when that item is a documentation element.
                            // Otherwise the description stays empty.
                            string annotation = "";
                            if (enumeration.Annotation != null && enumeration.Annotation.Items != null &&
                                enumeration.Annotation.Items.Count > 0 &&
                                enumeration.Annotation.Items[0] as XmlSchemaDocumentation != null &&
                                ((XmlSchemaDocumentation)enumeration.Annotation.Items[0]).Markup != null &&
                                ((XmlSchemaDocumentation)enumeration.Annotation.Items[0]).Markup.Count() > 0)
                            {
                                annotation = ((XmlSchemaDocumentation)enumeration.Annotation.Items[0]).Markup[0].Value;
                            }
                            // XmlElementValue pairs the stored value with its description. The
                            // value is what gets compared with the node's current value for
                            // selection.
                            XmlElementValue xmlValue = new XmlElementValue(enumeration.Value, annotation);
                            comboBox.Items.Add(xmlValue);
                            if ((xElement != null && xElement.Value == xmlValue.Value) ||
                                 (xAttr != null && xAttr.Value == xmlValue.Value))
                            {
                                comboBox.SelectedIndex = comboBox.Items.Count - 1;
                                isValueExist = true;
                            }
                        }
                    }
                    //если исходный тип имеет словарь
                    else if (xmlDict != null && xmlDictLink != null)
                    {
                        // With IsTypingPossible, DropDown lets the user type a value that is not
                        // in the dictionary. The typed text is also kept when no item matches.
                        if (xmlDictLink.IsTypingPossible)
                        {
                            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                        }
                        // Tag holds a ComboBox only after a dictionary with more than 200 items
                        // has been built once at the end of this branch. Until then the list is
                        // built below.
                        if (xmlDict.Tag is ComboBox)
                        {
                            if (xmlDictLink.XmlPathForParentDictionaryElement == null ||
                                ((xmlDictLink.XmlPathForParentDictionaryElement != null) &&
                                xmlDictLink.XmlPathForParentDictionaryElement.Length == 0))
                            {
                                // The items of a cached combo box from an earlier build of a large
                                // dictionary are copied into the new one, so they are not rebuilt
                                // and only the selection is set. The cache is used only when the
                                // dictionary has no parent filter, since a filtered list depends
                                // on the parent value.
                                ComboBox cachedComboBox = xmlDict.Tag as ComboBox;
                                object[] cachedItems = new object[cachedComboBox.Items.Count];
                                cachedComboBox.Items.CopyTo(cachedItems, 0);
                                comboBox.Items.AddRange(cachedItems);
                                // With IsTitleViewOnly the node holds a title, so the lookup is by
                                // title. Otherwise it is by key, the same form the build path
                                // below stores.
                                int index = -1;
                                if (xmlDictLink.IsTitleViewOnly)
                                {
                                    index = xmlDict.GetItemIndexByTitle(value);
                                }
                                else
                                {
                                    index = xmlDict.GetItemIndex(value);
                                }
                                if (index >= 0)
                                {
                                    // When IsEmptyItem is set, the list built below begins with an
                                    // empty item, which shifts dictionary positions by one. For
                                    // example, dictionary item 3 becomes combo item 4.
                                    comboBox.SelectedIndex = index + (xmlDictLink.IsEmptyItem ? 1 : 0);
                                }
                                else
                                {
                                    comboBox.SelectedIndex = -1;
                                    if (xmlDictLink.IsTypingPossible)
                                    {
                                        // No item matches here. When typing is allowed, the value
                                        // is kept as free text.
                                        comboBox.Text = value;
                                    }
                                }
                                // Setting isValueExist to true stops the final Text assignment
                                // from overwriting what was set above. The goto skips building
                                // items again and skips the caching step.
                                isValueExist = true;
                                goto GetComboBox;
                            }
                        }
                        // When the link names a parent XPath, it is evaluated from the element or,
                        // for an attribute, from its parent element. The parent element's value is
                        // then looked up by title in the dictionary for the parent's path, and
                        // that item's key is used to filter this list.
                        XmlDictionaryItem itemParent = null;
                        if (xmlDictLink.XmlPathForParentDictionaryElement != null && xmlDictLink.XmlPathForParentDictionaryElement.Length > 0)
                        {
                            XElement contextElement = xElement != null ? xElement : (xAttr != null ? xAttr.Parent : null);
                            XElement parentElement = contextElement != null ? contextElement.XPathSelectElement(xmlDictLink.XmlPathForParentDictionaryElement) : null;
                            if (parentElement != null)
                            {
                                string pathParent = XmlProcessing.XmlProcessing.GetXElementPath(parentElement);
                                XmlDictionary parentDict = XmlCheckingSet.GetXmlDictionaryByXmlPath(pathParent);
                                if (parentDict != null && parentDict.Items != null)
                                {
                                    // The parent is matched by title, so the parent element is
                                    // expected to store titles. The index is range-checked before
                                    // use.
                                    int ind = parentDict.GetItemIndexByTitle(parentElement.Value);
                                    if (ind >= 0 && ind < parentDict.Items.Count)
                                    {
                                        itemParent = parentDict.Items[ind];
                                    }
                                }
                            }
                        }
                        if (xmlDictLink.IsEmptyItem)
                        {
                            // The empty choice is added first, at combo index 0. Dictionary items
                            // therefore start at index 1, which matches the +1 shift in the cached
                            // path.
                            comboBox.Items.Add(new XmlElementValue("", null));
                        }
                        for (int i = 0; i < xmlDict.Items.Count; i++)
                        {
                            XmlElementValue xmlItem = null;
                            // Filtering applies only when a parent item was found and the link has
                            // masks. An item is kept when any one mask matches it against the
                            // parent's key. With no parent item, every dictionary item is listed.
                            if (itemParent != null && 
                                xmlDictLink.DictionaryKeyMask != null && xmlDictLink.DictionaryKeyMask.Count > 0)
                            {
                                bool isFind = false;
                                for (int j = 0; j < xmlDictLink.DictionaryKeyMask.Count; j++)
                                {
                                    if (xmlDict.Items[i].IsKeyCorrespondToMask(xmlDictLink.DictionaryKeyMask[j], itemParent.Key))  
                                    {
                                        isFind = true;
                                        break;
                                    }
                                }
                                if (!isFind)
                                {
                                    continue;
                                }
                            }
                            // In title-only mode the title itself becomes the stored value, with
                            // no description. Otherwise the key is stored and the title is shown
                            // as its description.
                            if (xmlDictLink.IsTitleViewOnly)
                            {
                                xmlItem = new XmlElementValue(xmlDict.Items[i].Title, null);
                            }
                            else
                            {
                                xmlItem = new XmlElementValue(xmlDict.Items[i].Key, xmlDict.Items[i].Title);
                            }                         
                            comboBox.Items.Add(xmlItem);
                            // value is compared with the stored form, so in title-only mode it
                            // matches titles, and otherwise it matches keys.
                            if (value == xmlItem.Value)
                            {
                                comboBox.SelectedIndex = comboBox.Items.Count - 1;
                                isValueExist = true;
                            }
                        }
                        //большие словари кэшируются в виде готового комбо-бокса
                        if (xmlDict.Items.Count > 200)
                            xmlDict.Tag = comboBox;
                    }

                // Reached after any of the list branches, and also by the goto from the
                // cached-dictionary path, which arrives with isValueExist already true.
                GetComboBox:
                    if (!isValueExist)
                    {
                        // No item matched the node's value, so the raw value is handed to the
                        // combo box text instead.
                        comboBox.Text = value;
                    }
                    comboBox.FormattingEnabled = true;
                    editControl = comboBox;
                    editControlName = "cbElementValue" + numberControl.ToString();
                }
                //иначе если тип элемента или атрибута - длительность, то создается контро-duration
                else if (xmlSchemaSimpleType != null && xmlSchemaSimpleType.QualifiedName.Name == "duration")
                {
                    // Chosen only by the local type name "duration". An empty value or "-" counts
                    // as no value and leaves the control at its initial state. Any other value is
                    // handed to DurationInXml.
                    DurationControl durationControl = new DurationControl();
                    durationControl.Leave += new EventHandler(ElementValue_Leave);
                    if (value != null && value.Length > 0 && value != "-")
                    {
                        // The XML text form of the duration is passed through unchanged.
                        // Converting it is left to the control.
                        durationControl.DurationInXml = value;
                    }
                    editControl = durationControl;
                    editControlName = "durationControl" + numberControl.ToString();
                }
                //иначе если тип элемента или атрибута - дата, то создается контро-date
                else if (xmlSchemaSimpleType != null && xmlSchemaSimpleType.QualifiedName.Name == "date")
                {
                    // Chosen only by the local type name "date". The editor's Enabled flag is not
                    // changed by the common settings below.
                    DevExpress.XtraEditors.DateEdit dateElement = new DevExpress.XtraEditors.DateEdit();
                    dateElement.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
                    dateElement.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
                    dateElement.Leave += new EventHandler(ElementValue_Leave);
                    if (value != null && value.Length > 0 && value != "-")
                    {
                        // A fresh uk-UA culture is created and its short date pattern is set to
                        // the year-month-day form of XML dates before parsing. The old pattern is
                        // put back in finally. Because the culture object is new on each call, the
                        // change does not leak into other calls.
                        CultureInfo currCulture = new CultureInfo("uk-UA");
                        string format = currCulture.DateTimeFormat.ShortDatePattern;
                        try
                        {
                            currCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                            dateElement.EditValue = Convert.ToDateTime(value, currCulture);
                        }
                        catch
                        {
                            // Any parse failure clears the editor instead of passing the exception
                            // out to the tree's select handler.
                            dateElement.EditValue = null;
                        }
                        finally
                        {
                            currCulture.DateTimeFormat.ShortDatePattern = format;
                        }                        
                    }
                    else
                    {
                        // An empty value or "-" leaves the date editor empty.
                        dateElement.EditValue = null;
                    }
                    editControl = dateElement;
                    editControlName = "dateElementValue" + numberControl.ToString();
                }
                //иначе создается обычный TextBox
                else
                {
                    TextBox text = new TextBox();
                    text.Leave += new EventHandler(ElementValue_Leave);
                    text.Text = value;
                    if ((xmlSchemaElement != null && xmlSchemaElement.FixedValue != null) ||
                         (xmlSchemaAttribute != null && xmlSchemaAttribute.FixedValue != null))
                    {
                        // A fixed value in the schema, for either the element or the attribute,
                        // makes the text read-only, because there is only one allowed value.
                        text.ReadOnly = true;
                    }
                    editControl = text;
                    editControlName = "tbElementValue" + numberControl.ToString();
                }
                
                //общие атрибуты подключенного контрола
                if (editControl != null && editControlName != null && editControlName.Length > 0)
                {
                    // Anchoring to top, left and right makes the editor stretch with the panel
                    // width while its label stays fixed at the left.
                    editControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                    if (!(editControl is DevExpress.XtraEditors.DateEdit))
                        editControl.Enabled = true;
                    // All editors start at x = 147, just right of the 145-pixel label that starts
                    // at x = 2.
                    editControl.Location = new System.Drawing.Point(147, shiftY - 1 + numberControl * 25);
                    editControl.Name = editControlName;
                    // For example, a 500-pixel gBAttributs gives a 343-pixel editor starting at x
                    // = 147.
                    editControl.Size = new System.Drawing.Size(editWidth - 157, 20); //20 + 137
                    editControl.Visible = true;
                    // Tag is the only link from the editor back to the XML object it edits.
                    editControl.Tag = xmlObject;//Связываем нужный тэг с контролом 
                }
            }
            //добавляем созданные контролы на панель
            if (labelControl != null && editControl != null)
            {
                // The label and editor are added as a pair to both lists and to panel1.
                // numberControl advances only here, so nodes that get no row leave no gap in the
                // layout.
                _listElementLabels.Add(labelControl);
                panel1.Controls.Add(labelControl);
                _listElementControls.Add(editControl);
                panel1.Controls.Add(editControl);                       
                numberControl++;
            }
        }

        /// <summary>
        /// Выводит информацию об ошибках для итема
        /// </summary>
        private void SetLabelElementErrors(XObject xmlObject)
        {
            // The label is cleared first, so a node with no errors, or a null node, shows nothing.
            lblElementErrors.Text = "";
            if (xmlObject != null)
            {
                // Errors are read from XmlError annotations attached to the XObject. Each error
                // with a description becomes one line, and lines are separated by CRLF.
                foreach (XmlError error in xmlObject.Annotations<XmlError>())
                {
                    if (error != null && error.Description != null)
                    {
                        if (lblElementErrors.Text.Length > 0)
                        {
                            lblElementErrors.Text += "\r\n";
                        }
                        string description = error.Description;
                        // The full description, when present, is added after the short one with a
                        // space between them.
                        if (error.FullDescription != null && error.FullDescription.Length > 0)
                        {
                            description += " " + error.FullDescription;
                        }
                        // With translated names on, the element's local name in quotes is replaced
                        // by its appinfo text. For example, an error mentioning "Code" with
                        // appinfo "Number" becomes one mentioning "Number". Only the exact quoted
                        // form is replaced, and every such occurrence is replaced.
                        if (OptionsForm.UseTranslatedElementNames && xmlObject is XElement &&
                            ((XElement)xmlObject).Name != null && ((XElement)xmlObject).Name.LocalName != null &&
                            ((XElement)xmlObject).Name.LocalName.Length > 0)
                        {
                            string annotation  = XmlProcessing.XmlProcessing.GetXElementAppInfo(xmlObject as XElement);
                            if (annotation != null && annotation.Length > 0)
                            {
                                string name = ((XElement)xmlObject).Name.LocalName;
                                string title = annotation;
                                int indexToReplace = description.IndexOf("\"" + name + "\"");
                                if (indexToReplace >= 0)
                                {
                                    description = description.Replace("\"" + name + "\"", "\"" + title + "\"");
                                }
                            }
                        }
                        // The default prefix means error, and Warning and Critical override it.
                        // Any other error type keeps the plain error prefix.
                        string type = "Помилка: ";
                        if (error.Type == ErrorType.Warning)
                        {
                            type = "Попередження: ";
                        }
                        if (error.Type == ErrorType.Critical)
                        {
                            type = "Критична помилка: ";
                        }
                        lblElementErrors.Text = lblElementErrors.Text + type + description;
                    }
                }
            }
        }
        
        //Перемещение по узлам дерева, выбор определенного узла дерева
        private void treeViewXml_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The current cursor is saved so it can be put back after the panel is rebuilt under
            // the wait cursor.
            Cursor defaultCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            //код, который срабатывает после выбора дочернего узла или выбора корневого узла XML-схемы
            if (e.Node != null && e.Node.Tag is XObject)
            {
                // The panel is rebuilt only for tree nodes tagged with an XObject. For other nodes
                // the previous panel remains, but the buttons are still refreshed below.
                ClearXmlControl();//Очистка панели узла дерева (на случай, если узел повторно открывается)
                panel1.SuspendLayout();//Приостановка перерасчета разметки панели
                XAttribute xAttr = e.Node.Tag as XAttribute;
                XElement xElement = e.Node.Tag as XElement;
                if (xElement != null)
                {
                    lblElementPath.Text = XmlProcessing.XmlProcessing.GetXElementPath(xElement);
                }
                else
                {
                    // For attributes, comments and text nodes, the path shown is the path of the
                    // parent element.
                    lblElementPath.Text = XmlProcessing.XmlProcessing.GetXElementPath((e.Node.Tag as XObject).Parent);
                }
                lblElementAnnotation.Text = "";
                if (xElement != null)
                {
                    lblElementAnnotation.Text = XmlProcessing.XmlProcessing.GetXElementAnnotation(xElement);
                }
                if (xAttr != null)
                {
                    // The element and attribute branches are exclusive because a Tag is only one
                    // of the two. Other node kinds keep the empty annotation.
                    lblElementAnnotation.Text = XmlProcessing.XmlProcessing.GetXAttributeAnnotation(xAttr);
                }
                SetLabelElementErrors(e.Node.Tag as XObject);
                
                //панель метаданных для узла 
                Label labelControl;
                Control editControl;
                // i is the shared row counter. The node's own row, if it gets one, is row 0, and
                // attributes and children follow in document order.
                int i = 0;
                CreateControlsForXObject(e.Node.Tag as XObject, ref i, out labelControl, out editControl);
                //Для узла-элемента всех дочерних дерева
                if (xElement != null)
                {
                    // Children are listed only when the element is not a simple leaf, meaning it
                    // has attributes, or child nodes other than a single text node. For example, a
                    // simple-typed <a x="1">t</a> gets its own row, then a row for x and a row for
                    // the text "t".
                    if (xElement.Attributes().Count() != 0 ||
                        (xElement.Nodes().Count() != 0 &&
                        (xElement.Nodes().Count() != 1 || xElement.Nodes().ToArray()[0] as XText == null )) )
                    {
                        //Для каждого атрибута узла-элемента создается панель
                        foreach (XAttribute attr in xElement.Attributes())
                        {
                            CreateControlsForXObject(attr, ref i, out labelControl, out editControl);
                        }
                        //Для каждого дочернего узла-элемента создается панель
                        foreach (XNode node in xElement.Nodes())
                        {
                            // Only direct child nodes are visited. Child elements that are not
                            // leaves fail the row test in CreateControlsForXObject and get no row.
                            CreateControlsForXObject(node, ref i, out labelControl, out editControl);
                        }
                    }
                }
                // Layout was suspended while rows were added. ResumeLayout(false) followed by
                // PerformLayout then lays out all rows in one pass.
                panel1.ResumeLayout(false);
                panel1.PerformLayout();
            }

            // The buttons are refreshed after every selection, including nodes that are not
            // XObjects, for which every helper below sees no current element or attribute.
            SetBtnEnable();

            this.Cursor = defaultCursor;
        }
        #region Добавление, удаление и замена узла, управление признаками доступности функций
        //получить текущий выделенный элемент
        private XElement GetCurrentXElement()
        {
            // Returns null when nothing is selected or the selected node is not an element. The
            // schema helpers below pass that result straight to XmlProcessing.
            if (treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag is XElement)
            {
                return treeViewXml.SelectedNode.Tag as XElement;
            }
            return null;
        }
        //получить текущий выделенный атрибут
        private XAttribute GetCurrentXAttribute()
        {
            // Returns null when nothing is selected or the selected node is not an attribute.
            if (treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag is XAttribute)
            {
                return treeViewXml.SelectedNode.Tag as XAttribute;
            }
            return null;
        }
        //получить текущий выделенный атрибут в XML-схеме
        private XmlSchemaAttribute GetCurrentXmlSchemaAttribute()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaAttribute(GetCurrentXAttribute());
        }
        //получить текущий выделенный элемент в XML-схеме
        private XmlSchemaElement GetCurrentXmlSchemaElement()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaElement(GetCurrentXElement());
        }
        //получить текущий выделенный тип в XML-схеме
        private XmlSchemaGroupBase GetCurrentXmlSchemaGroupBase()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaGroupBase(GetCurrentXElement());
        }
        //получить текущий выделенный тип в XML-схеме - другая вариация
        private XmlSchemaType GetCurrentXmlSchemaType()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaType(GetCurrentXElement());
        }
        //получить родительский объект для текущий выделенный объекта в XML-схеме
        private XmlSchemaObject GetParentXmlSchemaForCurrentXElement()
        {
            return XmlProcessing.XmlProcessing.GetParentXmlSchema(GetCurrentXElement());
        }

        //Проверка - текущий выделенный атрибут - атрибут-выбор модели
        private bool IsXmlSchemaChoice()
        {
            // True when the group found for the selected element is an xs:choice. CanBeAdded uses
            // this to leave out element candidates.
            return (GetCurrentXmlSchemaGroupBase() as XmlSchemaChoice != null);
        }
        //Проверка - родительский элемент для текущего выделенного атрибута - атрибут-выбор модели
        private bool IsParentXmlSchemaChoice()
        {
            // True when the schema parent of the selected element is an xs:choice. SetBtnEnable
            // uses this, with the check above, to enable replacement.
            return (GetParentXmlSchemaForCurrentXElement() as XmlSchemaChoice != null);
        }

        //возможность удаления текущего выбранного объекта
        private bool CanBeDeleted()
        {
            // Only XObject nodes can be deleted. Element rules are checked first, then attribute
            // rules, and any other XObject is allowed.
            if (treeViewXml.SelectedNode != null && treeViewXml.SelectedNode.Tag is XObject)
            {
                XmlSchemaElement schemaElement = GetCurrentXmlSchemaElement();
                XmlSchemaAttribute schemaAttribute = GetCurrentXmlSchemaAttribute();
                if (schemaElement != null)
                {
                    //если элемент не является обязательным для представления в документ(объекту) или поддерживается множественность появления
                    //схемы(признак maxOccurs="unbounded"), то возвращается true
                    if (schemaElement.MinOccurs <= 0)
                    {
                        // An element with MinOccurs of zero or less is optional and can always be
                        // removed.
                        return true;
                    }
                    XElement xElement = GetCurrentXElement();
                    if (xElement != null && xElement.Parent != null)
                    {
                        // Otherwise, same-named siblings are counted under the parent, and removal
                        // is allowed while that count is above MinOccurs. For example, with
                        // MinOccurs 1, three siblings allow deletion and one does not. An element
                        // with no parent and MinOccurs of 1 or more cannot be deleted.
                        int currCount = xElement.Parent.Elements(xElement.Name).Count();
                        if (currCount > schemaElement.MinOccurs)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                //если схема атрибутируется как не обязательная/необходимая участвовать в формировании документа(объекта)
                //и не имеет значения по умолчанию или фиксированного значения, то возвращается true, иначе false
                if (schemaAttribute != null)
                {
                    // Required attributes, and attributes with a default or fixed value, are kept.
                    // Any other schema attribute can be removed.
                    if (schemaAttribute.Use == XmlSchemaUse.Required ||
                        schemaAttribute.DefaultValue != null || schemaAttribute.FixedValue != null)
                    {
                        return false;
                    }
                    return true;
                }
                //признак подтверждения условий по умолчанию
                return true;
            }
            // Reached when no node is selected or its Tag is not an XObject.
            return false;
        }
        //возможности добавления элементов/атрибутов при заданных условиях в схеме
        private bool CanBeAdded()
        {
            // Adding is allowed when GetListXObjectForAdded produces at least one candidate.
            // Attributes are always considered, and elements only when the selected element's own
            // group is not a choice.
            List<XObject> listObject = null;
            List<XmlSchemaObject> listSchemaObject = null;
            bool isWithAttributes = true;
            //если текущий объект - выбор одного значения или выбор каждого значения, то разрешение на добавление становится false,
            //в противоположном случае true
            bool isWithElements = !IsXmlSchemaChoice();
            //создание листа XObject'ов
            GetListXObjectForAdded(ref listObject, ref listSchemaObject, isWithAttributes, isWithElements);
            
            if(listObject!=null && listObject.Count>0)
            {
                return true;
            }
            return false;
        }
        //получение листа объектов XObject для добавления в дерево выделенного объекта
        private void GetListXObjectForAdded(ref List<XObject> listObject, ref List<XmlSchemaObject> listSchemaObject,
                                            bool isWithAttributes, bool isWithElements, bool isForParentChoice = false)
        {
            // Both lists are rebuilt on each call and kept in step, so listSchemaObject[k] is the
            // schema object for listObject[k].
            listObject = new List<XObject>();
            listSchemaObject = new List<XmlSchemaObject>();
            XmlSchemaGroupBase xmlSchemaGroup = GetCurrentXmlSchemaGroupBase();            

            XElement xElement = GetCurrentXElement();
            XmlSchemaComplexType xmlSchemaComplexType = GetCurrentXmlSchemaType() as XmlSchemaComplexType;
            // Nothing is added unless an element is selected and Context with its
            // XmlProcessingData is present. Otherwise both lists stay empty.
            if (xElement != null && Context != null && Context.XmlProcessingData != null)
            {                
                //формирование списка дочерних объектов для атрибутов (если они могут быть добавлены)
                if (xmlSchemaComplexType != null)
                {
                    if (isWithAttributes)
                    {
                        // Only direct XmlSchemaAttribute entries of the complex type are examined.
                        // Other entries in the Attributes collection are skipped.
                        foreach (XmlSchemaObject schemaGroup in xmlSchemaComplexType.Attributes)
                        {
                            if (schemaGroup as XmlSchemaAttribute != null)
                            {
                                XmlSchemaAttribute attribute = schemaGroup as XmlSchemaAttribute;
                                string nameAttribute = attribute.Name;
                                if (attribute.QualifiedName != null)
                                {
                                    // The qualified name, when present, takes precedence over Name
                                    // for matching existing attributes and naming the new one.
                                    nameAttribute = attribute.QualifiedName.Name;
                                }
                                // Only attributes the element does not already have are offered.
                                // Each new attribute starts with the schema default, or an empty
                                // string when there is none.
                                if (attribute != null && xElement.Attributes(nameAttribute).Count() == 0)
                                {
                                    string defStr = "";
                                    if (attribute.DefaultValue != null)
                                    {
                                        defStr = attribute.DefaultValue;
                                    }
                                    XAttribute xAttribute = new XAttribute(nameAttribute, defStr);
                                    listObject.Add(xAttribute);
                                    listSchemaObject.Add(attribute);

                                }
                            }
                        }
                    }
                }
                //формирование списка дочерних объектов для элементов (если они могут быть добавлены)
                if (isWithElements)
                {
                    //признак - является ли родительский текущему объекту элемент - вариант выбора
                    if (isForParentChoice)
                    {
                        // For a parent choice, the parent's choice group replaces the element's
                        // own group. Counts for plain element items are then taken among the
                        // selected element's siblings.
                        XmlSchemaChoice parentXmlSchemaGroup = GetParentXmlSchemaForCurrentXElement() as XmlSchemaChoice;
                        if (parentXmlSchemaGroup != null)
                        {
                            //присвоение текущего типа обозреваемого элемента происходит только при включенном признаке isForParentChoice
                            xmlSchemaGroup = parentXmlSchemaGroup;
                        }
                    }
                    //если тип схемы текущего выделенного объекта не является пустым
                    if (xmlSchemaGroup != null)
                    {
                        // In a choice group the items are alternatives, so the minOccurs early
                        // stops below are turned off.
                        bool isSchemaGroupChoice = (xmlSchemaGroup as XmlSchemaChoice != null);
                        foreach (XmlSchemaObject schemaObject in xmlSchemaGroup.Items)
                        {
                            //Проверка объекта на соответствие с типом комплексного типа
                            if (schemaObject as XmlSchemaChoice != null)
                            {
                                XmlSchemaChoice choice = (XmlSchemaChoice)schemaObject;
                                // A nested choice is counted as a whole: existing child elements
                                // named by any of its alternatives add to one total.
                                int currElementsCount = 0;
                                //определение элементов выбора <xs:element/> 
                                foreach (XmlSchemaObject schemaEl in choice.Items)
                                {
                                    if (schemaEl as XmlSchemaElement != null)
                                    {
                                        XmlSchemaElement schemaElement = schemaEl as XmlSchemaElement;
                                        if (schemaElement != null)
                                        {
                                            string nameElement = schemaElement.Name;
                                            if (schemaElement.QualifiedName != null)
                                            {
                                                nameElement = schemaElement.QualifiedName.Name;
                                            }
                                            currElementsCount += xElement.Elements(nameElement).Count();
                                        }
                                    }
                                }
                                //если существует maxOccurs и оно не подтверждено, то формируется лист объектов XObject и возможность добавления схемы для варианта
                                if (currElementsCount < choice.MaxOccurs)
                                {
                                    foreach (XmlSchemaObject schemaEl in choice.Items)
                                    {
                                        if (schemaEl as XmlSchemaElement != null)
                                        {
                                            XmlSchemaElement schemaElement = schemaEl as XmlSchemaElement;
                                            if (schemaElement != null)
                                            {
                                                XElement xElementToAdd = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(schemaElement);
                                                if (xElementToAdd != null)
                                                {
                                                    listObject.Add(xElementToAdd);
                                                    listSchemaObject.Add(schemaElement);
                                                }
                                            }
                                        }
                                    }
                                }
                                //если существует minOccurs и оно не подтверждено, то цикл прерывается
                                if (currElementsCount < choice.MinOccurs && !isSchemaGroupChoice)
                                {
                                    break;
                                }
                            }
                            //добавление элемента
                            if (schemaObject as XmlSchemaElement != null)
                            {
                                XmlSchemaElement schemaElement = schemaObject as XmlSchemaElement;
                                if (schemaElement != null)
                                {
                                    string nameElement = schemaElement.Name;
                                    if (schemaElement.QualifiedName != null)
                                    {
                                        nameElement = schemaElement.QualifiedName.Name;
                                    }
                                    int currElementsCount = 0;
                                    if (isForParentChoice && xElement.Parent!=null)
                                    {
                                        currElementsCount = xElement.Parent.Elements(nameElement).Count();
                                    }
                                    else
                                    {
                                        // Otherwise, existing children of the selected element
                                        // with this name are counted.
                                        currElementsCount = xElement.Elements(nameElement).Count();
                                    }
                                    //если существует maxOccurs и оно не подтверждено, то формируется лист объектов XObject и возможность добавления схемы для элемента
                                    if (currElementsCount < schemaElement.MaxOccurs)
                                    {
                                        XElement xElementToAdd = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(schemaElement);
                                        if (xElementToAdd != null)
                                        {
                                            listObject.Add(xElementToAdd);
                                            listSchemaObject.Add(schemaElement);
                                        }
                                        //если существует minOccurs и оно не подтверждено, то цикл прерывается
                                        if (currElementsCount < schemaElement.MinOccurs && !isSchemaGroupChoice)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        //создание листа объектов XObject схемы для родительской схемы
        private void GetListSchemaAllChildObjects(ref List<XmlSchemaObject> listSchemaObject)
        {
            // Every item of the selected element's group is copied as is, including nested
            // choices, with no counting or filtering. The list is empty when no group is found.
            listSchemaObject = new List<XmlSchemaObject>();
            XmlSchemaGroupBase xmlSchemaGroup = GetCurrentXmlSchemaGroupBase();
            if (xmlSchemaGroup != null)
            {
                foreach (XmlSchemaObject schemaObject in xmlSchemaGroup.Items)
                {
                    listSchemaObject.Add(schemaObject);                    
                }
            }
        }
        //установка признаков доступности добавления, удаления и замены объектов
        private void SetBtnEnable()
        {
            // Each of these calls reads the current tree selection again and repeats its own
            // schema lookups.
            btnAddElement.Enabled = CanBeAdded();   
            btnDeleteElement.Enabled = CanBeDeleted();  
            // Replacement is enabled when either the selected element's own group or its schema
            // parent is an xs:choice.
            btnReplaceElement.Enabled = (IsXmlSchemaChoice() || IsParentXmlSchemaChoice());
        }
        #endregion
    }
}
