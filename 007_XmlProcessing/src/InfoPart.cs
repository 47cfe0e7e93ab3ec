/*
 * Groups metric information with lists of territorial and cadastral zone entries in one
 * XML-serializable object. The class has no logic beyond storing what it is given.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region InfoPart

    public class InfoPart : BaseXmlExhangeClass
    {
        private List<CadastralZoneInfo> _cadastralZoneInfo;

        private List<TerritorialZoneInfo> _territorialZoneInfo;

        private MetricInfo _metricInfo;



        [XmlElement("MetricInfo")]
        public MetricInfo MetricInfo
        {
            get
            {
                return _metricInfo;
            }
            set
            {
                _metricInfo = value;
            }
        }

        /// <summary>
        /// Each entry is written as its own TerritorialZoneInfo element with no wrapper.
        /// CadastralZoneInfo below works the same way, while MetricInfo is a single element.
        /// </summary>
        [XmlElement("TerritorialZoneInfo")]
        public List<TerritorialZoneInfo> TerritorialZoneInfo
        {
            get
            {
                return _territorialZoneInfo;
            }
            set
            {
                _territorialZoneInfo = value;
            }
        }

        /// <summary>
        /// Кадастрові зони.
        /// </summary>
        [XmlElement("CadastralZoneInfo")]
        public List<CadastralZoneInfo> CadastralZoneInfo
        {
            get
            {
                return _cadastralZoneInfo;
            }
            set
            {
                _cadastralZoneInfo = value;
            }
        }

        /// <summary>
        /// Leaves every field unset, so all three properties are null until loaded or assigned.
        /// </summary>
        public InfoPart()
        {
        }
    }
    #endregion
}
