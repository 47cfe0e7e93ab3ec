/*
 * Describes a cadastral zone with its KOATUU code, zone number, district and quarters. It supplies
 * the "BR," In4 marker and forwards geometry requests to its Externals. Quarters read KOATUU and
 * CadastralZoneNumber from this object when they build their own In4 text.
 */
using RALTAZO.DataProcessing;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Кадастровая зона
    /// </summary>
    public class CadastralZoneInfo : BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        private static readonly string _dictionaryOfKOATUUName = "KOATUUDictionary";
        private List<CadastralQuarterInfo> _cadastralQuarters;

        private Externals _externals;

        private CadastralUnit _cadastralUnit;
        private string _cadastralZoneNumber;
        private string _KOATUU;

        private XmlDictionary _dictionaryOfKOATUU;
        private XmlDictionaryItem _KOATUUByDictionary;

        /// <summary>
        /// Код КОАТУУ
        /// </summary>
        [XmlElement("KOATUU")]
        public string KOATUU
        {
            get { return _KOATUU; }
            set { _KOATUU = value; }
        }

        /// <summary>
        /// Номер кадастровой зоны
        /// </summary>
        [XmlElement("CadastralZoneNumber")]
        public string CadastralZoneNumber
        {
            get { return _cadastralZoneNumber; }
            set { _cadastralZoneNumber = value; }
        }

        /// <summary>
        /// Кадастровый округ
        /// </summary>
        [XmlElement("CadastralUnit")]
        public CadastralUnit CadastralUnit
        {
            get { return _cadastralUnit; }
            set { _cadastralUnit = value; }
        }

        /// <summary>
        /// Номер кадастрового округа
        /// </summary>
        [XmlIgnore]
        public string CadastralUnitZone
        {
            // Returns null when there is no CadastralUnit.
            get
            {
                if (_cadastralUnit == null)
                {
                    return null;
                }
                return _cadastralUnit.CadastralZone;
            }
            // Creates the CadastralUnit first if it is missing, even when the value being set is
            // null.
            set
            {
                if (_cadastralUnit == null)
                {
                    _cadastralUnit = new CadastralUnit();
                }
                _cadastralUnit.CadastralZone = value;
            }
        }

        /// <summary>
        /// Внешняя привязка
        /// </summary>
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }

        /// <summary>
        /// Кадастровые кварталы
        /// </summary>
        [XmlArray("CadastralQuarters")]
        public List<CadastralQuarterInfo> CadastralQuarters
        {
            get { return _cadastralQuarters; }
            set { _cadastralQuarters = value; }
        }

        /// <summary>
        /// "BR," is returned when the district has a number or when the first external boundary has
        /// at least three lines; only Boundary[0] is checked. Example: a zone with no district and
        /// a first boundary of two lines gives the empty string.
        /// </summary>
        internal override string GetIn4()
        {
            bool isOK = false;
            if ((this.CadastralUnit != null && this.CadastralUnit.CadastralZone != null) || (this.Externals != null && this.Externals.Boundary != null && this.Externals.Boundary.Count > 0 && this.Externals.Boundary[0] != null && this.Externals.Boundary[0].Lines != null && this.Externals.Boundary[0].Lines.Count > 2))
            {
                isOK = true;
            }
            if (isOK)
            {
                return "BR,\n";
            }
            return "";
        }

        [XmlIgnore]
        public string XmlPolygonPath
        {
            // Always the empty string.
            get { return "";}
        }

        /// <summary>
        /// Null when Externals is absent.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon xmlPolygon = null;

            if(Externals != null)
            {
                xmlPolygon = Externals.GetPolygon();
            }

            return xmlPolygon;
        }

        public DataProjection GetProjection()
        {
            if(Externals != null)
            {
                return Externals.GetProjection();
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty list, when Externals is absent.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject()
        {

            if (Externals != null)
            {
                return Externals.GetListPointsOfObject();
            }

            return null;
        }

        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {

            if (Externals != null)
            {
                return Externals.GetListPointsOfObjectWithoutTransform();
            }

            return null;
        }
    }
}
