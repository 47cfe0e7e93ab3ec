/*
 * Describes an area as a measurement unit, a nullable numeric size and a nested determination
 * method. The size crosses the XML only through its string twin.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class Area : BaseXmlExhangeClass
    {
        private AreaDeterminationMethod _determinationMethod;
        private double? _size;
        private string _measurementUnit;

        #region Properties
        [XmlElement("MeasurementUnit")]
        public string MeasurementUnit
        {
            get { return _measurementUnit; }
            set { _measurementUnit = value; }
        }

        [XmlIgnore()]
        public double? Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Written with ConvertDoubleToString and read with ConvertStringToDouble, both
        /// culture-invariant, so a missing, empty or unparsable Size becomes null. PostLoading
        /// reflects both this and Size, so a set value is listed under both names.
        /// </summary>
        [XmlElement("Size")]
        public string SizeString
        {
            get { return ConvertDoubleToString(_size); }
            set { _size = ConvertStringToDouble(value); }
        }

        [XmlElement("DeterminationMethod")]
        public AreaDeterminationMethod DeterminationMethod
        {
            get { return _determinationMethod; }
            set { _determinationMethod = value; }
        }
        #endregion
    }
}
