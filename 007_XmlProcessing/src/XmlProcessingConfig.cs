using System;
using System.Text;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml;

namespace XmlProcessing
{
    public class XmlProcessingConfig
    {
        /// <summary>
        /// XML-path точек в секции границ земельного участка
        /// </summary>
        [XmlElement("Points_XmlPath")]
        public string Points_XmlPath { get; set; }
        /// <summary>
        /// XML-path точки в секции границ земельного участка
        /// </summary>
        [XmlElement("Point_XmlPath")]
        public string Point_XmlPath { get; set; }
        /// <summary>
        /// XML-path полилиний в секции границ земельного участка
        /// </summary>
        [XmlElement("Polylines_XmlPath")]
        public string Polylines_XmlPath { get; set; }
        /// <summary>
        /// XML-path полилинии в секции границ земельного участка
        /// </summary>
        [XmlElement("Polyline_XmlPath")]
        public string Polyline_XmlPath { get; set; }
        /// <summary>
        /// XML-path типа технической документации для территориальной зоны
        /// </summary>
        [XmlElement("TerritorialZoneTechDocumentationType_XmlPath")]
        public string TerritorialZoneTechDocumentationType_XmlPath { get; set; }
        /// <summary>
        /// XML-path типа технической документации для земельного участка
        /// </summary>
        [XmlElement("ParcelTechDocumentationType_XmlPath")]
        public string ParcelTechDocumentationType_XmlPath { get; set; }
        /// <summary>
        /// XML-path информации о территориальной зоне
        /// </summary>
        [XmlElement("TerritorialZoneInfo_XmlPath")]
        public string TerritorialZoneInfo_XmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы территориальной зоны
        /// </summary>
        [XmlElement("TerritorialZoneInfo_XmlPathToGeometry")]
        public string TerritorialZoneInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// XML-path информации о кадастровом районе
        /// </summary>
        [XmlElement("CadastralZoneInfo_XmlPath")]
        public string CadastralZoneInfo_XmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы кадастрового района
        /// </summary>
        [XmlElement("CadastralZoneInfo_XmlPathToGeometry")]
        public string CadastralZoneInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// XML-path информации о кадастровом кварталеx
        /// </summary>
        [XmlElement("CadastralQuarterInfo_XmlPath")]
        public string CadastralQuarterInfo_XmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы кадастрового квартала
        /// </summary>
        [XmlElement("CadastralQuarterInfo_XmlPathToGeometry")]
        public string CadastralQuarterInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// Относительный XML-path информации о кадастровом квартале.
        /// </summary>
        [XmlElement("CadastralQuarterInfo_RelativeXmlPath")]
        public string CadastralQuarterInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path информации о земельном участке
        /// </summary>
        [XmlElement("ParcelInfo_XmlPath")]
        public string ParcelInfo_XmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы земельного участка
        /// </summary>
        [XmlElement("ParcelInfo_XmlPathToGeometry")]
        public string ParcelInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// Относительный XML-path информации о земельном участке.
        /// </summary>
        [XmlElement("ParcelInfo_RelativeXmlPath")]
        public string ParcelInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path типа технической документации для информации о земельном участке
        /// </summary>
        [XmlElement("ParcelInfo_TechDocumentationType_XmlPath")]
        public string ParcelInfo_TechDocumentationType_XmlPath { get; set; }
        /// <summary>
        /// XML-path метрической информации о земельном участке
        /// </summary>
        [XmlElement("ParcelInfo_MetricInfo_XmlPath")]
        public string ParcelInfo_MetricInfo_XmlPath { get; set; }
        /// <summary>
        /// Относительный XML-path informtion о ссуды.
        /// </summary>
        [XmlElement("LeaseInfo_RelativeXmlPath")]
        public string LeaseInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы ссуды
        /// </summary>
        [XmlElement("LeaseInfo_XmlPathToGeometry")]
        public string LeaseInfo_XmlPathToGeometry { get; set; }
         /// <summary>
        /// Относительный XML-path informtion о субссуде.
        /// </summary>
        [XmlElement("SubleaseInfo_RelativeXmlPath")]
        public string SubleaseInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы субссуды
        /// </summary>
        [XmlElement("SubleaseInfo_XmlPathToGeometry")]
        public string SubleaseInfo_XmlPathToGeometry { get; set; }
         /// <summary>
        /// Относительный XML-path informtion об ограничениях.
        /// </summary>
        [XmlElement("RestrictionInfo_RelativeXmlPath")]
        public string RestrictionInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы ограничений
        /// </summary>
        [XmlElement("RestrictionInfo_XmlPathToGeometry")]
        public string RestrictionInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// Относительный XML-path informtion об землевладении.
        /// </summary>
        [XmlElement("LandParcelInfo_RelativeXmlPath")]
        public string LandParcelInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы землевладения
        /// </summary>
        [XmlElement("LandParcelInfo_XmlPathToGeometry")]
        public string LandParcelInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// Относительный XML-path informtion об смежной части.
        /// </summary>
        [XmlElement("AdjacentUnitInfo_RelativeXmlPath")]
        public string AdjacentUnitInfo_RelativeXmlPath { get; set; }
        /// <summary>
        /// XML-path геометрической границы смежной части
        /// </summary>
        [XmlElement("AdjacentUnitInfo_XmlPathToGeometry")]
        public string AdjacentUnitInfo_XmlPathToGeometry { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Точка
        /// </summary>
        [XmlElement("PointLayerName")]
        public string PointLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Точка
        /// </summary>
        [XmlElement("PointLayerDescription")]
        public string PointLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Полилиния
        /// </summary>
        [XmlElement("PolylineLayerName")]
        public string PolylineLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Полилиния
        /// </summary>
        [XmlElement("PolylineLayerDescription")]
        public string PolylineLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Территориальная зона
        /// </summary>
        [XmlElement("TerritorialZoneLayerName")]
        public string TerritorialZoneLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Территориальная зона
        /// </summary>
        [XmlElement("TerritorialZoneLayerDescription")]
        public string TerritorialZoneLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Кадастровый район
        /// </summary>
        [XmlElement("CadastralZoneLayerName")]
        public string CadastralZoneLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Кадастровый район
        /// </summary>
        [XmlElement("CadastralZoneLayerDescription")]
        public string CadastralZoneLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Кадастровый квартал
        /// </summary>
        [XmlElement("CadastralQuarterLayerName")]
        public string CadastralQuarterLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Кадастровый квартал
        /// </summary>
        [XmlElement("CadastralQuarterLayerDescription")]
        public string CadastralQuarterLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - Земельный участок
        /// </summary>
        [XmlElement("ParcelLayerName")]
        public string ParcelLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Земельный участок
        /// </summary>
        [XmlElement("ParcelLayerDescription")]
        public string ParcelLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - ссуды
        /// </summary>
        [XmlElement("LeaseLayerName")]
        public string LeaseLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - ссуды
        /// </summary>
        [XmlElement("LeaseLayerDescription")]
        public string LeaseLayerDescription { get; set; }
        /// <summary>
        /// Наименование layer в формате GML - субссуды
        /// </summary>
        [XmlElement("SubleaseLayerName")]
        public string SubleaseLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - субссуды
        /// </summary>
        [XmlElement("SubleaseLayerDescription")]
        public string SubleaseLayerDescription { get; set; }
         /// <summary>
        /// Наименование layer в формате GML - Ограничения
        /// </summary>
        [XmlElement("RestrictionLayerName")]
        public string RestrictionLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Ограничения
        /// </summary>
        [XmlElement("RestrictionLayerDescription")]
        public string RestrictionLayerDescription { get; set; }
         /// <summary>
        /// Наименование layer в формате GML - Землевладения
        /// </summary>
        [XmlElement("LandParcelLayerName")]
        public string LandParcelLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - Землевладения
        /// </summary>
        [XmlElement("LandParcelLayerDescription")]
        public string LandParcelLayerDescription { get; set; }
         /// <summary>
        /// Наименование layer в формате GML - смежной части
        /// </summary>
        [XmlElement("AdjacentUnitLayerName")]
        public string AdjacentUnitLayerName { get; set; }
        /// <summary>
        /// Описание layer в формате GML - смежной части
        /// </summary>
        [XmlElement("AdjacentUnitLayerDescription")]
        public string AdjacentUnitLayerDescription { get; set; }
        /// <summary>
        /// Список схем данных для xml файлов различного типа
        /// </summary>
        [XmlElement("ListXSD")]
        public XSDList ListXSD { get; set; }

        /// <summary>
        /// Static state shared by the whole process, filled once by the static constructor.
        /// </summary>
        private static XmlProcessingConfig _commonConfig;
        private static StringBuilder _reportConfigLoading;
        private static bool _isConfigLoaded = false;

        public static StringBuilder ReportConfigLoading
        {
            get
            {
                return _reportConfigLoading;
            }
            set
            {
                _reportConfigLoading = value;
            }
        }

        public static bool IsConfigLoaded
        {
            get
            {
                return _isConfigLoaded;
            }
            // The setter lets callers mark the configuration loaded after assigning CommonConfig
            // themselves.
            set
            {
                _isConfigLoaded = value;
            }
        }

        /// <summary>
        /// Конфигурация параметров запуска экспорта данных с xml
        /// </summary>
        public static XmlProcessingConfig CommonConfig
        {
            get { return _commonConfig; }
            set { _commonConfig = value; }
        }
        /// <summary>
        /// Runs on first use of the type; a failed load leaves CommonConfig null and IsConfigLoaded
        /// false, with the reasons in ReportConfigLoading.
        /// </summary>
        static XmlProcessingConfig()
        {
            // The null check is needed because an assembly with no resources returns true without
            // setting _commonConfig.
            if (LoadXmlProcessingConfig(ref _reportConfigLoading))
            {
                if (_commonConfig != null)
                    _isConfigLoaded = true;
            }
        }
        /// <summary>
        /// Загрузка конфигурационного файла из ресурсов сборки
        /// </summary>
        /// <param name="report">Отчет о результатах загрузки конфигурационного файла</param>
        /// <returns>true - конфигурация загружена; false - ошибка при загрузке конфигурации</returns>
        public static bool LoadXmlProcessingConfig(ref StringBuilder report)
        {
            // The report is created on demand, so ReportConfigLoading is never null after the
            // static constructor.
            if (report == null)
                report = new StringBuilder();
            bool isCreated = true;
            XmlReader reader = null;
            // читаем данные загружаемого конфигурационного файла, проверяем загружаются ли все ресурсы
            try
            {
                Assembly assembly = Assembly.GetAssembly(typeof(XmlProcessingConfig));
                string[] resNames = assembly.GetManifestResourceNames();
                // With no manifest resources at all the method returns true and reports nothing.
                if (resNames.GetLength(0) > 0)
                {
                    // The name is the default namespace plus the file name; renaming the namespace
                    // or moving the file breaks the lookup.
                    string resCheck = "XmlProcessing.XmlProcessingConfig.xml";
                    int i = 0;
                    for (; i < resNames.GetLength(0); i++)
                    {
                        if (resNames[i] == resCheck)
                        {
                            using (System.IO.Stream stream = assembly.GetManifestResourceStream(resNames[i]))
                            {
                                reader = XmlReader.Create(stream);
                                XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlProcessingConfig));
                                _commonConfig = (XmlProcessingConfig)xmlSerializer.Deserialize(reader);
                                // Breaks before i is incremented, so i equal to the array length
                                // below means the resource was not found.
                                break;
                            }
                        }
                    }
                    if (i == resNames.GetLength(0))
                    {
                        isCreated = false;
                        // добавить в отчет текст ошибки
                        report.Append(String.Format("\r\nПомилка завантаження файлу конфігурації перевірки xml файлів: ресурс '{0}' не знайдено.", resCheck));
                    }
                }
            }
            catch (Exception ex)
            {
                isCreated = false;
                // Writes the whole exception chain, because XmlSerializer errors often put the
                // real cause in an InnerException.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        report.Append(String.Format("\r\nException: '{0}'", e.Message));
                    }
                    else
                    {
                        report.Append(String.Format("\r\nInnerException: '{0}'", e.Message));
                    }
                }

            }
            finally
            {
                // The reader is closed here, and the stream is disposed by the using block.
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return isCreated;
        }

        /// <summary>
        /// These lookups return null when the configuration has no ListXSD section.
        /// </summary>
        public XSDItem GetXSDItem(XSDType typeXSD)
        {
            if (ListXSD != null)
            {
                return ListXSD.GetXSDItem(typeXSD);
            }
            return null;
        }
        public XSDItem GetXSDItem(string techDocumentationTypes)
        {
            if (ListXSD != null)
            {
                return ListXSD.GetXSDItem(techDocumentationTypes);
            }
            return null;
        }
        public XSDItem GetXSDItem(string techDocumentationTypes, bool multipleMetric)
        {
            if (ListXSD != null)
            {
                return ListXSD.GetXSDItem(techDocumentationTypes, multipleMetric);
            }
            return null;
        }
    }
}
