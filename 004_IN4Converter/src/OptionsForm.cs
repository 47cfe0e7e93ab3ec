/*
 * Keeps the converter's options in static fields read from the application's appSettings and from
 * a store reached through clsReg, and provides the dialog that edits them. The static constructor
 * loads them once through ReloadSettings; other code reads them through the static properties,
 * IsElementClosed and GetElementDefaultValue. On load the dialog builds a new schema-based
 * document and shows it as a check-box tree: a checked node starts closed and a leaf's text
 * carries its default value. Edits stay in instance fields and node text until OK writes them to
 * the config file and reloads the statics.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IN4Converter.Properties;
using System.Configuration;
using XmlProcessing;
using RALTAZO.DataProcessing;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace IN4Converter
{
    /// <summary>
    /// A Form whose static side is the settings store shared by the application and whose instance
    /// side is the editing dialog. The two meet only through the static fields, which the dialog
    /// reads on Load and rewrites in btnOK_Click.
    /// </summary>
    public class OptionsForm : Form
    {
        #region property fields

        /// <summary>
        /// Working copies of the four general check boxes. The CheckedChanged handlers update them
        /// and btnOK_Click writes them to the config file, so closing with Cancel leaves the static
        /// values untouched.
        /// </summary>
        private bool _isSaveListXmlErrorsLocal = false;
        private bool _isSaveListIn4ErrorsLocal = false;
        private bool _useTranslatedElementNamesLocal = false;
        private bool _useMultiThreadingLocal = false;

        /// <summary>
        /// Created on first use by SetXMLProcessing, and dropped and rebuilt by CheckXML when a
        /// check fails; null until the form has loaded.
        /// </summary>
        private XmlProcessing.XmlProcessing _xmlProcessing;
        /// <summary>
        /// The document built from the schema in OptionsForm_Load. Its elements are the Tag of each
        /// tree node, and each element carries its node back as an annotation.
        /// </summary>
        private XDocument _xmlDocument;

        #endregion

        #region properties

        /// <summary>
        /// Read from the clsReg store by LoadUserSettings rather than from appSettings, and not
        /// edited by this dialog.
        /// </summary>
        public static bool IsAboutBoxWithRENMEVIO
        { get { return OptionsForm._isAboutBoxWithRENMEVIO; } }
        public static bool IsSaveListXmlErrors
        { get { return OptionsForm._isSaveListXmlErrors; } }
        public static bool IsSaveListIn4Errors
        { get { return OptionsForm._isSaveListIn4Errors; } }
        public static bool UseTranslatedElementNames
        { get { return OptionsForm._useTranslatedElementNames; } }
        public static bool UseMultiThreading
        { get { return OptionsForm._useMultiThreading; } }
        public static bool IsConvertFromXmlToIn4
        { get { return OptionsForm._isConvertFromXmlToIn4; } }
        /// <summary>
        /// Also comes from LoadUserSettings, which forces it to false whenever
        /// IsAboutBoxWithRENMEVIO is false.
        /// </summary>
        public static bool IsViewMap
        { get { return OptionsForm._isViewMap; } }
        /// <summary>
        /// ReloadSettings clears and refills these lists in place, so a caller holding the returned
        /// list sees the new contents after OK.
        /// </summary>
        public static List<ElementClosedOption> ListElementClosedOption
        { get { return OptionsForm._listElementClosedOption; } }
        public static List<ElementDefaultOption> ListElementDefaultOption
        { get { return OptionsForm._listElementDefaultOption; } }

        #endregion

        #region properties from setting

        /// <summary>
        /// Defaults used until ReloadSettings runs. When a key is missing from appSettings, the
        /// current value here is written as that key's default.
        /// </summary>
        private static bool _isSaveListXmlErrors = false;
        private static bool _isSaveListIn4Errors = false;
        private static bool _useTranslatedElementNames = false;
        private static bool _useMultiThreading = false;
        /// <summary>
        /// Loaded from the config file like the others, but btnOK_Click never writes it back, so
        /// only an edit of the config file changes it.
        /// </summary>
        private static bool _isConvertFromXmlToIn4 = true;
        /// <summary>
        /// These two come from the clsReg store, not the config file. Both start as true, and
        /// LoadUserSettings writes those values out when a stored value is missing.
        /// </summary>
        private static bool _isViewMap = true;
        private static bool _isAboutBoxWithRENMEVIO = true;
        /// <summary>
        /// Filled from appSettings keys of the form ListElementClosedOption:&lt;path&gt; and
        /// ListElementDefaultOption:&lt;number&gt;:&lt;path&gt;; the two loaders below parse them.
        /// </summary>
        private static List<ElementClosedOption> _listElementClosedOption = new List<ElementClosedOption>();
        private static List<ElementDefaultOption> _listElementDefaultOption = new List<ElementDefaultOption>();

        /// <summary>
        /// Reads every setting once when the type is first used and saves the configuration, so any
        /// keys added with default values are written to the config file straight away. It saves only
        /// then: Mono's Save drops an unchanged appSettings section from the file.
        /// </summary>
        static OptionsForm()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            int count = config.AppSettings.Settings.Count;
            ReloadSettings(config);
            if (config.AppSettings.Settings.Count != count)
                config.Save();
        }

        /// <summary>
        /// Pulls every option from the given configuration into the static fields, then reads the
        /// clsReg store. Missing keys are added to config with the current defaults but not saved
        /// here: the static constructor saves afterwards, and btnOK_Click has already saved before
        /// it calls this. A parse failure leaves that field's earlier value in place.
        /// </summary>
        public static void ReloadSettings(Configuration config)
        {
            LoadConfigurationValue(config, "SaveListXmlErrors", ref _isSaveListXmlErrors);
            LoadConfigurationValue(config, "SaveListIn4Errors", ref _isSaveListIn4Errors);
            LoadConfigurationValue(config, "UseTranslatedElementNames", ref _useTranslatedElementNames);
            LoadConfigurationValue(config, "UseMultiThreading", ref _useMultiThreading);
            LoadConfigurationValue(config, "ConvertFromXmlToIn4", ref _isConvertFromXmlToIn4);

            // The lists are passed as IList for the ref parameter, but the loaders clear and
            // refill the static fields directly.
            IList list = (IList)_listElementClosedOption;
            LoadElementClosedList(config, "ListElementClosedOption", ref list);
            list = (IList)_listElementDefaultOption;
            LoadElementDefaultList(config, "ListElementDefaultOption", ref list);

            // load user settings
            LoadUserSettings();
        }

        /// <summary>
        /// Looks up the element's path in the closed-option list and returns IsClosed from the
        /// first match. An empty list, a null element or an unknown path gives false. Paths carry
        /// no sibling number, so repeated siblings that share a path also share one answer.
        /// </summary>
        public static bool IsElementClosed(XElement element)
        {
            if (_listElementClosedOption != null &&
                _listElementClosedOption.Count > 0 &&
                element != null)
            {
                string path = XmlProcessing.XmlProcessing.GetXElementPath(element);

                for (int i = 0; i < _listElementClosedOption.Count; i++)
                {
                    if (_listElementClosedOption[i].XmlPath == path)
                    {
                        return _listElementClosedOption[i].IsClosed;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Decides whether an element may carry a default value. Only leaf elements, those with no
        /// child elements, qualify, and a leaf is excluded if any listed name occurs anywhere in
        /// its path. The test is a substring search, so a path like //Root/LandParcelInfo/Size is
        /// excluded, and so is a path containing BoundaryX.
        /// </summary>
        public static bool IsElementDefaultValuePossible(XElement element)
        {
            if (element != null &&
                element.Elements().Count() == 0)
            {
                string path = XmlProcessing.XmlProcessing.GetXElementPath(element);
                string[] arrPaths = { "MetricInfo", 
                                      "Boundary", 
                                      "ProprietorInfo", 
                                      "LegalModeInfo", 
                                      "LandParcelInfo", 
                                      "AdjacentUnitInfo", 
                                      "ParcelLocationInfo", 
                                      "OwnershipInfo" };

                foreach (string apath in arrPaths)
                {
                    // IndexOf gives 0 or more for a match at any position, so a listed name at the
                    // very start of the path counts too.
                    if (path.IndexOf(apath) >= 0)
                    {
                        return false;
                    }
                }

                return true;
                }

            return false;
        }

        /// <summary>
        /// Applies the same leaf and substring test as IsElementDefaultValuePossible. It also
        /// excludes five service paths, whose defaults GetElementDefaultValue computes itself;
        /// those values are shown but cannot be edited.
        /// </summary>
        public static bool IsElementDefaultValueEditable(XElement element)
        {
            if (element != null &&
                element.Elements().Count() == 0)
            {
                string path = XmlProcessing.XmlProcessing.GetXElementPath(element);
                // These entries are matched with IndexOf, so any path that contains one of these
                // strings is also reported as not editable.
                string[] arrPaths = { "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FileID/FileDate", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FileID/FileGUID", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FormatVersion", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/Software", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/SoftwareVersion",

                                      		"MetricInfo", 
                                      "Boundary", 
                                      "ProprietorInfo", 
                                      "LegalModeInfo", 
                                      "LandParcelInfo", 
                                      "AdjacentUnitInfo", 
                                      "ParcelLocationInfo", 
                                      "OwnershipInfo" };

                foreach (string apath in arrPaths)
                {
                    if (path.IndexOf(apath) >= 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the default text for a leaf element. The five service paths get values computed
        /// at call time, so saved entries for them are never read. For any other path, the first
        /// saved entry with the same path and a matching number wins, and an elementNumber of 0 or
        /// less matches any number. Anything else, including an element with child elements, yields
        /// an empty string.
        /// </summary>
        public static string GetElementDefaultValue(XElement element, int elementNumber)
        {
            if (element != null &&
                element.Elements().Count() == 0)
            {
                string path = XmlProcessing.XmlProcessing.GetXElementPath(element);
                // Kept index-aligned with arrDefaultValues below: entry i of one array pairs with
                // entry i of the other.
                string[] arrPaths = { "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FileID/FileDate", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FileID/FileGUID", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/FormatVersion", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/Software", 
                                      "//UkrainianCadastralExchangeFile/AdditionalPart/ServiceInfo/SoftwareVersion" };

                // Computed on every call. FileDate therefore gets the current date through
                // Context.ConvertDateToString each time the tree is built, and the last two values
                // come from AboutBox.
                String[] arrDefaultValues = {Context.ConvertDateToString(DateTime.Now),
                                             Guid.Empty.ToString(),
                                             "0.7",
                                             AboutBox.AssemblyTitle,
                                             AboutBox.AssemblyVersion};

                for (int i = 0; i < arrPaths.Length; i++)
                {
                    if (arrPaths[i] == path)
                    {
                        return arrDefaultValues[i];
                    }
                }

                if (_listElementDefaultOption != null)
                {
                    for (int i = 0; i < _listElementDefaultOption.Count; i++)
                    {
                        if (_listElementDefaultOption[i].XmlPath == path)
                        {
                            // Example: for the second of two consecutive siblings with this path,
                            // callers pass 2. An entry saved as ListElementDefaultOption:2:<path>
                            // then matches, and one saved with 1 is skipped.
                            if (elementNumber <= 0 ||
                                elementNumber == _listElementDefaultOption[i].ElementNumber)
                            {
                                return _listElementDefaultOption[i].DefaultValue;
                            }
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Reads a boolean key into value. An absent key is added with the current value as its
        /// default. If the stored text is not a boolean, Convert.ToBoolean throws, the empty catch
        /// swallows the error and value keeps what it had. bool.ToString gives True or False, which
        /// Convert.ToBoolean reads back.
        /// </summary>
        private static void LoadConfigurationValue(Configuration config, string key, ref bool value)
        {
            try
            {
                if (config.AppSettings.Settings.AllKeys.Contains(key))
                {
                    value = Convert.ToBoolean(config.AppSettings.Settings[key].Value);
                }
                else
                {
                    // add default value
                    config.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, value.ToString()));
                }
            }
            catch 
            {
            }
        }
        
        private static void LoadElementClosedList(Configuration config, string key, ref IList list)
        {
            try
            {
                if (key != null && key.Length > 0)
                {
                    Int32 count = 0;
                    if (config.AppSettings.Settings.AllKeys.Contains(key))
                    {
                        count = Convert.ToInt32(config.AppSettings.Settings[key].Value);
                    }
                    else
                    {
                        // add default value
                        config.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, count.ToString()));
                    }

                    if (_listElementClosedOption == null)
                    {
                        _listElementClosedOption = new List<ElementClosedOption>();
                    }
                    else
                    {
                        _listElementClosedOption.Clear();
                    }

                    if (count > 0)
                    {
                        int i = 0;
                        foreach (String akey in config.AppSettings.Settings.AllKeys)
                        {
                            // The length check skips the header key itself and a bare <key>:. The
                            // prefix test also keeps the two lists apart, because their prefixes
                            // differ before the colon.
                            if (akey != null && akey.Length > key.Length + 1 &&
                                akey.Substring(0, key.Length + 1) == key + ":")
                            {
                                string apath = akey.Substring(key.Length + 1);
                                bool aisClosed = Convert.ToBoolean(config.AppSettings.Settings[akey].Value);

                                _listElementClosedOption.Add(new ElementClosedOption(apath, aisClosed));

                                i++; 
                            }
                        }
                    }
                }
            }
            catch 
            {
            }
        }

        private static void LoadElementDefaultList(Configuration config, string key, ref IList list)
        {
            try
            {
                if (key != null && key.Length > 0)
                {
                    Int32 count = 0;
                    if (config.AppSettings.Settings.AllKeys.Contains(key))
                    {
                        count = Convert.ToInt32(config.AppSettings.Settings[key].Value);
                    }
                    else
                    {
                        // add default value
                        config.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, count.ToString()));
                    }

                    if (_listElementDefaultOption == null)
                    {
                        _listElementDefaultOption = new List<ElementDefaultOption>();
                    }
                    else
                    {
                        _listElementDefaultOption.Clear();
                    }

                    if (count > 0)
                    {
                        Int32 i = 0;
                        foreach (String akey in config.AppSettings.Settings.AllKeys)
                        {
                            if (akey != null && akey.Length > key.Length + 1 &&
                                akey.Substring(0, key.Length + 1) == key + ":")
                            {
                                string apath = akey.Substring(key.Length + 1);
                                Int32 anumber = 1;
                                // Without a colon, or with one only as the last character, the
                                // whole remainder is the path and the number stays 1. If the text
                                // before the first colon is not a number, the path is still cut
                                // after that colon and the number stays 1.
                                Int32 aindex = apath.IndexOf(":");
                                if (aindex >= 0 && aindex + 1 < apath.Length)
                                {
                                    string aNumberStr = apath.Substring(0, aindex);
                                    apath = apath.Substring(aindex + 1);
                                    try
                                    {
                                        anumber = Convert.ToInt32(aNumberStr);
                                    }
                                    catch {  
                                    }
                                }

                                string avalue = config.AppSettings.Settings[akey].Value;

                                _listElementDefaultOption.Add(new ElementDefaultOption(apath, anumber, avalue));

                                i++;
                            }
                        }
                    }
                }
            }
            catch 
            {
            }
        }

        #endregion

        #region Initial Form

        public OptionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the dialog from the current static values, then builds a new schema-based document
        /// and shows it in the tree. The check boxes are set before the working copies. Their
        /// CheckedChanged handlers also write the copies, and the explicit assignments that follow
        /// keep the two in step either way.
        /// </summary>
        private void OptionsForm_Load(object sender, EventArgs e)
        {
            checkBoxSaveIn4Errors.Checked = _isSaveListIn4Errors;
            checkBoxSaveXmlErrors.Checked = _isSaveListXmlErrors;
            checkBoxUseTranslatedElementNames.Checked = _useTranslatedElementNames;
            checkBoxUseMultiThreading.Checked = _useMultiThreading;

            _isSaveListIn4ErrorsLocal = _isSaveListIn4Errors;
            _isSaveListXmlErrorsLocal = _isSaveListXmlErrors;
            _useTranslatedElementNamesLocal = _useTranslatedElementNames;
            _useMultiThreadingLocal = _useMultiThreading;

            if (SetXMLProcessing())
            {
                // CreateNewXML(true) builds the document from the loaded schema, and CheckXML then
                // runs over it with a local error list. LoadXmlDocument runs even when the
                // document is null, and in that case it leaves the tree unchanged.
                _xmlDocument = _xmlProcessing.CreateNewXML(true);
                if (_xmlDocument != null)
                {
                    List<XmlProcessing.XmlError> ErrorList = new List<XmlProcessing.XmlError>();
                    StringBuilder sb = new StringBuilder();
                    _xmlProcessing.CheckXML(_xmlDocument, false, ref ErrorList, ref sb, null);
                }

                LoadXmlDocument();
            }

            SetBtnEnable();
        }

        #endregion

        #region Xml Dictionary methods

        /// <summary>
        /// Picks the tree label for an XML object. An element or attribute shows its name, replaced
        /// by its schema app-info text when UseTranslatedElementNames is on and that text is
        /// non-empty. Comments, text, document types and processing instructions get a fixed
        /// English label, or a localized one when the setting is on. Any other object yields an
        /// empty string. The label follows the saved setting, not the unsaved check box.
        /// </summary>
        internal static string GetLabelForTreeNodeFromXObject(XObject xmlObject, XmlSchemaObject xmlSchemaObject)
        {
            string label = "";
            XElement element = xmlObject as XElement;
            if (element != null)
            {
                XmlSchemaElement schemaElement = null;
                if (xmlSchemaObject != null)
                {
                    schemaElement = xmlSchemaObject as XmlSchemaElement;
                }

                label = element.Name.ToString();
                if (UseTranslatedElementNames)
                {
                    string appInfo = XmlProcessing.XmlProcessing.GetXElementAppInfo(element, schemaElement);
                    if (appInfo != null && appInfo.Length > 0)
                    {
                        label = appInfo;
                    }
                }
            }
            
            XAttribute attribute = xmlObject as XAttribute;
            if (attribute != null)
            {
                XmlSchemaAttribute schemaAttribute = null;
                if (xmlSchemaObject != null)
                {
                    schemaAttribute = xmlSchemaObject as XmlSchemaAttribute;
                }

                label = attribute.Name.ToString();
                if (UseTranslatedElementNames)
                {
                    string appInfo = XmlProcessing.XmlProcessing.GetXAttributeAppInfo(attribute, schemaAttribute);
                    if (appInfo != null && appInfo.Length > 0)
                    {
                        label = appInfo;
                    }
                }
            }

            XComment comment = xmlObject as XComment;
            XText text = xmlObject as XText;
            XDocumentType documentType = xmlObject as XDocumentType;
            XProcessingInstruction processingInstruction = xmlObject as XProcessingInstruction;

            if (comment != null)
            {
                label = "Comment";
                if (UseTranslatedElementNames)
                {
                    label = "Коментар";
                }
            }

            if (text != null)
            {
                label = "Text";
                if (UseTranslatedElementNames)
                {
                    label = "Текст";
                }
            }

            if (documentType != null)
            {
                label = "Document type";
                if (UseTranslatedElementNames)
                {
                    label = "Тип документу";
                }
            }

            if (processingInstruction != null)
            {
                label = "Processing instruction";
                if (UseTranslatedElementNames)
                {
                    label = "Інструкція обробки даних";
                }
            }

            return label;
        }

        /// <summary>
        /// Recomputes the text of the tree node attached to the object as an annotation, and does
        /// nothing if none is attached. Attributes, comments and text append their value in braces,
        /// or {} when empty. Document types and processing instructions append only a non-empty
        /// name or data. Elements get the bare label. Any default-value suffix on the node is
        /// overwritten, so SetDefaultValueToTreeNode must run after this.
        /// </summary>
        private void SetTreeNodeTextFromXObject(XObject xmlObject)
        {
            if (xmlObject != null)
            {
                TreeNode treeNode = xmlObject.Annotation<TreeNode>();
                if (treeNode != null)
                {
                    string treeNodeText = GetLabelForTreeNodeFromXObject(xmlObject, null);

                    XAttribute attribute = xmlObject as XAttribute;
                    if (attribute != null)
                    {
                        if (attribute.Value != null &&
                            attribute.Value.Length > 0)
                        {
                            // Example: an attribute labelled code with value 7 becomes code {7}.
                            treeNodeText = treeNodeText + " {" + attribute.Value + "}";
                        }
                        else
                        {
                            treeNodeText = treeNodeText + " {}";
                        }
                    }

                    XComment comment = xmlObject as XComment;
                    XText text = xmlObject as XText;
                    XDocumentType documentType = xmlObject as XDocumentType;
                    XProcessingInstruction processingInstruction = xmlObject as XProcessingInstruction;

                    if (comment != null)
                    {
                        if (comment.Value != null &&
                            comment.Value.Length > 0)
                        {
                            treeNodeText = treeNodeText + " {" + comment.Value + "}";
                        }
                        else
                        {
                            treeNodeText = treeNodeText + " {}";
                        }
                    }

                    if (text != null)
                    {
                        if (text.Value != null &&
                            text.Value.Length > 0)
                        {
                            treeNodeText = treeNodeText + " {" + text.Value + "}";
                        }
                        else
                        {
                            treeNodeText = treeNodeText + " {}";
                        }
                    }

                    if (documentType != null)
                    {
                        if (documentType.Name != null &&
                            documentType.Name.Length > 0)
                        {
                            treeNodeText = treeNodeText + " {" + documentType.Name + "}";
                        }
                    }

                    if (processingInstruction != null)
                    {
                        if (processingInstruction.Data != null &&
                            processingInstruction.Data.Length > 0)
                        {
                            treeNodeText = treeNodeText + " {" + processingInstruction.Data + "}";
                        }
                    }

                    treeNode.Text = treeNodeText;
                }
            }
        }

        /// <summary>
        /// Builds the tree node for an object and recurses into child elements. The node's Tag
        /// holds the object, and the object holds the node as its only TreeNode annotation. That
        /// link is how SetTreeNodeTextFromXObject and btnReplaceElement_Click find the node again.
        /// Attributes and text inside an element get no child nodes.
        /// </summary>
        private TreeNode GetTreeNodeFromXObject(XObject xmlObject)
        {
            if (xmlObject == null)
            {
                return null;
            }

            TreeNode treeNodeResult = new TreeNode();
            treeNodeResult.Tag = xmlObject;
            // Old annotations are removed first, which keeps the object-to-node link one-to-one
            // when an object is rebuilt, as after a replacement.
            xmlObject.RemoveAnnotations<TreeNode>();
            xmlObject.AddAnnotation(treeNodeResult);
            SetTreeNodeTextFromXObject(xmlObject);

            if (xmlObject is XElement)
            {
                XElement element = xmlObject as XElement;
                treeNodeResult.Name = element.Name.ToString();

                // An element with no attributes, whose content is empty or a single text node, is
                // shown as a leaf and returned without children. It gets the record image, or the
                // closed folder when its schema type is a named complex type other than anyType.
                // Its default value is looked up for sibling number 1; a parent that lists it
                // later replaces that with the real sibling number.
                if (element.Attributes().Count() == 0)
                {
                    if (element.Nodes().Count() == 0 ||
                        (element.Nodes().Count() == 1 && element.Nodes().ToArray()[0] is XText))
                    {
                        treeNodeResult.ImageKey = "Record.bmp";
                        treeNodeResult.SelectedImageKey = "RecordSelected.bmp";

                        XmlSchemaComplexType xmlSchemaComplexType = XmlProcessing.XmlProcessing.GetXmlSchemaComplexType(xmlObject as XElement);
                        if (xmlSchemaComplexType != null &&
                            xmlSchemaComplexType.QualifiedName != null &&
                            xmlSchemaComplexType.QualifiedName.Name != "anyType")
                        {
                            treeNodeResult.ImageKey = "VSFolder_closed.bmp";
                            treeNodeResult.SelectedImageKey = "VSFolder_closedSelected.bmp";
                        }

                        if (IsElementDefaultValuePossible(element))
                        {
                            int anumber = 1;
                            string defaultVal = GetElementDefaultValue(element, anumber);
                            SetDefaultValueToTreeNode(treeNodeResult, defaultVal);
                        }

                        return treeNodeResult;
                    }
                }

                // Children are numbered by runs of equal local names among the children kept
                // below. Example: kept children A, A, B, A get numbers 1, 2, 1, 1.
                // SaveDefaultOptionTreeNodeXml numbers them the same way, so saved and loaded
                // numbers agree.
                int elementNumberForDefaultValues = 0;
                string elementName = "";
                foreach (XNode node in element.Nodes())
                {
                    if (node is XElement)
                    {
                        // A child element gets a node only if it has child elements or attributes,
                        // or may carry a default value. Leaves under excluded paths, such as those
                        // containing MetricInfo, are left out of the tree.
                        if (((XElement)(object)node).Elements().Count() > 0 ||
                            ((XElement)(object)node).Attributes().Count() > 0 ||
                            IsElementDefaultValuePossible((XElement)(object)node))
                        {
                            if (((XElement)(object)node).Name != null &&
                                ((XElement)(object)node).Name.LocalName == elementName)
                            {
                                elementNumberForDefaultValues++;
                            }
                            else
                            {
                                elementNumberForDefaultValues = 0;
                                elementName = "";
                                if (((XElement)(object)node).Name != null)
                                {
                                    elementName = ((XElement)(object)node).Name.LocalName;
                                    elementNumberForDefaultValues = 1;
                                }
                            }

                            TreeNode treeNodeChild = GetTreeNodeFromXObject(node);
                            // The check box shows the closed option; the child's own recursion has
                            // already set its text and icons.
                            treeNodeChild.Checked = IsElementClosed(node as XElement);

                            if (IsElementDefaultValuePossible((XElement)(object)node))
                            {
                                string defaultVal = GetElementDefaultValue(node as XElement, elementNumberForDefaultValues);
                                SetDefaultValueToTreeNode(treeNodeChild, defaultVal);

                                treeNodeResult.Checked = false;
                            }

                            treeNodeResult.Nodes.Add(treeNodeChild);
                        }
                    }
                }

                treeNodeResult.Expand();
                // Elements with attributes or child elements end here with the open-folder image,
                // even when none of their children passed the filter.
                treeNodeResult.ImageKey = "VSFolder_open.bmp";
                treeNodeResult.SelectedImageKey = "VSFolder_openSelected.bmp";
            }
            else
            {
                // Non-element objects get an icon key and a Name by type. LoadXmlDocument builds
                // such nodes for top-level comments and similar nodes, but it does not add them to
                // the tree.
                if (xmlObject is XAttribute)
                {
                    XAttribute attribute = xmlObject as XAttribute;
                    treeNodeResult.ImageKey = "VSObject_Attribute.bmp";
                    treeNodeResult.SelectedImageKey = "VSObject_AttributeSelected.bmp";
                    treeNodeResult.Name = attribute.Name.ToString();
                }

                if (xmlObject is XComment)
                {
                    treeNodeResult.ImageKey = "VSObject_Comment.bmp";
                    treeNodeResult.SelectedImageKey = "VSObject_CommentSelected.bmp";
                    treeNodeResult.Name = "Comment";
                }

                if (xmlObject is XText)
                {
                    treeNodeResult.ImageKey = "VSObject_Text.bmp";
                    treeNodeResult.SelectedImageKey = "VSObject_TextSelected.bmp";
                    treeNodeResult.Name = "Text";
                }

                if (xmlObject is XDocumentType)
                {
                    XDocumentType documentType = xmlObject as XDocumentType;
                    treeNodeResult.ImageKey = "VSObject_DocumentType.bmp";
                    treeNodeResult.SelectedImageKey = "VSObject_DocumentTypeSelected.bmp";
                    treeNodeResult.Name = documentType.Name;
                }

                if (xmlObject is XProcessingInstruction)
                {
                    XProcessingInstruction processingInstruction = xmlObject as XProcessingInstruction;
                    treeNodeResult.ImageKey = "VSObject_ProcessingInstruction.bmp";
                    treeNodeResult.SelectedImageKey = "VSObject_ProcessingInstructionSelected.bmp";
                    treeNodeResult.Name = processingInstruction.Data;
                }
            }

            return treeNodeResult;
        }

        /// <summary>
        /// Rebuilds the tree from _xmlDocument inside BeginUpdate and EndUpdate, so the control
        /// redraws once. Every top-level node gets a tree node and an annotation, but only elements
        /// are added to the tree. Each root's check box shows its closed option.
        /// </summary>
        private void LoadXmlDocument()
        {
            treeViewXml.BeginUpdate();
            if (_xmlDocument != null)
            {
                treeViewXml.Nodes.Clear();
                foreach (XNode node in _xmlDocument.Nodes())
                {
                    TreeNode tn = GetTreeNodeFromXObject(node);
                    tn.Checked = false;
                    if (node is XElement)
                    {
                        tn.Checked = IsElementClosed(node as XElement);
                        treeViewXml.Nodes.Add(tn);
                    }
                }
            }
            treeViewXml.EndUpdate();
        }

        #endregion

        #region XmlProcessing methods

        /// <summary>
        /// Creates the XmlProcessing instance on first use. If XmlCheckingSet reports the
        /// dictionary set as not loaded, the user is told once; the static flag is set before the
        /// message, so later calls stay silent. A warning also appears if the common schema is
        /// missing or failed to load. After those messages the processor is still created and true
        /// is returned, and an existing processor also gives true.
        /// </summary>
        public bool SetXMLProcessing()
        {
            if (_xmlProcessing == null)
            {
                if (!XmlCheckingSet.IsXmlDictionarySetLoaded)
                {
                    XmlCheckingSet.IsXmlDictionarySetLoaded = true;
                    string report = "Помилка загрузки XML словників.\n";
                    if (XmlCheckingSet.ReportXmlDictionarySetLoading != null)
                    {
                        report += XmlCheckingSet.ReportXmlDictionarySetLoading.ToString();
                    }
                    MessageBox.Show(report, "Помилка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                _xmlProcessing = new XmlProcessing.XmlProcessing();

                DialogResult dialogResult = DialogResult.Yes;

                // When CommonXSDItem exists but did not load or failed, the message names its file
                // and its loading report; a null item gets a generic message.
                if (XmlProcessing.XmlProcessing.CommonXSDItem == null ||
                    !XmlProcessing.XmlProcessing.CommonXSDItem.IsLoaded ||
                    !XmlProcessing.XmlProcessing.CommonXSDItem.IsLoadingSuccess)
                {
                    if (XmlProcessing.XmlProcessing.CommonXSDItem == null)
                    {
                        MessageBox.Show(
                            "Помилка при завантаженні XML схеми",
                            "Помилка XML Схеми",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(
                            "Помилка при завантаженні XML схеми \n'" + 
                            XmlProcessing.XmlProcessing.CommonXSDItem.FileName + 
                            "'.\n" +
                            XmlProcessing.XmlProcessing.CommonXSDItem.LoadingReport + ".\n",
                            "Помилка XML Схеми",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }

                if (dialogResult == DialogResult.Yes)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        #endregion

        #region CheckBox event handlers

        /// <summary>
        /// Each check-box handler only updates its working copy; nothing is stored until OK.
        /// </summary>
        private void checkBoxSaveIn4Errors_CheckedChanged(object sender, EventArgs e)
        {
            _isSaveListIn4ErrorsLocal = checkBoxSaveIn4Errors.Checked;
        }

        private void checkBoxSaveXmlErrors_CheckedChanged(object sender, EventArgs e)
        {
            _isSaveListXmlErrorsLocal = checkBoxSaveXmlErrors.Checked;
        }

        private void checkBoxUseTranslatedElementNames_CheckedChanged(object sender, EventArgs e)
        {
            _useTranslatedElementNamesLocal = checkBoxUseTranslatedElementNames.Checked;
        }

        private void checkBoxUseMultiThreading_CheckedChanged(object sender, EventArgs e)
        {
            _useMultiThreadingLocal = checkBoxUseMultiThreading.Checked;
        }

        #endregion

        #region save selection of closed elements

        /// <summary>
        /// Counts the nodes below treeNode, at any depth, whose element has child elements or
        /// attributes; the node itself is not counted. SaveClosedOptionTreeNodeXml uses the same
        /// test to decide which nodes get a key.
        /// </summary>
        private static int CountTreeViewXmlClosedNodes(TreeNode treeNode)
        {
            int count = 0;
            if (treeNode != null &&
                treeNode.Nodes != null)
            {
                foreach (TreeNode atreeNode in treeNode.Nodes)
                {
                    count = count + CountTreeViewXmlClosedNodes(atreeNode);
                    if (atreeNode.Tag is XElement)
                    {
                        if (((XElement)atreeNode.Tag).Elements().Count() > 0 ||
                            ((XElement)atreeNode.Tag).Attributes().Count() > 0)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// The TreeView overload counts the roots that pass the test plus everything counted below
        /// them. The result is written to the ListElementClosedOption header.
        /// </summary>
        private static int CountTreeViewXmlClosedNodes(TreeView tree)
        {
            int count = 0;
            if (tree != null &&
                tree.Nodes != null)
            {
                foreach (TreeNode atreeNode in tree.Nodes)
                {
                    count = count + CountTreeViewXmlClosedNodes(atreeNode);
                    if (atreeNode.Tag is XElement)
                    {
                        if (((XElement)atreeNode.Tag).Elements().Count() > 0 ||
                            ((XElement)atreeNode.Tag).Attributes().Count() > 0)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Writes one key per element node that has child elements or attributes:
        /// &lt;root&gt;:&lt;path&gt;, set to the node's check state as True or False. It then
        /// recurses into all children. Sibling elements with the same path share a key, so the last
        /// one visited decides its value.
        /// </summary>
        private static void SaveClosedOptionTreeNodeXml(
            TreeNode treeNode,
            Configuration config,
            String treeRootConfigName,
            ref Int32 loadedCount)
        {
            if (treeNode != null)
            {
                if (treeNode.Tag is XElement)
                {
                    if (((XElement)treeNode.Tag).Elements().Count() > 0 ||
                        ((XElement)treeNode.Tag).Attributes().Count() > 0)
                    {
                        string path = treeRootConfigName + ":" +
                            XmlProcessing.XmlProcessing.GetXElementPath(treeNode.Tag as XElement);
                        if (config.AppSettings.Settings.AllKeys.Contains(path))
                        {
                            config.AppSettings.Settings[path].Value = treeNode.Checked.ToString();
                        }
                        else
                        {
                            // add value
                            config.AppSettings.Settings.Add(new KeyValueConfigurationElement(path, treeNode.Checked.ToString()));
                        }
                        loadedCount++;
                    }
                }

                if (treeNode.Nodes != null)
                {
                    foreach (TreeNode atreeNode in treeNode.Nodes)
                    {
                        SaveClosedOptionTreeNodeXml(atreeNode, config, treeRootConfigName, ref loadedCount);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the closed options of the whole tree into config without saving the file;
        /// btnOK_Click saves. The header count is written first, then each node's key is added or
        /// overwritten. Keys for paths no longer in the tree stay in the config, and
        /// LoadElementClosedList's prefix scan reads them back.
        /// </summary>
        private static void SaveClosedOptionsTreeViewXml(TreeView tree, Configuration config, string treeRootConfigName)
        {
            int count = CountTreeViewXmlClosedNodes(tree);
            if (config.AppSettings.Settings.AllKeys.Contains(treeRootConfigName))
            {
                config.AppSettings.Settings[treeRootConfigName].Value = count.ToString();
            }
            else
            {
                // add value
                config.AppSettings.Settings.Add(new KeyValueConfigurationElement(treeRootConfigName, count.ToString()));
            }

            if (tree != null &&
                tree.Nodes != null)
            {
                int loadedCount = 0;
                foreach (TreeNode atreeNode in tree.Nodes)
                {
                    SaveClosedOptionTreeNodeXml(atreeNode, config, treeRootConfigName, ref loadedCount);
                }
            }
        }

        #endregion

        #region save default values of elements

        /// <summary>
        /// Extracts the default value from a leaf node's text, the inverse of
        /// SetDefaultValueToTreeNode. Example: for the text Area {Default Value - "12"}, the part
        /// after the header is 12"}, and dropping the two-character end "} gives 12. The header
        /// must follow some label text (index above 0) and the text must end with the closing quote
        /// and brace; otherwise the result is empty.
        /// </summary>
        private static string GetDefaultValueFromTreeNode(TreeNode treeNode)
        {
            string defaultValue = "";
            if (treeNode != null &&
                treeNode.Text != null &&
                treeNode.Tag is XElement &&
                ((XElement)treeNode.Tag).Elements().Count() == 0)
            {
                string atext = treeNode.Text;
                string sDefValuesHeader = "{Default Value - \"";
                string sDefValuesEnd = "\"}";
                Int32 idefValuesEndLength = sDefValuesEnd.Length;
                // The header is chosen from the saved UseTranslatedElementNames, as
                // SetDefaultValueToTreeNode does, so reading and writing agree while that setting
                // is unchanged.
                if (OptionsForm.UseTranslatedElementNames)
                {
                    sDefValuesHeader = "{Значення за замовчуванням - \"";
                }
                Int32 indexOfDefVal = atext.IndexOf(sDefValuesHeader);
                if (indexOfDefVal > 0)
                {
                    atext = atext.Substring(indexOfDefVal + sDefValuesHeader.Length);
                    // The remainder must be longer than the end marker, so a stored empty value
                    // yields an empty result.
                    if (atext != null && atext.Length > idefValuesEndLength &&
                        atext.Substring(atext.Length - idefValuesEndLength) == sDefValuesEnd)
                    {
                        defaultValue = atext.Substring(0, atext.Length - idefValuesEndLength);
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Replaces the default-value suffix of a leaf node's text. It trims the value, cuts any
        /// existing suffix along with the spaces before it, and appends a space, the header, the
        /// value and the end marker only when the value is non-empty. Example: Area with " 12 "
        /// becomes Area {Default Value - "12"}; setting it again to an empty value gives back Area.
        /// Nodes whose element has child elements are left unchanged.
        /// </summary>
        private static void SetDefaultValueToTreeNode(TreeNode treeNode, string defaultValue)
        {
            if (treeNode != null &&
                treeNode.Text != null &&
                treeNode.Tag is XElement &&
                ((XElement)treeNode.Tag).Elements().Count() == 0)
            {
                if (defaultValue != null)
                {
                    defaultValue = defaultValue.Trim();
                }

                string atext = treeNode.Text;
                string sDefValuesHeader = "{Default Value - \"";
                string sDefValuesEnd = "\"}";
                Int32 idefValuesEndLength = sDefValuesEnd.Length;
                if (OptionsForm.UseTranslatedElementNames)
                {
                    sDefValuesHeader = "{Значення за замовчуванням - \"";
                }

                Int32 indexOfDefVal = atext.IndexOf(sDefValuesHeader);
                if (indexOfDefVal > 0)
                {
                    atext = atext.Substring(0, indexOfDefVal);
                    atext = atext.Trim();
                }
                if (defaultValue != null && defaultValue.Length > 0)
                {
                    atext = atext + " " + sDefValuesHeader + defaultValue + sDefValuesEnd;
                }
                treeNode.Text = atext;
            }
        }

        /// <summary>
        /// Counts leaf element nodes below treeNode at any depth, without applying
        /// IsElementDefaultValuePossible; the TreeView overload applies that test to the roots
        /// only. LoadElementDefaultList uses the resulting header only as an above-zero gate.
        /// </summary>
        private static int CountTreeViewXmlDefaultNodes(TreeNode treeNode)
        {
            int count = 0;
            if (treeNode != null &&
                treeNode.Nodes != null)
            {
                foreach (TreeNode atreeNode in treeNode.Nodes)
                {
                    count = count + CountTreeViewXmlDefaultNodes(atreeNode);
                    if (atreeNode.Tag is XElement &&
                        ((XElement)atreeNode.Tag).Elements().Count() == 0)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private static int CountTreeViewXmlDefaultNodes(TreeView tree)
        {
            int count = 0;
            if (tree != null &&
                tree.Nodes != null)
            {
                foreach (TreeNode atreeNode in tree.Nodes)
                {
                    count = count + CountTreeViewXmlDefaultNodes(atreeNode);
                    if (atreeNode.Tag is XElement &&
                        ((XElement)atreeNode.Tag).Elements().Count() == 0 && 
                        IsElementDefaultValuePossible((XElement)atreeNode.Tag))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Writes one node's default value, then recurses. A leaf element that may carry a default
        /// gets the key &lt;root&gt;:&lt;number&gt;:&lt;path&gt;, valued with the text parsed from
        /// the node, or an empty string when there is none. Clearing a value therefore overwrites
        /// the old one rather than leaving it behind. Children are numbered by runs of equal local
        /// names, as in GetTreeNodeFromXObject; a non-element child resets the run and is passed 0.
        /// </summary>
        private static void SaveDefaultOptionTreeNodeXml(
            TreeNode treeNode,
            Int32 numberOfElement,
            Configuration config,
            String treeRootConfigName,
            ref Int32 loadedCount)
        {
            if (treeNode != null)
            {
                // save default values

                if (treeNode.Tag is XElement &&
                    ((XElement)treeNode.Tag).Elements().Count() == 0 &&
                    IsElementDefaultValuePossible((XElement)treeNode.Tag))
                {
                    string path = treeRootConfigName + ":" + numberOfElement.ToString() + ":" +
                        XmlProcessing.XmlProcessing.GetXElementPath(treeNode.Tag as XElement);
                    string defaultValue = GetDefaultValueFromTreeNode(treeNode);

                    if (config.AppSettings.Settings.AllKeys.Contains(path))
                    {
                        config.AppSettings.Settings[path].Value = defaultValue;
                    }
                    else
                    {
                        // add value
                        config.AppSettings.Settings.Add(new KeyValueConfigurationElement(path, defaultValue));
                    }
                    loadedCount++;
                }

                if (treeNode.Nodes != null)
                {
                    int numberOfElementLocal = 0;
                    string elementName = "";
                    foreach (TreeNode atreeNode in treeNode.Nodes)
                    {
                        if (atreeNode.Tag is XElement &&
                            ((XElement)atreeNode.Tag).Name != null &&
                            ((XElement)atreeNode.Tag).Name.LocalName == elementName)
                        {
                            numberOfElementLocal++;
                        }
                        else
                        {
                            numberOfElementLocal = 0;
                            elementName = "";
                            if (atreeNode.Tag is XElement &&
                                ((XElement)atreeNode.Tag).Name != null)
                            {
                                elementName = ((XElement)atreeNode.Tag).Name.LocalName;
                                numberOfElementLocal = 1;
                            }
                        }

                        SaveDefaultOptionTreeNodeXml(atreeNode, numberOfElementLocal, config, treeRootConfigName, ref loadedCount);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for default values. It writes the header count, then walks the roots with
        /// the same run numbering used for children. As with the closed options, keys whose paths
        /// have left the tree stay in config and are loaded again.
        /// </summary>
        private static void SaveDefaultOptionsTreeViewXml(TreeView tree, Configuration config, string treeRootConfigName)
        {
            int count = CountTreeViewXmlDefaultNodes(tree);
            if (config.AppSettings.Settings.AllKeys.Contains(treeRootConfigName))
            {
                config.AppSettings.Settings[treeRootConfigName].Value = count.ToString();
            }
            else
            {
                // add value
                config.AppSettings.Settings.Add(new KeyValueConfigurationElement(treeRootConfigName, count.ToString()));
            }

            if (tree != null &&
                tree.Nodes != null)
            {
                int loadedCount = 0;
                int numberOfElement = 0;
                string elementName = "";
                foreach (TreeNode atreeNode in tree.Nodes)
                {
                    if (atreeNode.Tag is XElement &&
                            ((XElement)atreeNode.Tag).Name != null &&
                            ((XElement)atreeNode.Tag).Name.LocalName == elementName)
                    {
                        numberOfElement++;
                    }
                    else
                    {
                        numberOfElement = 0;
                        elementName = "";
                        if (atreeNode.Tag is XElement &&
                            ((XElement)atreeNode.Tag).Name != null)
                        {
                            elementName = ((XElement)atreeNode.Tag).Name.LocalName;
                            numberOfElement = 1;
                        }
                    }

                    SaveDefaultOptionTreeNodeXml(atreeNode, numberOfElement, config, treeRootConfigName, ref loadedCount);
                }
            }
        }

        #endregion

        #region report OK and Cancel

        /// <summary>
        /// Writes the working copies and both tree-derived lists into the exe config, saves the
        /// file and reloads the statics from it. The indexers rely on the static constructor having
        /// added and saved these four keys. The form closes through the button's DialogResult of
        /// OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["SaveListIn4Errors"].Value = _isSaveListIn4ErrorsLocal.ToString();
            config.AppSettings.Settings["SaveListXmlErrors"].Value = _isSaveListXmlErrorsLocal.ToString();
            config.AppSettings.Settings["UseTranslatedElementNames"].Value = _useTranslatedElementNamesLocal.ToString();
            config.AppSettings.Settings["UseMultiThreading"].Value = _useMultiThreadingLocal.ToString();

            SaveClosedOptionsTreeViewXml(treeViewXml, config, "ListElementClosedOption");
            SaveDefaultOptionsTreeViewXml(treeViewXml, config, "ListElementDefaultOption");

            config.Save();
            // ReloadSettings reads the in-memory config that was just saved, so the statics match
            // the file.
            ReloadSettings(config);
        }
        
        #endregion

        #region user setings

        /// <summary>
        /// Reads one value from the clsReg store under Configuration. A non-null array is joined by
        /// concatenating the string form of its non-null items; any other value is turned into its
        /// string. isLoading ends true only if some value was found, and settingValue is empty
        /// otherwise.
        /// </summary>
        private static void LoadOneUserSetting(string settingName, out string settingValue, ref bool isLoading)
        {
            settingValue = "";
            isLoading = false;
            Object savedValue = clsReg.LoadInMachineRoot("Configuration", settingName, null);
            if (savedValue != null)
            {
                if (savedValue is Array)
                {
                    for (int i = 0; i < ((Array)(savedValue)).Length; i++)
                    {
                        object objVal = ((Array)(savedValue)).GetValue(i);
                        if (objVal != null)
                        {
                            settingValue = settingValue + objVal.ToString();
                            isLoading = true;
                        }
                    }
                }
                else
                {
                    settingValue = savedValue.ToString();
                    isLoading = true;
                }
            }
            savedValue = null;
        }

        /// <summary>
        /// Loads IsViewMap and IsAboutBoxWithRENMEVIO from the clsReg store. Each accepts 0, 1, or
        /// any text that Convert.ToBoolean reads after lowering the case; unparsable text keeps the
        /// current value. If either value is missing, both current values are written back so the
        /// store gains defaults. It returns true in every case and swallows failures.
        /// </summary>
        internal static bool LoadUserSettings()
        {
            try
            {
                bool isLocalLoading = false;
                bool emptyValueWasLoaded = false;
                string value = "";

                // LoadOneUserSetting resets isLocalLoading to false before each read, so the flag
                // reflects only the current key.
                LoadOneUserSetting("IsViewMap", out value, ref isLocalLoading);
                if (isLocalLoading)
                {
                    try
                    {
                        if (value == "0") { _isViewMap = false; }
                        else if (value == "1") { _isViewMap = true; }
                        else { _isViewMap = Convert.ToBoolean(value.ToLower()); }
                    }
                    catch { }
                }
                else
                    emptyValueWasLoaded = true;

                LoadOneUserSetting("IsAboutBoxWithRENMEVIO", out value, ref isLocalLoading);
                if (isLocalLoading)
                {
                    try
                    {
                        if (value == "0") { _isAboutBoxWithRENMEVIO = false; }
                        else if (value == "1") { _isAboutBoxWithRENMEVIO = true; }
                        else { _isAboutBoxWithRENMEVIO = Convert.ToBoolean(value.ToLower()); }
                    }
                    catch { }
                }
                else
                    emptyValueWasLoaded = true;

                if (emptyValueWasLoaded)
                {
                    SaveUserSettings();
                }

                // This runs after the save, so the forced false for IsViewMap exists in memory
                // only and the store keeps its own value.
                if (!_isAboutBoxWithRENMEVIO)
                {
                    _isViewMap = false;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Writes a value only when the store has none or holds different text, and sets isChanging
        /// when it does. The stored value is cast to string, so a non-string stored value throws,
        /// and SaveUserSettings's catch ends the save at that point.
        /// </summary>
        private static void SaveOneUserSetting(string settingName, string settingValue, ref bool isChanging)
        {
            object savedValue;
            string currentValue = "";

            savedValue = clsReg.LoadInMachineRoot("Configuration", settingName, null);

            if (savedValue != null)
            {
                currentValue = (string)savedValue;
            }

            if (savedValue == null ||
                currentValue != settingValue)
            {
                isChanging = true;
                clsReg.SaveInMachineRoot("Configuration", settingName, settingValue);
            }
        }

        /// <summary>
        /// Saves both user settings as True or False, which LoadUserSettings reads back through
        /// Convert.ToBoolean.
        /// </summary>
        private static void SaveUserSettings()
        {
            try
            {
                bool isChanging = false;
                
                SaveOneUserSetting("IsViewMap", _isViewMap.ToString(), ref isChanging);

                SaveOneUserSetting("IsAboutBoxWithRENMEVIO", _isAboutBoxWithRENMEVIO.ToString(), ref isChanging);
            }
            catch (Exception) { }
        }
        #endregion

        #region treeViewXml events

        /// <summary>
        /// Refreshes the editor under the tree for the new selection. ReadOnly is set first, so the
        /// Text assignments below raise TextChanged without writing into the node; the date editor
        /// starts disabled for the same reason. A leaf element that may carry a default gets the
        /// date editor when its simple type is named date, and the text box otherwise. For other
        /// nodes the text box stays empty and read-only.
        /// </summary>
        private void treeViewXml_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tbDefaultValue.ReadOnly = true;
            tbDefaultValue.Text = "";
            tbDefaultValue.Enabled = true;
            tbDefaultValue.Visible = true;
            dateEditDefaultValue.Enabled = false;
            dateEditDefaultValue.Visible = false;
            if (treeViewXml.SelectedNode != null &&
                treeViewXml.SelectedNode.Tag is XElement)
            {
                XElement element = treeViewXml.SelectedNode.Tag as XElement;

                // The annotation label is updated only for elements, so it keeps the previous text
                // when a non-element node is selected.
                lblElementAnnotation.Text = XmlProcessing.XmlProcessing.GetXElementAnnotation(element, null);

                if (IsElementDefaultValuePossible(element))
                {
                    XmlSchemaSimpleType simpleXmlSchemaType = XmlProcessing.XmlProcessing.GetXmlSchemaSimpleType(element);
                    // Only a simple type whose qualified name is date switches to the date editor;
                    // a type with another name, including an unnamed one, uses the text box.
                    if (simpleXmlSchemaType != null &&
                        simpleXmlSchemaType.QualifiedName.Name == "date")
                    {
                        tbDefaultValue.Enabled = false;
                        tbDefaultValue.Visible = false;
                        dateEditDefaultValue.Enabled = true;
                        dateEditDefaultValue.Visible = true;
                        // When the element is editable, the EditValue assignment below raises
                        // dateEditDefaultValue_EditValueChanged, which writes the parsed date back
                        // into the node in year-month-day form.
                        dateEditDefaultValue.Enabled = IsElementDefaultValueEditable(element);

                        // A CultureInfo made with its constructor is writable, so its short date
                        // pattern can be set to year-month-day for parsing. An empty or unparsable
                        // stored value leaves the editor with a null value.
                        CultureInfo ukUa = new CultureInfo("uk-UA");
                        string originShortDatePattern = ukUa.DateTimeFormat.ShortDatePattern;
                        try
                        {
                            ukUa.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                            dateEditDefaultValue.EditValue = Convert.ToDateTime(GetDefaultValueFromTreeNode(treeViewXml.SelectedNode), ukUa);
                        }
                        catch
                        {
                            dateEditDefaultValue.EditValue = null;
                        }
                        finally
                        {
                            ukUa.DateTimeFormat.ShortDatePattern = originShortDatePattern;
                        }
                    }
                    else
                    {
                        tbDefaultValue.Text = GetDefaultValueFromTreeNode(treeViewXml.SelectedNode);
                        tbDefaultValue.ReadOnly = !IsElementDefaultValueEditable(element);
                    }
                }
            }

            SetBtnEnable();
        }

        /// <summary>
        /// Writes the typed text into the selected node's suffix only while the text box is
        /// visible, enabled and writable, so the programmatic changes made in
        /// treeViewXml_AfterSelect don't reach the node.
        /// </summary>
        private void tbDefaultValue_TextChanged(object sender, EventArgs e)
        {
            if (tbDefaultValue.Visible &&
                tbDefaultValue.Enabled &&
                !tbDefaultValue.ReadOnly &&
                treeViewXml.SelectedNode != null &&
                treeViewXml.SelectedNode.Tag is XElement)
            { 
                SetDefaultValueToTreeNode(treeViewXml.SelectedNode, tbDefaultValue.Text);
            }
        }

        /// <summary>
        /// Formats the chosen date with a uk-UA culture whose short pattern is set to yyyy-MM-dd,
        /// giving a four-digit year and two-digit month and day separated by hyphens.
        /// GetDefaultValueFromTreeNode and treeViewXml_AfterSelect read that form back. A cleared
        /// editor or a formatting error stores an empty value, which removes the suffix.
        /// </summary>
        private void dateEditDefaultValue_EditValueChanged(object sender, EventArgs e)
        {
            if (dateEditDefaultValue.Visible &&
                dateEditDefaultValue.Enabled &&
                treeViewXml.SelectedNode != null &&
                treeViewXml.SelectedNode.Tag is XElement)
            {
                string defaultValue = "";
                CultureInfo ukUa = new CultureInfo("uk-UA");
                string originShortDatePattern = ukUa.DateTimeFormat.ShortDatePattern;
                try
                {
                    ukUa.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";

                    if (dateEditDefaultValue.EditValue != null && dateEditDefaultValue.EditValue.ToString().Length > 0)
                    {
                        defaultValue = dateEditDefaultValue.DateTime.ToString("d", ukUa);
                    }
                    else
                    {
                        defaultValue = "";
                    }
                }
                catch
                {
                    defaultValue = "";
                }
                finally
                {
                    ukUa.DateTimeFormat.ShortDatePattern = originShortDatePattern;
                }

                SetDefaultValueToTreeNode(treeViewXml.SelectedNode, defaultValue);
            }
        }

        #endregion

        #region replace element functions

        /// <summary>
        /// Returns the element behind the selected node, or null when nothing is selected or the
        /// selection is not an element. The four helpers below pass that result straight to
        /// XmlProcessing.
        /// </summary>
        private XElement GetCurrentXElement()
        {
            if (treeViewXml.SelectedNode != null &&
                treeViewXml.SelectedNode.Tag is XElement)
            {
                return treeViewXml.SelectedNode.Tag as XElement;
            }
            return null;
        }

        private XmlSchemaElement GetCurrentXmlSchemaElement()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaElement(GetCurrentXElement());
        }

        private XmlSchemaGroupBase GetCurrentXmlSchemaGroupBase()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaGroupBase(GetCurrentXElement());
        }

        private XmlSchemaType GetCurrentXmlSchemaType()
        {
            return XmlProcessing.XmlProcessing.GetXmlSchemaType(GetCurrentXElement());
        }

        private XmlSchemaObject GetParentXmlSchemaForCurrentXElement()
        {
            return XmlProcessing.XmlProcessing.GetParentXmlSchema(GetCurrentXElement());
        }

        private bool IsXmlSchemaChoice()
        {
            XmlSchemaGroupBase schemaGroup = GetCurrentXmlSchemaGroupBase();
            return schemaGroup is XmlSchemaChoice;
        }

        private bool IsParentXmlSchemaChoice()
        {
            XmlSchemaObject parentschema = GetParentXmlSchemaForCurrentXElement();
            return parentschema is XmlSchemaChoice;
        }

        /// <summary>
        /// Replace is offered when the selected element's own schema group is a choice, or its
        /// parent schema object is a choice. btnReplaceElement_Click swaps the element itself in
        /// the parent case and replaces its children otherwise; when both hold, the parent case
        /// wins.
        /// </summary>
        private void SetBtnEnable()
        {
            btnReplaceElement.Enabled = IsXmlSchemaChoice() || IsParentXmlSchemaChoice();
        }

        /// <summary>
        /// Validates the object with the current processor. On failure, it asks XmlProcessing to
        /// reload its static schema set, rebuilds the processor through SetXMLProcessing and checks
        /// again. It returns false when there is no processor or the rechecks also fail.
        /// </summary>
        public bool CheckXML(XObject xmlObject)
        {
            if (_xmlProcessing != null)
            {
                if (_xmlProcessing.CheckXML(xmlObject))
                {
                    return true;
                }
                else
                {
                    XmlProcessing.XmlProcessing.IsReloadStaticSchemaSet = true;
                    _xmlProcessing = null;
                    if (SetXMLProcessing())
                    {
                        if (_xmlProcessing.CheckXML(xmlObject))
                        {
                            return true;
                        }
                        else
                        {
                            if (_xmlProcessing.CheckXML(xmlObject))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick a schema-allowed element and applies it to both the document and the
        /// tree. With a parent choice, the selected element replaces the current one at the same
        /// position. Otherwise every child element of the current one is removed and the selected
        /// element becomes its only child element. Nothing happens without a selected element, a
        /// known schema element and at least one candidate.
        /// </summary>
        private void btnReplaceElement_Click(object sender, EventArgs e)
        {
            List<XObject> xObjForAdded = null;
            List<XmlSchemaObject> xsdObjForAdded = null;
            bool isWithAttributes = false;
            bool isWithElements = true;
            bool isForParentChoice = IsParentXmlSchemaChoice();
            GetListXObjectForAdded(ref xObjForAdded, ref xsdObjForAdded, isWithAttributes, isWithElements, isForParentChoice);

            XElement replacedElement = GetCurrentXElement();
            XmlSchemaElement currentSchemaElement = GetCurrentXmlSchemaElement();

            if (replacedElement != null && currentSchemaElement != null &&
                xObjForAdded != null && xObjForAdded.Count > 0 && xsdObjForAdded != null && xsdObjForAdded.Count > 0)
            {
                SelectElementForm form = new SelectElementForm(replacedElement, xObjForAdded, xsdObjForAdded, isForParentChoice);
                DialogResult dresult = form.ShowDialog();
                if (dresult == DialogResult.OK)
                {
                    // Update repaints the form once the dialog has closed, before the wait cursor
                    // is shown and the tree is rebuilt.
                    this.Update();

                    Cursor formCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    treeViewXml.BeginUpdate();
                    // TopNode is remembered so the scroll position can be restored after nodes are
                    // replaced. It is cleared if the node it refers to gets removed.
                    TreeNode TopNode = treeViewXml.TopNode;

                    XElement selectedElement = form.GetSelectObject() as XElement;
                    TreeNode replacedElementTN = (TreeNode)replacedElement.Annotation(typeof(TreeNode));

                    if (selectedElement != null && replacedElementTN != null)
                    {
                        if (isForParentChoice)
                        {
                            TreeNode treenodeParent = replacedElementTN.Parent;
                            // The index is taken before the swap, so the new tree node goes into
                            // the old one's place.
                            int index = treenodeParent.Nodes.IndexOf(replacedElementTN);
                            replacedElement.ReplaceWith(selectedElement);

                            // The parent, which now holds the new element, is rechecked before the
                            // new tree node is built.
                            CheckXML(selectedElement.Parent);

                            TreeNode treenode = GetTreeNodeFromXObject(selectedElement);
                            treenodeParent.Nodes.RemoveAt(index);
                            treenodeParent.Nodes.Insert(index, treenode);
                            treeViewXml.SelectedNode = treenode;

                            replacedElementTN = treenode;
                        }
                        else
                        {
                            // The child collection is copied to a list first, because removing
                            // nodes while enumerating the live TreeNodeCollection would disturb
                            // the enumeration.
                            foreach (TreeNode antreeNode in replacedElementTN.Nodes.Cast<TreeNode>().ToList())
                            {
                                if (antreeNode.Tag is XElement)
                                {
                                    if (TopNode == antreeNode)
                                    {
                                        TopNode = null;
                                    }

                                    antreeNode.Remove();
                                }
                            }
                            // Only child elements are removed; the element's attributes and text
                            // stay.
                            replacedElement.Elements().Remove();
                            replacedElement.Add(selectedElement);

                            CheckXML(replacedElement);

                            TreeNode treenode = GetTreeNodeFromXObject(selectedElement);
                            if (treenode != null)
                            {
                                int index = replacedElementTN.Nodes.Count;
                                replacedElementTN.Nodes.Insert(index, treenode);
                            }
                        }

                        if (TopNode != null)
                        {
                            treeViewXml.TopNode = TopNode;
                        }

                        // Calls the selection handler directly to refresh the editors for the node
                        // that now represents the replacement. In the parent-choice case that new
                        // node was also made the selection.
                        treeViewXml_AfterSelect(treeViewXml, new TreeViewEventArgs(replacedElementTN));

                        SetBtnEnable();
                    }

                    treeViewXml.EndUpdate();
                    this.Cursor = formCursor;
                }
            }
        }

        /// <summary>
        /// Builds the list of new objects that could be added to the current element, kept
        /// index-aligned with their schema objects. When isWithAttributes is set, attributes come
        /// from the complex type if the element lacks them, valued with the schema default or empty
        /// text. Elements come from the current element's schema group, or from the parent's choice
        /// when isForParentChoice holds.
        /// </summary>
        private void GetListXObjectForAdded(ref List<XObject> listObject,
                                            ref List<XmlSchemaObject> listSchemaObject,
                                            bool isWithAttributes,
                                            bool isWithElements,
                                            bool isForParentChoice)
        {
            listObject = new List<XObject>();
            listSchemaObject = new List<XmlSchemaObject>();
            XmlSchemaGroupBase schemaGroup = GetCurrentXmlSchemaGroupBase();
            XElement element = GetCurrentXElement();
            XmlSchemaComplexType complexXmlSchemaType = GetCurrentXmlSchemaType() as XmlSchemaComplexType;
            if (element != null)
            {
                if (complexXmlSchemaType != null)
                {
                    if (isWithAttributes)
                    {
                        foreach (XmlSchemaObject schemaObject in complexXmlSchemaType.Attributes)
                        {
                            if (schemaObject is XmlSchemaAttribute)
                            {
                                XmlSchemaAttribute schemaAttribute = schemaObject as XmlSchemaAttribute;
                                String attributeLocalName = schemaAttribute.Name;
                                if (schemaAttribute.QualifiedName != null)
                                {
                                    attributeLocalName = schemaAttribute.QualifiedName.Name;
                                }
                                if (schemaAttribute != null &&
                                    element.Attributes(attributeLocalName).Count() == 0)
                                {
                                    String attributeValue = "";
                                    if (schemaAttribute.DefaultValue != null)
                                    {
                                        attributeValue = schemaAttribute.DefaultValue;
                                    }
                                    XAttribute xAttribute = new XAttribute(attributeLocalName, attributeValue);
                                    listObject.Add(xAttribute);
                                    listSchemaObject.Add(schemaAttribute);
                                }
                            }
                        }
                    }
                }

                if (isWithElements)
                {
                    if (isForParentChoice && this.GetParentXmlSchemaForCurrentXElement() is XmlSchemaChoice)
                    {
                        schemaGroup = this.GetParentXmlSchemaForCurrentXElement() as XmlSchemaChoice;
                    }

                    if (schemaGroup != null)
                    {
                        bool isChoice = schemaGroup is XmlSchemaChoice;

                        // Items are walked in schema order. In a sequence, the walk stops after
                        // offering the first item still below its minimum, so later items aren't
                        // offered before a required one exists. Example: sequence A (min 1, max 1)
                        // then B (min 0, max 1). Without A, only A is offered; with one A present,
                        // only B is offered.
                        foreach (XmlSchemaObject sschemaObject in schemaGroup.Items)
                        {
                            if (sschemaObject is XmlSchemaChoice)
                            {
                                XmlSchemaChoice schemaChoice = (XmlSchemaChoice)sschemaObject;

                                // A nested choice counts every current child named by any of its
                                // elements against its own MaxOccurs; while the total is under
                                // that limit, every alternative is offered.
                                List<String> elementNames = new List<String>();
                                int countAll = 0;
                                foreach (XmlSchemaObject schemaObject in schemaChoice.Items)
                                {
                                    if (schemaObject is XmlSchemaElement)
                                    {
                                        XmlSchemaElement schemaElement = schemaObject as XmlSchemaElement;
                                        if (schemaElement != null)
                                        {
                                            string elementLocalName = schemaElement.Name;
                                            if (schemaElement.QualifiedName != null)
                                            {
                                                elementLocalName = schemaElement.QualifiedName.Name;
                                            }
                                            elementNames.Add(elementLocalName);
                                            countAll = countAll + element.Elements(elementLocalName).Count();
                                        }
                                    }
                                }

                                if (countAll < schemaChoice.MaxOccurs)
                                {
                                    foreach (XmlSchemaObject schemaObject in schemaChoice.Items)
                                    {
                                        if (schemaObject is XmlSchemaElement)
                                        {
                                            XmlSchemaElement schemaElement = schemaObject as XmlSchemaElement;
                                            if (schemaElement != null)
                                            {
                                                XElement xelement = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(schemaElement, false);
                                                if (xelement != null)
                                                {
                                                    listObject.Add(xelement);
                                                    listSchemaObject.Add(schemaElement);
                                                }
                                            }
                                        }
                                    }
                                }

                                // In a sequence, a nested choice that is still below its minimum
                                // ends the walk, just as a required element does below.
                                if (countAll < schemaChoice.MinOccurs && !isChoice)
                                {
                                    break;
                                }
                            }

                            if (sschemaObject is XmlSchemaElement)
                            {
                                XmlSchemaElement schemaElement = sschemaObject as XmlSchemaElement;
                                if (schemaElement != null)
                                {
                                    String elementLocalName = schemaElement.Name;
                                    if (schemaElement.QualifiedName != null)
                                    {
                                        elementLocalName = schemaElement.QualifiedName.Name;
                                    }

                                    Int32 count = 0;
                                    // With a parent choice, the replacement would sit beside the
                                    // current element, so occurrences are counted among the
                                    // parent's children rather than the element's own.
                                    if (isForParentChoice && element.Parent != null)
                                    {
                                        count = element.Parent.Elements(elementLocalName).Count();
                                    }
                                    else
                                    {
                                        count = element.Elements(elementLocalName).Count();
                                    }
                                  
                                    if (count < schemaElement.MaxOccurs)
                                    {
                                        XElement xelement = XmlProcessing.XmlProcessing.CreateXElementByXmlSchemaElement(schemaElement, false);
                                        if (xelement != null)
                                        {
                                            listObject.Add(xelement);
                                            listSchemaObject.Add(schemaElement);
                                        }

                                        if (count < schemaElement.MinOccurs && !isChoice)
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

        #endregion
        #region system functions

        /// <summary>
        /// Disposes the designer's component container, which owns imageList1, before the base Form
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.checkBoxSaveIn4Errors = new System.Windows.Forms.CheckBox();
            this.checkBoxSaveXmlErrors = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.checkBoxUseTranslatedElementNames = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageGenerel = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnReplaceElement = new System.Windows.Forms.Button();
            this.dateEditDefaultValue = new DevExpress.XtraEditors.DateEdit();
            this.lblElementAnnotation = new System.Windows.Forms.Label();
            this.tbDefaultValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.treeViewXml = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxUseMultiThreading = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPageGenerel.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditDefaultValue.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditDefaultValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxSaveIn4Errors
            // 
            this.checkBoxSaveIn4Errors.AutoSize = true;
            this.checkBoxSaveIn4Errors.Location = new System.Drawing.Point(6, 6);
            this.checkBoxSaveIn4Errors.Name = "checkBoxSaveIn4Errors";
            this.checkBoxSaveIn4Errors.Size = new System.Drawing.Size(213, 17);
            this.checkBoxSaveIn4Errors.TabIndex = 0;
            this.checkBoxSaveIn4Errors.Text = "Зберігати список помилок In4 файлу";
            this.checkBoxSaveIn4Errors.UseVisualStyleBackColor = true;
            this.checkBoxSaveIn4Errors.CheckedChanged += new System.EventHandler(this.checkBoxSaveIn4Errors_CheckedChanged);
            // 
            // checkBoxSaveXmlErrors
            // 
            this.checkBoxSaveXmlErrors.AutoSize = true;
            this.checkBoxSaveXmlErrors.Location = new System.Drawing.Point(6, 29);
            this.checkBoxSaveXmlErrors.Name = "checkBoxSaveXmlErrors";
            this.checkBoxSaveXmlErrors.Size = new System.Drawing.Size(215, 17);
            this.checkBoxSaveXmlErrors.TabIndex = 1;
            this.checkBoxSaveXmlErrors.Text = "Зберігати список помилок Xml файлу";
            this.checkBoxSaveXmlErrors.UseVisualStyleBackColor = true;
            this.checkBoxSaveXmlErrors.CheckedChanged += new System.EventHandler(this.checkBoxSaveXmlErrors_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(343, 337);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 22);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Скасувати";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(256, 337);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 22);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // checkBoxUseTranslatedElementNames
            // 
            this.checkBoxUseTranslatedElementNames.AutoSize = true;
            this.checkBoxUseTranslatedElementNames.Location = new System.Drawing.Point(6, 52);
            this.checkBoxUseTranslatedElementNames.Name = "checkBoxUseTranslatedElementNames";
            this.checkBoxUseTranslatedElementNames.Size = new System.Drawing.Size(310, 17);
            this.checkBoxUseTranslatedElementNames.TabIndex = 4;
            this.checkBoxUseTranslatedElementNames.Text = "Використовувати українські назви елементів Xml файлу";
            this.checkBoxUseTranslatedElementNames.UseVisualStyleBackColor = true;
            this.checkBoxUseTranslatedElementNames.CheckedChanged += new System.EventHandler(this.checkBoxUseTranslatedElementNames_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageGenerel);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(412, 319);
            this.tabControl1.TabIndex = 5;
            // 
            // tabPageGenerel
            // 
            this.tabPageGenerel.Controls.Add(this.checkBoxUseMultiThreading);
            this.tabPageGenerel.Controls.Add(this.checkBoxSaveIn4Errors);
            this.tabPageGenerel.Controls.Add(this.checkBoxUseTranslatedElementNames);
            this.tabPageGenerel.Controls.Add(this.checkBoxSaveXmlErrors);
            this.tabPageGenerel.Location = new System.Drawing.Point(4, 22);
            this.tabPageGenerel.Name = "tabPageGenerel";
            this.tabPageGenerel.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGenerel.Size = new System.Drawing.Size(404, 293);
            this.tabPageGenerel.TabIndex = 0;
            this.tabPageGenerel.Text = "Загальні";
            this.tabPageGenerel.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(404, 293);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Xml ";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnReplaceElement);
            this.groupBox1.Controls.Add(this.dateEditDefaultValue);
            this.groupBox1.Controls.Add(this.lblElementAnnotation);
            this.groupBox1.Controls.Add(this.tbDefaultValue);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.treeViewXml);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 281);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Згорнуті елементи за замовчуванням";
            // 
            // btnReplaceElement
            // 
            this.btnReplaceElement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReplaceElement.Location = new System.Drawing.Point(307, 227);
            this.btnReplaceElement.Name = "btnReplaceElement";
            this.btnReplaceElement.Size = new System.Drawing.Size(79, 22);
            this.btnReplaceElement.TabIndex = 9;
            this.btnReplaceElement.Text = "Замінити";
            this.btnReplaceElement.UseVisualStyleBackColor = true;
            this.btnReplaceElement.Click += new System.EventHandler(this.btnReplaceElement_Click);
            // 
            // dateEditDefaultValue
            // 
            this.dateEditDefaultValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dateEditDefaultValue.EditValue = null;
            this.dateEditDefaultValue.Enabled = false;
            this.dateEditDefaultValue.Location = new System.Drawing.Point(167, 255);
            this.dateEditDefaultValue.Name = "dateEditDefaultValue";
            this.dateEditDefaultValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditDefaultValue.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditDefaultValue.Size = new System.Drawing.Size(219, 20);
            this.dateEditDefaultValue.TabIndex = 8;
            this.dateEditDefaultValue.Visible = false;
            this.dateEditDefaultValue.EditValueChanged += new System.EventHandler(this.dateEditDefaultValue_EditValueChanged);
            // 
            // lblElementAnnotation
            // 
            this.lblElementAnnotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblElementAnnotation.Location = new System.Drawing.Point(6, 224);
            this.lblElementAnnotation.Name = "lblElementAnnotation";
            this.lblElementAnnotation.Size = new System.Drawing.Size(295, 27);
            this.lblElementAnnotation.TabIndex = 7;
            // 
            // tbDefaultValue
            // 
            this.tbDefaultValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDefaultValue.Location = new System.Drawing.Point(167, 255);
            this.tbDefaultValue.Name = "tbDefaultValue";
            this.tbDefaultValue.Size = new System.Drawing.Size(219, 20);
            this.tbDefaultValue.TabIndex = 3;
            this.tbDefaultValue.TextChanged += new System.EventHandler(this.tbDefaultValue_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Location = new System.Drawing.Point(3, 251);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 27);
            this.label1.TabIndex = 2;
            this.label1.Text = "Значення за замовчуванням:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // treeViewXml
            // 
            this.treeViewXml.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewXml.CheckBoxes = true;
            this.treeViewXml.HideSelection = false;
            this.treeViewXml.ImageIndex = 0;
            this.treeViewXml.ImageList = this.imageList1;
            this.treeViewXml.Location = new System.Drawing.Point(6, 19);
            this.treeViewXml.Name = "treeViewXml";
            this.treeViewXml.SelectedImageIndex = 0;
            this.treeViewXml.Size = new System.Drawing.Size(380, 202);
            this.treeViewXml.TabIndex = 1;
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
            // 
            // checkBoxUseMultiThreading
            // 
            this.checkBoxUseMultiThreading.AutoSize = true;
            this.checkBoxUseMultiThreading.Location = new System.Drawing.Point(6, 75);
            this.checkBoxUseMultiThreading.Name = "checkBoxUseMultiThreading";
            this.checkBoxUseMultiThreading.Size = new System.Drawing.Size(204, 17);
            this.checkBoxUseMultiThreading.TabIndex = 5;
            this.checkBoxUseMultiThreading.Text = "Використовувати багатопоточність";
            this.checkBoxUseMultiThreading.UseVisualStyleBackColor = true;
            this.checkBoxUseMultiThreading.CheckedChanged += new System.EventHandler(this.checkBoxUseMultiThreading_CheckedChanged);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(436, 371);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(380, 302);
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Опції";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageGenerel.ResumeLayout(false);
            this.tabPageGenerel.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditDefaultValue.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditDefaultValue.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBoxSaveIn4Errors;
        private System.Windows.Forms.CheckBox checkBoxSaveXmlErrors;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox checkBoxUseTranslatedElementNames;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageGenerel;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// A checked box means the element starts closed: a node's Checked comes from
        /// IsElementClosed and is saved as the closed option. Each node's Tag is its XElement, and
        /// the node text carries the default-value suffix.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewXml;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// tbDefaultValue and dateEditDefaultValue share one position. treeViewXml_AfterSelect
        /// shows one of them and hides and disables the other, according to the element's schema
        /// type.
        /// </summary>
        private System.Windows.Forms.TextBox tbDefaultValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblElementAnnotation;
        private DevExpress.XtraEditors.DateEdit dateEditDefaultValue;
        /// <summary>
        /// SetBtnEnable enables this button only when a choice is involved in the selected
        /// element's schema.
        /// </summary>
        private System.Windows.Forms.Button btnReplaceElement;
        private System.Windows.Forms.CheckBox checkBoxUseMultiThreading;

        #endregion

        #endregion
    }
}
