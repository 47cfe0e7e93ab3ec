/*
 * Defines a rule that can be serialized as XML, finds the document elements it applies to, and
 * records errors against them. The rule gives an address in three steps. An object XPath is
 * evaluated against the whole document. Optional child paths are evaluated under each object.
 * Optional attribute paths are evaluated under the child or the object. At each step a non-empty
 * list overrides the single path. GetAllPossibleElements finds the targets by running XPath over
 * the document, while IsPossibleElements decides the same for one element by comparing strings
 * against the path from XmlProcessing.GetXElementPath. The check methods are virtual hooks with
 * fixed default results, and every AddError overload ends in CreateError, which builds an
 * XmlError, annotates the element and stores the error if a list was given.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using RALTAZO.DataProcessing;
using XmlProcessing.Rules;
using System.Xml.Serialization;
using RALTAZO;

namespace XmlProcessing
{
    /// <summary>
    /// Each XmlInclude registers a rule type with XmlSerializer, so a member declared as XmlRule
    /// can be written and read back as that concrete type.
    /// </summary>
    [XmlInclude(typeof(CheckAttributeLengthRule))]
    [XmlInclude(typeof(CheckGeometryCorrectnessRule))]
    [XmlInclude(typeof(CheckConditionRule))]
    [XmlInclude(typeof(CheckObjectRequiredRule))]
    [XmlInclude(typeof(CheckObjectPerimeterRule))]
    [XmlInclude(typeof(CheckPolylineAndPointGeometryRule))]
    [XmlInclude(typeof(CheckObjectAreaRule))]
    [XmlInclude(typeof(CheckAddressCorrespondKoatuuRule))]
    [XmlInclude(typeof(CheckObjectAreaBalanceRule))]
    [XmlInclude(typeof(CheckAlphabetRule))]
    [XmlInclude(typeof(CheckProprietorPartRule))]
    public class XmlRule
    {
        private string _name;
        private string _description;
        /// <summary>
        /// Root of every lookup: it is evaluated against the whole document, and the child and
        /// attribute paths are then evaluated relative to the elements it selects.
        /// </summary>
        private string _objectXmlPath;
        private string _childObjectXmlPath;
        /// <summary>
        /// When non-empty, this list replaces _childObjectXmlPath in every lookup below, and the
        /// single path is then ignored.
        /// </summary>
        private List<string> _listPossibleChildObjectXmlPath;
        private string _attributeXmlPath;
        /// <summary>
        /// When non-empty, this list replaces _attributeXmlPath in every lookup below, and the
        /// single path is then ignored.
        /// </summary>
        private List<string> _listPossibleAttributeXmlPath;
        /// <summary>
        /// When true, matching ignores the object and child paths and only asks whether an
        /// element's path ends with one of the attribute paths.
        /// </summary>
        private bool _isOnlyAttributePath;
        private string _propertyName;
        private string _className;

        /// <summary>
        /// None type and category are the "not set" markers. CreateError turns a None type into
        /// Error when the error is built.
        /// </summary>
        public XmlRule()
        {
            this.ErrType = ErrorType.None;
            this.ErrCategory = ErrorCategory.None;
            // A null description is passed on to XmlError by the AddError overloads that take no
            // explicit description, unless an ErrorDefinition has set one first.
            this.ErrorDescription = null;
        }

        [XmlElement("Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [XmlElement("Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        [XmlElement("IsOnlyAttributePath")]
        public bool IsOnlyAttributePath
        {
            get
            {
                return _isOnlyAttributePath;
            }
            set
            {
                _isOnlyAttributePath = value;
            }
        }
        [XmlElement("ObjectXmlPath")]
        public string ObjectXmlPath
        {
            get
            {
                return _objectXmlPath;
            }
            set
            {
                _objectXmlPath = value;
            }
        }
        [XmlElement("ChildObjectXmlPath")]
        public string ChildObjectXmlPath
        {
            get
            {
                return _childObjectXmlPath;
            }
            set
            {
                _childObjectXmlPath = value;
            }
        }
        [XmlElement("ListPossibleChildObjectXmlPath")]
        public List<string> ListPossibleChildObjectXmlPath
        {
            get
            {
                return _listPossibleChildObjectXmlPath;
            }
            set
            {
                _listPossibleChildObjectXmlPath = value;
            }
        }
        [XmlElement("AttributeXmlPath")]
        public string AttributeXmlPath
        {
            get
            {
                return _attributeXmlPath;
            }
            set
            {
                _attributeXmlPath = value;
            }
        }
        [XmlElement("ListPossibleAttributeXmlPath")]
        public List<string> ListPossibleAttributeXmlPath
        {
            get
            {
                return _listPossibleAttributeXmlPath;
            }
            set
            {
                _listPossibleAttributeXmlPath = value;
            }
        }
        /// <summary>
        /// Evaluates the attribute XPath relative to parent and streams every match. With a
        /// non-empty list, the paths run in list order and their results are concatenated, so an
        /// element matched by two paths appears twice. Yields nothing for a null parent or when no
        /// attribute path is set, and, being an iterator, does nothing until enumerated.
        /// </summary>
        public IEnumerable<XElement> GetLastAttributeElements(XElement parent)
        {
            if (parent != null && (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0 || AttributeXmlPath != null && AttributeXmlPath.Length > 0))
            {
                if (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0)
                {
                    foreach (string attributeXmlPath in ListPossibleAttributeXmlPath)
                    {
                        foreach (XElement xmlElement in parent.XPathSelectElements(attributeXmlPath))
                        {
                            yield return xmlElement;
                        }
                    }
                }
                else
                {
                    foreach (XElement xmlElement in parent.XPathSelectElements(AttributeXmlPath))
                    {
                        yield return xmlElement;
                    }
                }
            }
        }
        /// <summary>
        /// True only when the element's computed path equals ObjectXmlPath exactly as a string.
        /// Child and attribute paths play no part, and a null element or null ObjectXmlPath gives
        /// false.
        /// </summary>
        public bool IsPossibleParrentElements(XElement xmlElement)
        {
            bool result = false;
            if (xmlElement != null && ObjectXmlPath != null)
            {
                string xmlPath = XmlProcessing.GetXElementPath(xmlElement);
                if (xmlPath == ObjectXmlPath)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// When a child path is configured, yields the children found under each object element
        /// instead of the object element itself. Otherwise it yields the object elements. Attribute
        /// paths are not applied here.
        /// </summary>
        public IEnumerable<XElement> GetPossibleParrentElements(XDocument xmlDocument)
        {
            if (xmlDocument != null && ObjectXmlPath != null)
            {
                foreach (XElement xmlElement in xmlDocument.XPathSelectElements(ObjectXmlPath))
                {
                    if ((ListPossibleChildObjectXmlPath != null && ListPossibleChildObjectXmlPath.Count > 0) || (ChildObjectXmlPath != null && ChildObjectXmlPath.Length > 0))
                    {
                        foreach (XElement child in GetAllChildElements(xmlElement, ListPossibleChildObjectXmlPath, ChildObjectXmlPath))
                        {
                            yield return child;
                        }
                    }
                    else
                    {
                        yield return xmlElement;
                    }
                }
            }
        }
        /// <summary>
        /// Helper shared by the child step. A non-empty list wins over the single path, each path
        /// is evaluated relative to xmlContainer, and an element matched by several listed paths is
        /// yielded once per match. Gives an empty sequence for a null container or when no path is
        /// set.
        /// </summary>
        public static IEnumerable<XElement> GetAllChildElements(XContainer xmlContainer, List<string> listPossibleXmlPath, string xmlPath)
        {
            if (xmlContainer != null && ((listPossibleXmlPath != null && listPossibleXmlPath.Count > 0) || (xmlPath != null && xmlPath.Length > 0)))
            {
                if (listPossibleXmlPath != null && listPossibleXmlPath.Count > 0)
                {
                    foreach (string xpath in listPossibleXmlPath)
                    {
                        foreach (XElement element in xmlContainer.XPathSelectElements(xpath))
                        {
                            yield return element;
                        }
                    }
                }
                else if (xmlPath != null && xmlPath.Length > 0)
                {
                    foreach (XElement element in xmlContainer.XPathSelectElements(xmlPath))
                    {
                        yield return element;
                    }
                }
            }
        }
        /// <summary>
        /// Decides, for one element, whether it is a target, by matching strings against the path
        /// from XmlProcessing.GetXElementPath instead of running XPath. Gives false for a null
        /// element, or when ObjectXmlPath is null and attribute-only mode has no attribute path.
        /// </summary>
        public bool IsPossibleElements(XElement xmlElement)
        {
            bool result = false;
            if (xmlElement != null && (ObjectXmlPath != null || IsOnlyAttributePath && (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0 || AttributeXmlPath != null && AttributeXmlPath.Length > 0)))
            {
                string xmlPath = XmlProcessing.GetXElementPath(xmlElement);
                // Attribute-only mode uses a suffix test. For example, an element path "A/B/C" and
                // attribute path "B/C" match because the last five characters are equal. The
                // length check keeps Substring from throwing when the pattern is longer than the
                // path.
                if (IsOnlyAttributePath)
                {
                    if (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0)
                    {
                        foreach (string path in ListPossibleAttributeXmlPath)
                        {
                            if (xmlPath.Length >= path.Length && xmlPath.Substring(xmlPath.Length - path.Length) == path)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    else if (xmlPath.Length >= AttributeXmlPath.Length && xmlPath.Substring(xmlPath.Length - AttributeXmlPath.Length) == AttributeXmlPath)
                    {
                        result = true;
                    }
                }
                else
                {
                    // ObjectXmlPath is non-null here, because IsOnlyAttributePath is false and the
                    // guard required one of the two. The element path must start with it, and
                    // whatever follows is the part below the object.
                    if (ObjectXmlPath.Length <= xmlPath.Length && xmlPath.Substring(0, ObjectXmlPath.Length) == ObjectXmlPath)
                    {
                        string childPath = xmlPath.Substring(ObjectXmlPath.Length);
                        // Drops the separator left after the prefix, so child and attribute paths
                        // can be compared without a leading slash.
                        if (childPath.Length > 0 && childPath[0] == '/')
                            childPath = childPath.Substring(1);

                        // With no child or attribute path configured, only the object element
                        // itself matches, that is, when nothing is left after the object prefix.
                        if ((ListPossibleChildObjectXmlPath != null && ListPossibleChildObjectXmlPath.Count > 0) ||
                            (ChildObjectXmlPath != null && ChildObjectXmlPath.Length > 0) ||
                            (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0) ||
                            (AttributeXmlPath != null && AttributeXmlPath.Length > 0))
                        {
                            // Starts as true, so that when no child step is configured the
                            // attribute test is still reached.
                            bool isChildOk = true;
                            // The remainder must begin with the child path, and that prefix is
                            // then consumed. Trace: ObjectXmlPath "A/B" and element path "A/B/C/D"
                            // leave "/C/D", which becomes "C/D"; child path "C" leaves "/D", then
                            // "D"; attribute path "D" equals that, so the result is true.
                            if ((ListPossibleChildObjectXmlPath != null &&
                                 ListPossibleChildObjectXmlPath.Count > 0) ||
                                (ChildObjectXmlPath != null && ChildObjectXmlPath.Length > 0))
                            {
                                isChildOk = false;
                                if (ListPossibleChildObjectXmlPath != null && ListPossibleChildObjectXmlPath.Count > 0)
                                {
                                    foreach (string path in ListPossibleChildObjectXmlPath)
                                    {
                                        // The first listed path that is a prefix is used, and
                                        // because of the break no later path is tried, even one
                                        // that would leave a remainder matching the attribute
                                        // test.
                                        if (childPath.Length >= path.Length && childPath.Substring(0, path.Length) == path)
                                        {
                                            isChildOk = true;
                                            childPath = childPath.Substring(path.Length);
                                            if (childPath.Length > 0 && childPath[0] == '/')
                                                childPath = childPath.Substring(1);
                                            break;
                                        }
                                    }
                                }
                                else if (childPath.Length >= ChildObjectXmlPath.Length && childPath.Substring(0, ChildObjectXmlPath.Length) == ChildObjectXmlPath)
                                {
                                    isChildOk = true;
                                    childPath = childPath.Substring(ChildObjectXmlPath.Length);
                                    if (childPath.Length > 0 && childPath[0] == '/')
                                        childPath = childPath.Substring(1);
                                }
                            }
                            if (isChildOk)
                            {
                                // The attribute step needs an exact match with what is left,
                                // unlike the suffix test of attribute-only mode.
                                if ((ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0) ||
                                    (AttributeXmlPath != null && AttributeXmlPath.Length > 0))
                                {
                                    if (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0)
                                    {
                                        foreach (string path in ListPossibleAttributeXmlPath)
                                        {
                                            if (childPath == path)
                                            {
                                                result = true;
                                                break;
                                            }
                                        }
                                    }
                                    else if (childPath == AttributeXmlPath)
                                    {
                                        result = true;
                                    }
                                }
                                else if (childPath.Length == 0)
                                {
                                    result = true;
                                }
                            }
                        }
                        else if (childPath.Length == 0)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects every target in the document. It is the enumeration counterpart of
        /// IsPossibleElements and has the same guard. Deferred as an iterator, so a null document
        /// or an unusable configuration simply yields nothing.
        /// </summary>
        public IEnumerable<XElement> GetAllPossibleElements(XDocument xmlDocument)
        {
            if (xmlDocument != null && (ObjectXmlPath != null || IsOnlyAttributePath && (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0 || AttributeXmlPath != null && AttributeXmlPath.Length > 0)))
            {
                if (IsOnlyAttributePath)
                {
                    // Attribute-only mode visits every descendant and applies the same suffix
                    // test, so the cost grows with the whole document. The break keeps each
                    // element to at most one yield even when several listed paths match.
                    foreach (XElement xmlElement in xmlDocument.Descendants())
                    {
                        string xmlPath = XmlProcessing.GetXElementPath(xmlElement);
                        // Elements whose computed path is null or empty are skipped.
                        if (xmlPath != null && xmlPath.Length > 0)
                        {
                            if (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0)
                            {
                                foreach (string path in ListPossibleAttributeXmlPath)
                                {
                                    if (xmlPath.Length >= path.Length && xmlPath.Substring(xmlPath.Length - path.Length) == path)
                                    {
                                        yield return xmlElement;
                                        break;
                                    }
                                }
                            }
                            else if (xmlPath.Length >= AttributeXmlPath.Length && xmlPath.Substring(xmlPath.Length - AttributeXmlPath.Length) == AttributeXmlPath)
                            {
                                yield return xmlElement;
                            }
                        }
                    }
                }
                else
                {
                    // Object elements are chosen by XPath, and then up to two further steps narrow
                    // them down.
                    foreach (XElement parent in xmlDocument.XPathSelectElements(ObjectXmlPath))
                    {
                        if ((ListPossibleChildObjectXmlPath != null && ListPossibleChildObjectXmlPath.Count > 0) ||
                            (ChildObjectXmlPath != null && ChildObjectXmlPath.Length > 0) ||
                            (ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0) ||
                            (AttributeXmlPath != null && AttributeXmlPath.Length > 0))
                        {
                            if ((ListPossibleChildObjectXmlPath != null && ListPossibleChildObjectXmlPath.Count > 0) ||
                                (ChildObjectXmlPath != null && ChildObjectXmlPath.Length > 0))
                            {
                                // Children come from the child step. If attribute paths are set,
                                // they are run under each child, and their matches are yielded in
                                // place of the child.
                                foreach (XElement xmlElement in GetAllChildElements(parent, ListPossibleChildObjectXmlPath, ChildObjectXmlPath))
                                {
                                    if ((ListPossibleAttributeXmlPath != null && ListPossibleAttributeXmlPath.Count > 0) ||
                                        (AttributeXmlPath != null && AttributeXmlPath.Length > 0))
                                    {
                                        foreach (XElement element in GetLastAttributeElements(xmlElement))
                                        {
                                            yield return element;
                                        }
                                    }
                                    else
                                    {
                                        yield return xmlElement;
                                    }
                                }
                            }
                            else
                            {
                                // There is no child step, so the attribute paths are evaluated
                                // directly under the object element.
                                foreach (XElement element in GetLastAttributeElements(parent))
                                {
                                    yield return element;
                                }
                            }
                        }
                        else
                        {
                            // With no child or attribute path, the object element itself is the
                            // target.
                            yield return parent;
                        }
                    }
                }
            }
        }

        [XmlElement("ClassName")]
        public string ClassName
        {
            get
            {
                return _className;
            }
            set
            {
                _className = value;
            }
        }

        [XmlElement("PropertyName")]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                _propertyName = value;
            }
        }
        /// <summary>
        /// Default description for the AddError overloads that take none. The ErrorDefinition
        /// overloads may overwrite it, and the new value persists on the rule.
        /// </summary>
        [XmlElement("ErrorDescription")]
        public string ErrorDescription
        {
            get;
            set;
        }

        [XmlElement("ExampleOfFilling")]
        public string ExampleOfFilling
        {
            get;
            set;
        }
        [XmlElement("ErrType")]
        public ErrorType ErrType
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to XmlError unchanged, so a category that was never set produces errors with
        /// category None.
        /// </summary>
        [XmlElement("ErrCategory")]
        public ErrorCategory ErrCategory
        {
            get;
            set;
        }

        [XmlElement("Condition")]
        public RuleCondition Condition
        {
            get;
            set;
        }
        

        /// <summary>
        /// Перевірка документа
        /// </summary>
        public virtual bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            // The base version passes every document and adds no errors.
            return true;
        }

        /// <summary>
        /// Перевірка елемента
        /// </summary>
        public virtual bool CheckXmlData(XElement xmlElement, List<XmlError> listXmlErrors)
        {
            // The base version passes every element and adds no errors.
            return true;
        }

        /// <summary>
        /// Перевірка об`єкта обміну
        /// </summary>
        public virtual bool IsXmlDataOK(BaseXmlExhangeClass xmlExhangeClass, int multipleIndex)
        {
            // The base version reports every exchange object as not OK, which is the opposite
            // default to CheckXmlData, so a type that does not override it fails this check.
            return false;
        }

        /// <summary>
        /// Заполняет аннотацию xml-элемента и добавляет элемент лога ошибок
        /// </summary>
        public void AddError(ListError listError, XElement element)
        {
            // Uses the rule's current ErrorDescription and an empty full description.
            AddError(listError, element, this.ErrorDescription, "");
        }
        public void AddError(ListError listError, string description, string fullDescription)
        {
            // With no element, no annotation is added, and the error only goes into the list.
            AddError(listError, null, description, fullDescription);
        }
        public void AddError(ListError listError, XElement element, string description, string fullDescription)
        {
            // The element is annotated inside CreateError, so even with a null listError the error
            // is still attached to the element.
            XmlError xmlError = CreateError(element, description, fullDescription);
            if (listError != null)
            {
                listError.AddError(xmlError);
            }
        }

        /// <summary>
        /// Заполняет аннотацию xml-элемента и добавляет элемент списка XML-ошибок
        /// </summary>
        public void AddError(List<XmlError> listXmlErrors, ErrorDefinition ed)
        {
            // Non-empty or set fields of the definition are written onto the rule itself. They
            // therefore stay in force for every later AddError call on this rule, not just this
            // one, while null or empty fields keep the previous values. A null definition records
            // nothing.
            if (ed != null)
            {
                if (!string.IsNullOrEmpty(ed.ErrorDescription))
                {
                    this.ErrorDescription = ed.ErrorDescription;
                }
                if (ed.ErrType != null)
                {
                    this.ErrType = ed.ErrType.Value;
                }
                if (ed.ErrCategory != null)
                {
                    this.ErrCategory = ed.ErrCategory.Value;
                }
                this.AddError(listXmlErrors, ed.Element);
            }
        }
        /// <summary>
        /// Same as the overload above, but passes fullDescription through to the error.
        /// </summary>
        public void AddError(List<XmlError> listXmlErrors, ErrorDefinition ed, string fullDescription)
        {
            if (ed != null)
            {
                if (!string.IsNullOrEmpty(ed.ErrorDescription))
                {
                    this.ErrorDescription = ed.ErrorDescription;
                }
                if (ed.ErrType != null)
                {
                    this.ErrType = ed.ErrType.Value;
                }
                if (ed.ErrCategory != null)
                {
                    this.ErrCategory = ed.ErrCategory.Value;
                }
                this.AddError(listXmlErrors, ed.Element, fullDescription);
            }
        }
        public void AddError(List<XmlError> listXmlErrors, XElement element)
        {
            this.AddError(listXmlErrors, element, this.ErrorDescription, "");
        }
        public void AddError(List<XmlError> listXmlErrors, XElement element, string fullDescription)
        {
            // Uses the rule's current ErrorDescription with the caller's full description.
            this.AddError(listXmlErrors, element, this.ErrorDescription, fullDescription);
        }
        public void AddError(List<XmlError> listXmlErrors, XElement element, string description, string fullDescription)
        {
            // The error is built, and the element annotated, before the null check, so a null list
            // only skips storing the error.
            XmlError xmlError = CreateError(element, description, fullDescription);

            if (listXmlErrors != null)
            {
                listXmlErrors.Add(xmlError);
            }
        }

        /// <summary>
        /// Создает объект ошибки
        /// </summary>
        private XmlError CreateError(XElement element, string description, string fullDescription)
        {
            //В случае, если тип ошибки не определен, то установить его равным "Ошибка"
            ErrorType _errorType = ErrType;
            // Only the error being built gets the Error type. The rule's ErrType stays None.
            if (_errorType == ErrorType.None)
                _errorType = ErrorType.Error;
            // Only the local type is promoted from None to Error. The category is passed as it is.
            XmlError xmlError = new XmlError(element, _errorType, description, fullDescription, ErrCategory);
            //Установка примеру заполнения
            xmlError.ExampleOfFilling = ExampleOfFilling;
            // LINQ to XML adds annotations instead of replacing them, so reporting the same
            // element twice leaves two XmlError annotations on it, and later code can read them
            // back with Annotations<XmlError>().
            if (element != null)
            {
                element.AddAnnotation(xmlError);
            }
            // The same instance is returned that was annotated and stored, so changes made to it
            // later show up in both places.
            return xmlError;
        }

    }

}
