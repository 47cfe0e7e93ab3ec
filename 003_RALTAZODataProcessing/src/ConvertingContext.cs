/*
 * Defines serializable settings objects for converting data into target tables. AConvertingContext
 * is the abstract base: subclasses supply the conversion and the prepare, start-editing,
 * stop-editing and release steps, while the base holds a name and a back-reference to its
 * container. The abstract subclass adds XML-mapped options naming a target class and field and
 * where that field's value comes from, including a parent object and a SubString trim.
 * ConvertingContextPredicate pairs a context with an optional condition on its container.
 */
using System;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing
{
    public abstract class AConvertingContext : IConvertingContext 
    {
	    public AConvertingContext()
	    {
            ParentContainer = null;
            ContextName = null;
	    }

        public abstract bool Convert(object obj);
        public abstract void PrepareContext();
        public abstract bool StartEditingInContext();
        public abstract void StopEditingInContext(bool saveEdits);
        public abstract void ReleaseContext(bool saveEdits);

        /// <summary>
        /// XmlSerializer cannot handle interface-typed members, so without this attribute it would
        /// fail to build a serializer for these types.
        /// </summary>
        [XmlIgnore]
        public IConvertingContextContainer ParentContainer { get; set; }

        [XmlElement("ContextName")]
        public string ContextName { get; set; }
    }

    public abstract class ESRIGeoDatabaseConvertingContext : AConvertingContext
    {
        /// <summary>
        /// Every option starts off or null, except ConcatenationDelimiter, which starts as an empty
        /// string.
        /// </summary>
        public ESRIGeoDatabaseConvertingContext()
        {
            FeatureClassName = null;
            IsCreateFeatureClassGeometry = false;
            IsCreateTableObject = false;
            IsSetInsertedFeatureID = false;
            IsSetInsertedFeatureGuid = false;

            NecessaryGeometry = false;

            FeatureClassFieldName = null;
            FieldValueOnlyFromDictionary = false;
            // Assigns the backing field directly, bypassing the setter, so the value starts as
            // null rather than DBNull.
            _featureClassFieldValue = null;
            IsConcatenation = false;

            SetCleanIfEmpty = false;
            SetCleanIfValue = null;
            ConcatenationDelimiter = "";


            FeatureClassFieldValueIsParentObjectID = false;
            FeatureClassFieldValueIsParentObjectGuid = false;
            FeatureClassFieldValueFromParentObjectFieldName = null;
            FeatureClassFieldValueFromParentObjectAttribute = null;
            FeatureClassFieldValueFromDictionaryTitle = false;
            NotSetAsParentObject = false;
            FieldNameInChildObject = false;
            SubString = null;
        }  

        [XmlElement("FeatureClassName")]
        public string FeatureClassName { get; set; }

        [XmlElement("IsCreateFeatureClassGeometry")]
        public bool IsCreateFeatureClassGeometry { get; set; }

        [XmlElement("IsCreateTableObject")]
        public bool IsCreateTableObject { get; set; }

        /// <summary>
        /// Derived from the two creation flags; it has no setter, so XmlSerializer does not write
        /// it.
        /// </summary>
        public bool IsCreateObject { get { return IsCreateFeatureClassGeometry || IsCreateTableObject; } }

        [XmlElement("NecessaryGeometry")]
        public bool NecessaryGeometry { get; set; }

        [XmlElement("IsSetInsertedFeatureID")]
        public bool IsSetInsertedFeatureID { get; set; }

        [XmlElement("IsSetInsertedFeatureGuid")]
        public bool IsSetInsertedFeatureGuid { get; set; }

        /// <summary>
        /// True when either the ID or the Guid of an inserted feature is to be set; like
        /// IsCreateObject it is not serialized.
        /// </summary>
        public bool IsSetInsertedFeatureIDorGuid { get { return IsSetInsertedFeatureID || IsSetInsertedFeatureGuid; } }

        [XmlElement("NotSetAsParentObject")]
        public bool NotSetAsParentObject { get; set; }

        [XmlElement("FeatureClassFieldName")]
        public string FeatureClassFieldName { get; set; }

        [XmlElement("FieldValueOnlyFromDictionary")]
        public bool FieldValueOnlyFromDictionary { get; set; }

        [XmlElement("FieldNameInChildObject")]
        public bool FieldNameInChildObject { get; set; }

        private object _featureClassFieldValue;
        [XmlElement("FeatureClassFieldValue")]
        public object FeatureClassFieldValue
        {
            get { return _featureClassFieldValue; }
            set
            {
                _featureClassFieldValue = value;
                // null and the exact strings "NULL" and "DBNull", compared case-sensitively
                // through ToString, are all stored as DBNull.Value, so after any assignment the
                // getter never returns null.
                if (value == null || (value != null && (value.ToString() == "NULL" || value.ToString() == "DBNull")))
                    _featureClassFieldValue = System.Convert.DBNull;
            }
        }

        [XmlElement("IsConcatenation")]
        public bool IsConcatenation { get; set; }

        [XmlElement("SetCleanIfEmpty")]
        public bool SetCleanIfEmpty { get; set; }

        [XmlElement("SetCleanIfValue")]
        public string SetCleanIfValue { get; set; }

        [XmlElement("ConcatenationDelimiter")]
        public string ConcatenationDelimiter { get; set; }

        [XmlElement("FeatureClassFieldValueIsParentObjectID")]
        public bool FeatureClassFieldValueIsParentObjectID { get; set; }

        [XmlElement("FeatureClassFieldValueIsParentObjectGuid")]
        public bool FeatureClassFieldValueIsParentObjectGuid { get; set; }

        [XmlElement("FeatureClassFieldValueFromParentObjectFieldName")]
        public string FeatureClassFieldValueFromParentObjectFieldName { get; set; }

        [XmlElement("FeatureClassFieldValueFromParentObjectAttribute")]
        public string FeatureClassFieldValueFromParentObjectAttribute { get; set; }

        [XmlElement("FeatureClassFieldValueFromDictionaryTitle")]
        public bool FeatureClassFieldValueFromDictionaryTitle { get; set; }

        [XmlElement("SubString")]
        public SubString SubString { get; set; }

    }

    public class SubString
    {
        public SubString()
        {
            // -1 disables both sides; only positive values no greater than the string's length
            // take effect.
            Last = -1;
            First = -1;
        }

        [XmlElement("Last")]
        public int Last { get; set; }

        [XmlElement("First")]
        public int First { get; set; }

        public string GetSubString(string val)
        {
            string strRes = val;

            if (val != null)
            {
                int len = val.Length;
                // When both values are valid, the first First and last Last characters are joined:
                // "ABCDEFG" with First 2 and Last 3 gives "ABEFG". Otherwise whichever single side
                // is valid applies, so Last 10 with First 2 gives "AB". With neither side valid,
                // or for a null string, the input is returned unchanged.
                if (Last > 0 && First > 0 && Last <= len && First <= len)
                    strRes = val.Substring(0, First) + val.Substring(len - Last, Last);
                else if (Last > 0 && Last <= len)
                    strRes = val.Substring(len - Last, Last);
                else if (First > 0 && First <= len)
                    strRes = val.Substring(0, First);
            }

            return strRes;
        }
    }

    public class ConvertingContextPredicate
    {
        public ConvertingContextPredicate(IConvertingContext context, Predicate<IConvertingContextContainer> predicate)
            : this(context)
        {
            Predicate = predicate;
        }

        public ConvertingContextPredicate(IConvertingContext context)
        {
            Context = context;
        }

        /// <summary>
        /// Has no access modifier, so it is private and can be set only through the constructor.
        /// </summary>
        Predicate<IConvertingContextContainer> Predicate { get; set; }
        public IConvertingContext Context { get; set; }

        public bool UseIt(IConvertingContextContainer container)
        {
            // With no predicate, the context applies to every container.
            if (Predicate == null)
                return true;

            return Predicate.Invoke(container);
        }        
    }
} //namespace RALTAZO.DataProcessing 
