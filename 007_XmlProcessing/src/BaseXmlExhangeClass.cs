/*
 * Base for every node of the deserialized exchange-file tree. After the XML serializer fills the
 * public properties, PostLoading has to run on the root. It uses reflection to link each node to
 * its parent, gather child nodes into ListChild, and record plain values in SimpleProperties and
 * AllProperties. Root lookup, metric lookups, node counting, geometry collection and IN4
 * conversion all walk those links, so they see a one-node tree until PostLoading has run. The
 * internal helpers convert dates and numbers between nullable values and their XML or IN4 text
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public class BaseXmlExhangeClass : IBaseXmlExhangeClass, IReferenceDataObject
    {
        private IBaseXmlExhangeClass _parent = null;
        private List<IBaseXmlExhangeClass> _listChild = null;

        /// <summary>
        /// Filled by PostLoading, keyed by property name, with non-null scalar values and with
        /// non-empty lists that hold no node items.
        /// </summary>
        private Dictionary<string, object> _listSimpleProperties = null;
        /// <summary>
        /// Filled by PostLoading with every non-null declared property, whether it became a child,
        /// a simple value or neither.
        /// </summary>
        private Dictionary<string, object> _listAllProperties = null;
        
        /// <summary>
        /// Stays -1 until a caller assigns an id; nothing in this class sets it.
        /// </summary>
        private int _objectId = -1;
        private Guid _globalId = Guid.Empty;

        private object _tag = null;

        #region Properties

        [XmlIgnore()]
        public int ObjectId
        {
            get 
            {                
                return _objectId; 
            }
            set
            {
                _objectId = value;
            }
        }
        [XmlIgnore()]
        public Guid GlobalId
        {
            get
            {
                return _globalId;
            }
            set
            {
                _globalId = value;
            }
        }

        [XmlIgnore()]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set 
            {
                _tag = value;
            }
        }

        [XmlIgnore()]
        public IBaseXmlExhangeClass Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        [XmlIgnore()]
        public List<IBaseXmlExhangeClass> ListChild
        {
            get
            {
                return _listChild;
            }
            set
            {
                _listChild = value;
            }
        }

        [XmlIgnore()]
        public Dictionary<string, object> SimpleProperties
        {
            get
            {
                return _listSimpleProperties;
            }
            set
            {
                _listSimpleProperties = value;
            }
        }

        [XmlIgnore()]
        public Dictionary<string, object> AllProperties
        {
            get
            {
                return _listAllProperties;
            }
            set
            {
                _listAllProperties = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Rebuilds this node's links from scratch, so it can be run again after properties change.
        /// Existing collections are cleared rather than replaced, so references handed out earlier
        /// are refilled.
        /// </summary>
        public bool PostLoading(ref StringBuilder report)
        {
            bool result = true;

            if (_listChild != null)
            {
                _listChild.Clear();
            }

            if (_listSimpleProperties != null)
            {
                _listSimpleProperties.Clear();
            }
            if (_listAllProperties != null)
            {
                _listAllProperties.Clear();
            }

            Type objectType = this.GetType();

            // DeclaredOnly limits the scan to properties declared on the runtime type itself. For
            // any derived node this skips Parent, ListChild and the other properties declared
            // here, so the parent link is never walked back as a child. It also skips properties
            // declared on an intermediate base class.
            PropertyInfo[] pInfos =
                objectType.GetProperties(
                    BindingFlags.Instance |
                    BindingFlags.Public |
                    BindingFlags.DeclaredOnly);

            foreach (var pInfo in pInfos)
            {
                Type propertyType = pInfo.PropertyType;

                object pObject =
                    pInfo.GetValue(this, null);

                // GetInterface matches the non-generic IList, which List<T> and arrays implement
                // and string does not; strings therefore fall through to the simple-value branch.
                if (propertyType.GetInterface("IList") != null)
                {
                    if (pObject is IList)
                    {
                        bool isContainXmlBaseObject = false;
                        // Each item that is a BaseXmlExhangeClass becomes a child whose parent is
                        // this node; other items in the same list are skipped.
                        foreach (object objFromIList in (IList)pObject)
                        {
                            if (objFromIList is BaseXmlExhangeClass)
                            {
                                if (_listChild == null)
                                {
                                    _listChild = new List<IBaseXmlExhangeClass>();
                                }

                                _listChild.Add((BaseXmlExhangeClass)objFromIList);
                                ((BaseXmlExhangeClass)objFromIList)._parent = this;

                                isContainXmlBaseObject = true;
                            }
                        }

                        // A list with at least one entry and no node items is kept whole as one
                        // simple value; for example, a two-string AdditionalInfoBlock is stored
                        // under "AdditionalInfoBlock". An empty list is left out here but still
                        // reaches AllProperties.
                        if (!isContainXmlBaseObject && ((IList)pObject).Count > 0)
                        {
                            if (_listSimpleProperties == null)
                            {
                                _listSimpleProperties = new Dictionary<string, object>();
                            }

                            _listSimpleProperties.Add(pInfo.Name, pObject);
                        }
                    }
                }
                else if (propertyType.GetInterface("IBaseXmlExhangeClass") != null)
                {
                    // A single nested value becomes a child only when it is a BaseXmlExhangeClass;
                    // a null property adds nothing.
                    if (pObject is BaseXmlExhangeClass)
                    {
                        if (_listChild == null)
                        {
                            _listChild = new List<IBaseXmlExhangeClass>();
                        }

                        _listChild.Add((BaseXmlExhangeClass)pObject);
                        ((BaseXmlExhangeClass)pObject)._parent = this;
                    }
                }
                else
                {
                    // Values that are neither lists nor nodes, such as strings and nullable
                    // numbers, are recorded only when non-null.
                    if (pObject != null)
                    {
                        if (_listSimpleProperties == null)
                        {
                            _listSimpleProperties = new Dictionary<string, object>();
                        }

                        _listSimpleProperties.Add(pInfo.Name, pObject);
                    }
                }

                if (pObject != null)
                {
                    if (_listAllProperties == null)
                    {
                        _listAllProperties = new Dictionary<string, object>();
                    }

                    _listAllProperties.Add(pInfo.Name, pObject);
                }
            }
            // Recursion starts only after this node's own links are complete and proceeds depth
            // first in child order. The result is false if any descendant returns false; report is
            // only passed down.
            if (_listChild != null)
            {
                foreach (BaseXmlExhangeClass childObj in _listChild)
                {
                    if (!childObj.PostLoading(ref report))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        public IBaseXmlExhangeClass GetRootXmlExhangeClass()
        {
            // Starts from this node, so a root returns itself. The result is null when no ancestor
            // implements IRootXmlExhangeClass, and an unlinked node gets the same result before
            // PostLoading.
            IBaseXmlExhangeClass returnVal = this;
            while (returnVal != null &&
                !(returnVal is IRootXmlExhangeClass))
            {
                returnVal = returnVal.Parent;
            }

            return returnVal;
        }

        public List<Point> GetPointInfo()
        {
            MetricInfo metricInfo = GetMetricInfo();
            if (metricInfo != null)
            {
                return metricInfo.PointInfo;
            }

            return null;
        }

        public MetricInfo GetMetricInfo()
        {
            // Returns null unless the root is a UkrainianCadastralExchangeFile with a non-null
            // InfoPart; GetPointInfo above shares these null cases.
            UkrainianCadastralExchangeFile cadastralExhangeFile = GetRootXmlExhangeClass() as UkrainianCadastralExchangeFile;
            if (cadastralExhangeFile != null &&
                cadastralExhangeFile.InfoPart != null)
            {                
                return cadastralExhangeFile.InfoPart.MetricInfo;
            }

            return null;
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Backslash-escapes each double quote for IN4 text, so a"b becomes a\"b. Null gives an
        /// empty string, and all other characters pass through unchanged.
        /// </summary>
        internal string GetIn4String(string xmlString)
        {
            if (xmlString != null)
            {
                return xmlString.Replace("\"", "\\\"");
            }
            return "";
        }

        /// <summary>
        /// Counts this node plus all linked descendants; a node with two leaf children gives 3.
        /// Before PostLoading it returns 1.
        /// </summary>
        internal int GetAllDescendantsAndSelfCount()
        {
            int count = 1;
            if (_listChild != null)
            {
                foreach (BaseXmlExhangeClass childObj in _listChild)
                {
                    count += childObj.GetAllDescendantsAndSelfCount();
                }
            }

            return count;
        }

        /// <summary>
        /// Collects in pre-order, this node first and then each child's results in ListChild order.
        /// Nodes implementing IXmlPoint are left out, but their descendants are still searched.
        /// </summary>
        public List<IXmlGeometry> GetListAllObjectsWithGeometryExceptPoints() 
        {
            List<IXmlGeometry> listAllObjectsWithGeometry = 
                new List<IXmlGeometry>();

            if (this is IXmlGeometry && 
                !(this is IXmlPoint))
            {
                listAllObjectsWithGeometry.Add(this as IXmlGeometry);
            }

            if (_listChild != null)
            {
                foreach (BaseXmlExhangeClass childObj in _listChild)
                {
                    List<IXmlGeometry> listOnlyChild = childObj.GetListAllObjectsWithGeometryExceptPoints();

                    if (listOnlyChild != null &&
                        listOnlyChild.Count > 0)
                    {
                        listAllObjectsWithGeometry.AddRange(listOnlyChild);
                    }
                }
            }

            return listAllObjectsWithGeometry;
        }
        /// <summary>
        /// Same pre-order walk as above, with point nodes included.
        /// </summary>
        public List<IXmlGeometry> GetListAllObjectsWithGeometry()
        {
            List<IXmlGeometry> listAllObjectsWithGeometry =
                new List<IXmlGeometry>();

            if (this is IXmlGeometry)
            {
                listAllObjectsWithGeometry.Add(this as IXmlGeometry);
            }

            if (_listChild != null)
            {
                foreach (BaseXmlExhangeClass childObj in _listChild)
                {
                    List<IXmlGeometry> listOnlyChild = childObj.GetListAllObjectsWithGeometry();

                    if (listOnlyChild != null &&
                        listOnlyChild.Count > 0)
                    {
                        listAllObjectsWithGeometry.AddRange(listOnlyChild);
                    }
                }
            }

            return listAllObjectsWithGeometry;
        }

        /// <summary>
        /// Adds no text at this level; an override supplies a node's own IN4 fragment, which
        /// ConverToIn4 places before the children's output.
        /// </summary>
        internal virtual string GetIn4()
        {
            return "";
        }

        public virtual string ConverToIn4(
            IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            // Only the root exchange file sets the bar's maximum, using the node count of the
            // whole tree, because each node then steps the bar once and the two totals agree.
            // Dividing by a maxSize of 1 leaves the count unchanged.
            if (this is UkrainianCadastralExchangeFile && 
                progressBar != null)
            {
                int maxSize = 1;
                if (progressBar != null)
                {
                    progressBar.ProcessMaxSize = GetAllDescendantsAndSelfCount() / maxSize;
                }
            }

            StringBuilder reaultConvertString = new StringBuilder();

            // Output is pre-order: this node's own fragment first, then each child's full
            // conversion in ListChild order.
            reaultConvertString.Append(GetIn4());
            if (progressBar != null)
            {
                progressBar.ProcessStepIncrement();
                // Spins while the stop flag is set, pausing the conversion, and continues once it
                // clears; cancel is checked only after that.
                while (progressBar.IsStopProcessing)
                {
                }
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    // On cancel, this node's text is returned without its children. Parent nodes
                    // stop looping over their remaining children.
                    return reaultConvertString.ToString();
                }
            }
             
            if (_listChild != null)
            {
                foreach (BaseXmlExhangeClass xmlObject in _listChild)
                {
                    reaultConvertString.Append(
                        xmlObject.ConverToIn4(progressBar, ref reportBuilder));
                    if (progressBar != null && progressBar.IsCancelProcessing)
                    {
                        // A cancel that came after the child's own check is reported here.
                        if (reportBuilder.Length == 0)
                            reportBuilder.Append("Процес було зупинено.");
                        break;
                    }
                }
            }
            return reaultConvertString.ToString();
        }

        /// <summary>
        /// Formats as year-month-day with dashes for XML, using a private uk-UA culture instance
        /// with an overridden short date pattern. A null date gives an empty string.
        /// </summary>
        internal string ConvertDateToString(DateTime? date)
        {
            string result = "";
            if (date != null &&
                date.HasValue)
            {
                CultureInfo ukrainianCultureInfo = new CultureInfo("uk-UA");
                string tempPattern = ukrainianCultureInfo.DateTimeFormat.ShortDatePattern;

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                result = date.Value.ToString("d", ukrainianCultureInfo);

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = tempPattern;
            }

            return result;
        }

        /// <summary>
        /// Uses the same approach with a day.month.year pattern for IN4 output.
        /// </summary>
        internal string ConvertDateToIn4String(DateTime? date)
        {
            string result = "";
            if (date != null &&
                date.HasValue)
            {
                CultureInfo ukrainianCultureInfo = new CultureInfo("uk-UA");
                string tempPattern = ukrainianCultureInfo.DateTimeFormat.ShortDatePattern;

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
                result = date.Value.ToString("d", ukrainianCultureInfo);

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = tempPattern;
            }

            return result;
        }

        /// <summary>
        /// Parses with the uk-UA culture; null, empty or unparsable input gives null instead of an
        /// exception.
        /// </summary>
        internal DateTime? ConvertStringToDate(string strDate)
        {
            DateTime? result = null;

            if (strDate != null && 
                strDate.Length > 0)
            {
                CultureInfo ukrainianCultureInfo = new CultureInfo("uk-UA");
                string tempPattern = ukrainianCultureInfo.DateTimeFormat.ShortDatePattern;

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                
                try
                {
                    result = Convert.ToDateTime(strDate, ukrainianCultureInfo);
                }
                catch
                {
                }

                ukrainianCultureInfo.DateTimeFormat.ShortDatePattern = tempPattern;
            }

            return result;
        }

        /// <summary>
        /// Uses the "G" format with the invariant culture, so the decimal separator is always a
        /// dot: 12.5 gives "12.5". Null gives an empty string.
        /// </summary>
        internal string ConvertDoubleToString(double? val)
        {
            string result = "";

            if (val != null && val.HasValue)
            {
                result = val.Value.ToString("G", CultureInfo.InvariantCulture);
            }

            return result;
        }

        internal double? ConvertStringToDouble(string strVal)
        {
            double? result = null;

            if (strVal != null && strVal.Length > 0)
            {                
                try
                {
                    result = Convert.ToDouble(strVal, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false, with date left null, when ReadElementString throws, for example when the
        /// current element has a different name. A matching element with unparsable text returns
        /// true with a null date.
        /// </summary>
        internal bool ReadXmlDate(XmlReader reader, string xmlElementName, ref DateTime? date)
        {
            bool result = false;

            try
            {
                date = null;
                string strDate = reader.ReadElementString(xmlElementName);
                date = ConvertStringToDate(strDate);

                result = true;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns true with the element's text when the named element is read; on any exception it
        /// returns false and strData stays null.
        /// </summary>
        internal bool ReadXmlString(XmlReader reader, string xmlElementName, ref string strData)
        {
            bool result = false;

            try
            {
                strData = null;
                strData = reader.ReadElementString(xmlElementName);

                result = true;
            }
            catch
            {
            }

            return result;
        }
        #endregion
    }    
}
