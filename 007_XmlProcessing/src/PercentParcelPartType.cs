/*
 * Stores a nullable percentage written as the element's own text rather than as a child element.
 * PercentString converts through the inherited helpers and shares its field with Percent.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class PercentParcelPartType : ParcelPartBase
    {
        [XmlIgnore]
        public double? Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        [XmlText(Type = typeof(string))]
        public string PercentString
        {
            get
            {
                return ConvertDoubleToString(_percent);
            }
            set
            {
                _percent = ConvertStringToDouble(value);
            }
        }
        private double? _percent;
    }
}
