using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Атрибуты части территориальной зоны
    /// </summary>
    public class TerritorialZoneAttributes : BaseXmlExhangeClass
    {
        /// <summary>
        /// Описание части территориальной зоны
        /// </summary>
        private string _description;

        /// <summary>
        /// Описание части территориальной зоны
        /// </summary>
        [XmlElement("Description")]
        public string Description
        {
            // XmlSerializer omits this element when the value is null, so an absent Description
            // reads back as null rather than an empty string.
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Размер территории в указанных единицах измерения.
        /// </summary>
        private double? _areaSize;

        /// <summary>
        /// Размер территории в указанных единицах измерения.
        /// </summary>
        [XmlElement("AreaSize")]
        public double? AreaSize
        {
            // Nullable so that an unknown size is told apart from zero; a null value is left out
            // of the XML instead of being written as 0.
            get { return _areaSize; }
            set { _areaSize = value; }
        }

        /// <summary>
        /// Единицы измерения размера территории.
        /// </summary>
        private string _areaUnits;

        /// <summary>
        /// Единицы измерения размера территории.
        /// </summary>
        [XmlElement("AreaUnits")]
        public string AreaUnits
        {
            // Holds only the unit name; AreaSize carries no unit of its own, so the two values
            // must be read and written together.
            get { return _areaUnits; }
            set { _areaUnits = value; }
        }

        /// <summary>
        /// Информация о категориии земель.
        /// </summary>
        private LandCategoryInfo _landCategoryInfo;

        /// <summary>
        /// Информация о категориии земель.
        /// </summary>
        [XmlElement("LandCategoryInfo")]
        public LandCategoryInfo LandCategoryInfo
        {
            // Each nested block below is optional: when it is null, XmlSerializer writes no
            // element for it, and reading a file without that element leaves it null.
            get { return _landCategoryInfo; }
            set { _landCategoryInfo = value; }
        }

        /// <summary>
        /// Информация о том как рассчитывлась стоимость.
        /// </summary>
        private TerZoneValuationInfo _terZoneValuationInfo;

        /// <summary>
        /// Информация о том как рассчитывлась стоимость.
        /// </summary>
        [XmlElement("ValuationInfo")]
        public TerZoneValuationInfo TerZoneValuationInfo
        {
            // The XML element name is ValuationInfo, not the property name, so renaming the
            // property keeps the file format unchanged while changing the attribute breaks it.
            get { return _terZoneValuationInfo; }
            set { _terZoneValuationInfo = value; }
        }

        /// <summary>
        /// Экономико - планировочная зона
        /// </summary>
        private EconomicZoneInfo _economicZoneInfo;

        /// <summary>
        /// Экономико - планировочная зона
        /// </summary>
        [XmlElement("EconomicZoneInfo")]
        public EconomicZoneInfo EconomicZoneInfo
        {
            // A reference assigned here is held as given; whoever assigns it shares it with this
            // record.
            get { return _economicZoneInfo; }
            set { _economicZoneInfo = value; }
        }

        /// <summary>
        /// Информация по оценке почв
        /// </summary>
        private SoilInfo _soilInfo;

        /// <summary>
        /// Информация по оценке почв
        /// </summary>
        [XmlElement("SoilInfo")]
        public SoilInfo SoilInfo
        {
            // Consumers must check for null before using this block, since files may lack
            // SoilInfo.
            get { return _soilInfo; }
            set { _soilInfo = value; }
        }

        /// <summary>
        /// Информация об ограничении использования
        /// </summary>
        private TerZoneRestrictionInfo _terZoneRestrictionInfo;

        /// <summary>
        /// Информация об ограничении использования
        /// </summary>
        [XmlElement("RestrictionInfo")]
        public TerZoneRestrictionInfo TerZoneRestrictionInfo
        {
            // Maps to the RestrictionInfo element; a single element is allowed here, since the
            // property is not a list.
            get { return _terZoneRestrictionInfo; }
            set { _terZoneRestrictionInfo = value; }
        }

        /// <summary>
        /// Информация по сельскохозяйственному назначению
        /// </summary>
        private AgriculturalInfo _agriculturalInfo;

        /// <summary>
        /// Информация по сельскохозяйственному назначению
        /// </summary>
        [XmlElement("AgriculturalInfo")]
        public AgriculturalInfo AgriculturalInfo
        {
            // Null whenever the source file has no AgriculturalInfo element.
            get { return _agriculturalInfo; }
            set { _agriculturalInfo = value; }
        }

        /// <summary>
        /// Градостроительные регламенты
        /// </summary>
        private BuildingRegulationInfo _buildingRegulationInfo;

        /// <summary>
        /// Градостроительные регламенты
        /// </summary>
        [XmlElement("BuildingRegulationInfo")]
        public BuildingRegulationInfo BuildingRegulationInfo
        {
            // Maps one-to-one to the BuildingRegulationInfo element.
            get { return _buildingRegulationInfo; }
            set { _buildingRegulationInfo = value; }
        }

        /// <summary>
        /// Эколого - экономическая оценка
        /// </summary>
        private EcologoEconomicInfo _ecologoEconomicInfo;

        /// <summary>
        /// Эколого - экономическая оценка
        /// </summary>
        [XmlElement("EcologoEconomicInfo")]
        public EcologoEconomicInfo EcologoEconomicInfo
        {
            // Null whenever the source file has no EcologoEconomicInfo element.
            get { return _ecologoEconomicInfo; }
            set { _ecologoEconomicInfo = value; }
        }

        /// <summary>
        /// Информация о противоэрозионной организации
        /// </summary>
        private ErosionControlInfo _erosionControlInfo;

        /// <summary>
        /// Информация о противоэрозионной организации
        /// </summary>
        [XmlElement("ErosionControlInfo")]
        public ErosionControlInfo ErosionControlInfo
        {
            // Null whenever the source file has no ErosionControlInfo element.
            get { return _erosionControlInfo; }
            set { _erosionControlInfo = value; }
        }

        /// <summary>
        /// Земельная территория, которая связанная с экологической сетью
        /// </summary>
        private EcoNetInfo _ecoNetInfo;

        /// <summary>
        /// Земельная территория, которая связанная с экологической сетью
        /// </summary>
        [XmlElement("EcoNetInfo")]
        public EcoNetInfo EcoNetInfo
        {
            // Null whenever the source file has no EcoNetInfo element.
            get { return _ecoNetInfo; }
            set { _ecoNetInfo = value; }
        }
    }
}
