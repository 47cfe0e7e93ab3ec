/*
 * Stores a fraction as nullable numerator and denominator values. XmlSerializer sees only the
 * string properties, which convert through the inherited ConvertDoubleToString and
 * ConvertStringToDouble, while code uses the double? properties. Both views of each value read and
 * write one shared field.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class PartParcelPartType : ParcelPartBase
    {
        [XmlElement("Numerator")]
        public string NumeratorString
        {
            get
            {
                return ConvertDoubleToString(_numerator);
            }
            set
            {
                _numerator = ConvertStringToDouble(value);
            }
        }

        /// <summary>
        /// XmlIgnore keeps the numeric view out of the XML, so the value is written once, as the
        /// Numerator element.
        /// </summary>
        [XmlIgnore]
        public double? Numerator
        {
            get { return _numerator; }
            set { _numerator = value; }
        }

        [XmlElement("Denominator")]
        public string DenominatorString
        {
            get
            {
                return ConvertDoubleToString(_denominator);
            }
            set
            {
                _denominator = ConvertStringToDouble(value);
            }
        }

        [XmlIgnore]
        public double? Denominator
        {
            get { return _denominator; }
            set { _denominator = value; }
        }
        private double? _denominator;
        private double? _numerator;
    }
}
