/*
 * Base type for predefined values. Subclasses override GetIn4DataValue to pick a value from data
 * and PostLoading to resolve model references after deserialization. LoadToXmlDocument takes that
 * value, formats it as text, writes it into the element from GetXElementForLoadIn4Data and then
 * trims it with SubString if one is set. XmlInclude lets the serializer create
 * GetValueFromParentObject from the same XML.
 */
using IN4Processing;
using System;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace In4ToXmlProcessing
{
    /// <summary>
    /// Базовый класс для определения предопределённых значений
    /// </summary>
    [XmlInclude(typeof(GetValueFromParentObject))]
    public class In4ToXmlModelPredefinedValue : In4ToXmlModelEntity
    {
        public In4ToXmlModelPredefinedValue()
        { 
        }
        /// <summary>
        /// The default yields no value, so LoadToXmlDocument writes nothing.
        /// </summary>
        public virtual Object GetIn4DataValue(In4DataEntity in4DataEntity)
        {
            return null;
        }
        public virtual bool PostLoading(ref StringBuilder report)
        {
            bool result = true;
            return result;
        }
        /// <summary>
        /// Returns false only for a null entity or when both target document and base element are
        /// null; otherwise it returns true, including when conversion is off, the entity is empty,
        /// or no value is produced.
        /// </summary>
        public bool LoadToXmlDocument(In4DataEntity in4DataEntity, XDocument xmlDocument, XElement baseElement)
        {
            if ((in4DataEntity == null) || ((xmlDocument == null) && (baseElement == null)))
                return false;
            if (ConvertToXML == false || in4DataEntity.IsEmpty())
                return true;
            bool result = true;
            // cycleCount is 1, so the body runs once.
            for (int cycleCount = 1, i = 0; i < cycleCount; i++)
            {
                Object resultValue = null;
                resultValue = GetIn4DataValue(in4DataEntity);
                // A null value or one whose text is "-" writes nothing.
                if (resultValue != null && resultValue.ToString() != "-")
                {
                    XElement resultElement = null;
                    resultElement = GetXElementForLoadIn4Data(resultValue, xmlDocument, baseElement);
                    if (resultElement != null)
                    {
                        // A bool becomes "true" or "false", and a double always uses "." as
                        // decimal separator, so 3.5 gives "3.5". A DateTime is written
                        // year-month-day with dashes through the short date pattern of the "uk-UA"
                        // culture.
                        if (resultValue is bool)
                        {
                            resultElement.Value = resultValue.ToString().ToLower();
                        }
                        else if (resultValue is double)
                        {
                            System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                            nfi.NegativeSign = "-";
                            nfi.NumberDecimalSeparator = ".";
                            resultElement.Value = Convert.ToString((double)resultValue, nfi);
                        }
                        else if (resultValue is DateTime)
                        {
                            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("uk-UA");
                            string oldDatePattern = culture.DateTimeFormat.ShortDatePattern;
                            culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
                            resultElement.Value = ((DateTime)resultValue).ToString("d", culture);
                            culture.DateTimeFormat.ShortDatePattern = oldDatePattern;
                        }
                        else
                        { 
                            resultElement.Value = resultValue.ToString();
                        }
                        // Trimming applies to the already formatted text.
                        if (this.SubString != null)
                        {
                            resultElement.Value = this.SubString.GetSubString(resultElement.Value);
                        }
                    }
                }
            }
            return result;
        }
    }
    public enum IfConditionType
    { 
       None,
       StreetTypeCondition,
       SettlementCondition
    }
}
