using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace IN4Processing
{
    /// <summary>
    /// Класс, описывающий модель IN4 
    /// </summary>
    [XmlRoot("In4Model")]
    public class In4Model : In4ModelEntity, IPostLoading, IXmlLoading
    {
        #region работа с базовой моделью IN4 из xml-файла в формате "geometrikus"
        /// <summary>
        /// Базовя модль IN4 из xml-файла в формате "geometrikus"
        /// </summary>
        private static In4Model _baseModel;
        /// <summary>
        /// Отчет о произошедших сценариях обработки данных
        /// </summary>
        private static StringBuilder _reportBaseModelLoading;
        /// <summary>
        /// Признак того, что базовая модель успешно загружена
        /// </summary>
        private static bool _isBaseModelLoaded;

        /// <summary>
        /// Статический конструктор. Инициализация базовой модели IN4.
        /// </summary>
        static In4Model()
        {
            // Runs once per AppDomain on first use of In4Model. An exception here makes every
            // later use throw TypeInitializationException.
            _baseModel = XmlLoader.LoadFromAssemblyObject<In4Model>("IN4Processing.In4Model.xml", ref _reportBaseModelLoading);
            if (_baseModel != null)
            {
                _isBaseModelLoaded = true;
                _baseModel.IsModelLoaded = true;
                _baseModel.ReportModelLoading = new System.Text.StringBuilder();
                // Assumes the loader left the report non-null whenever it returned a model.
                _baseModel.ReportModelLoading.Append(_reportBaseModelLoading.ToString());
            }
        }

        /// <summary>
        /// Свойство. Базовое модель.
        /// </summary>
        public static In4Model BaseModel
        {
            get { return _baseModel; }
        }

        /// <summary>
        /// Свойство. Отчет о произошедших сценариях обработки данных
        /// </summary>
        public static StringBuilder ReportBaseModelLoading
        {
            get { return _reportBaseModelLoading; }
            set { _reportBaseModelLoading = value; }
        }

        /// <summary>
        /// Свойство. Признак того, что базовая модель успешно загружена
        /// </summary>
        public static bool IsBaseModelLoaded
        {
            get { return _isBaseModelLoaded; }
        }
        #endregion

        #region Работа с моделью из *.xml файла
        /// <summary>
        /// Загрузка модели из указанного файла
        /// </summary>
        /// <param name="fileName">Путь к файлу с моделью</param>
        /// <param name="report">Отчет о произошедших сценариях обработки данных</param>
        /// <returns>Модель</returns>
        public static In4Model LoadModel(string fileName, ref StringBuilder report)
        {
            In4Model iM = XmlLoader.LoadObject<In4Model>(fileName, ref report);
            if (iM != null)
            {
                iM.IsModelLoaded = true;
                iM.ReportModelLoading = new StringBuilder();
                // Assumes report is non-null after the load when a model was returned.
                iM.ReportModelLoading.Append(report.ToString());
            }
            return iM;
        }

        /// <summary>
        /// Запись модели в файл
        /// </summary>
        /// <param name="model">Модель</param>
        /// <param name="fileName">Путь к файлу с моделью</param>
        /// <param name="report">Отчет о произошедших сценариях обработки данных</param>
        /// <returns>Признак успешности выполнения функции</returns>
        public static bool SaveModel(In4Model model, string fileName, ref StringBuilder report)
        {
            return XmlLoader.SaveObject<In4Model>(model, fileName, ref report);
        }
        #endregion

        /// <summary>
        /// Признак готовности модели
        /// </summary>
        private bool _isModelLoaded;
        /// <summary>
        /// Отчет о произошедших сценариях обработки данных
        /// </summary>
        private StringBuilder _reportModelLoading;

        /// <summary>
        /// Разделитель
        /// </summary>
        private string _delimiter = ",";
        /// <summary>
        /// Заголовок кадастрового квартала
        /// </summary>
        private string _cadastralZoneHeader = "BR";
        /// <summary>
        /// Заголовок кадастрового округа
        /// </summary>
        private string _cadastralQuarterHeader = "BL";
        /// <summary>
        /// Заголовок земельного участка
        /// </summary>
        private string _parcelHeader = "SR";
        /// <summary>
        /// Заголовок части контура земельного участка
        /// </summary>
        private string _landParcelHeader = "CL";
        /// <summary>
        /// Заголовок смежного земельного участка
        /// </summary>
        private string _adjacentUnitHeader = "NB";
        /// <summary>
        /// Заголовок точки
        /// </summary>
        private string _pointHeader = "N";
        /// <summary>
        /// Заголовок линии
        /// </summary>
        private string _polylineHeader = "POLYLINE";

        /// <summary>
        /// Список проекцый данных
        /// </summary>
        private List<DataProjection> projections = ListDataProjections.DataProjections.Projections;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public In4Model()
        {
        }

        /// <summary>
        /// Деструктор класса
        /// </summary>
        ~In4Model()
        {
        }

        /// <summary>
        /// Свойство. Признак готовности модели
        /// </summary>
        public bool IsModelLoaded
        {
            get { return _isModelLoaded; }
            set { _isModelLoaded = value; }
        }

        /// <summary>
        /// Свойство. Отчет о произошедших сценариях обработки данных
        /// </summary>
        public StringBuilder ReportModelLoading
        {
            get { return _reportModelLoading; }
            set { _reportModelLoading = value; }
        }
        
        /// <summary>
        /// Свойство. Разделитель.
        /// </summary>
        [XmlElement("Delimiter")]
        public string Delimiter
        {
            get { return _delimiter; }
            set { _delimiter = value; }
        }

        /// <summary>
        /// Свойство. Заголовок кадастрового квартала
        /// </summary>
        [XmlElement("CadastralZoneHeader")]
        public string CadastralZoneHeader
        {
            get { return _cadastralZoneHeader; }
            set { _cadastralZoneHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок кадастрового округа
        /// </summary>
        [XmlElement("CadastralQuarterHeader")]
        public string CadastralQuarterHeader
        {
            get { return _cadastralQuarterHeader; }
            set { _cadastralQuarterHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок земельного участка
        /// </summary>
        [XmlElement("ParcelHeader")]
        public string ParcelHeader
        {
            get { return _parcelHeader; }
            set { _parcelHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок части контура земельного участка
        /// </summary>
        [XmlElement("LandParcelHeader")]
        public string LandParcelHeader
        {
            get { return _landParcelHeader; }
            set { _landParcelHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок смежного земельного участка
        /// </summary>
        [XmlElement("AdjacentUnitHeader")]
        public string AdjacentUnitHeader
        {
            get { return _adjacentUnitHeader; }
            set { _adjacentUnitHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок точки
        /// </summary>
        [XmlElement("PointHeader")]
        public string PointHeader
        {
            get { return _pointHeader; }
            set { _pointHeader = value; }
        }

        /// <summary>
        /// Свойство. Заголовок линии
        /// </summary>
        [XmlElement("PolylineHeader")]
        public string PolylineHeader
        {
            get { return _polylineHeader; }
            set { _polylineHeader = value; }
        }

        /// <summary>
        /// Свойство. Список проекцый данных
        /// </summary>
        [XmlIgnore]
        public List<DataProjection> Projections
        {
            get { return projections; }
        }

        /// <summary>
        /// Список объектов моделей данных
        /// </summary>
        private List<In4ModelObject> _listObjectModels;

        /// <summary>
        /// Список словарей 
        /// </summary>
        private List<In4Dictionary> _listDictionaries;

        /// <summary>
        /// Список дополнительных правил обработки моделей
        /// </summary>
        private List<In4Rule> _listRules;

        /// <summary>
        /// Свойство. Список объектов моделей данных
        /// </summary>
        [XmlArray("In4Objects")]
        public List<In4ModelObject> ObjectModels
        {
            get { return _listObjectModels; }
            set { _listObjectModels = value; }
        }

        /// <summary>
        /// Свойство. Список словарей 
        /// </summary>
        [XmlArray("Dictionaries")]
        public List<In4Dictionary> Dictionaries
        {
            get { return _listDictionaries; }
            set { _listDictionaries = value; }
        }

        /// <summary>
        /// Свойство. Список дополнительных правил обработки моделей
        /// </summary>
        [XmlArray("Rules")]
        public List<In4Rule> Rules
        {
            get { return _listRules; }
            set { _listRules = value; }
        }

        /// <summary>
        /// Функция получения объекта модели данных
        /// </summary>
        /// <param name="nameIn4Object">Условное обозначение искомой модели</param>
        /// <returns>Искомая модель</returns>
        public In4ModelObject GetObjectModel(string nameIn4Object)
        {
            if (_listObjectModels != null)
            {
                for (int i = 0; i < _listObjectModels.Count; i++)
                {
                    if (_listObjectModels[i].Name == nameIn4Object)
                    {
                        return _listObjectModels[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Функция получения словаря 
        /// </summary>
        /// <param name="nameDictionary">Условное обозначение искомого словаря</param>
        /// <returns>Искомый словарь</returns>
        public In4Dictionary GetDictionary(string nameDictionary)
        {
            if (_listDictionaries != null)
            {
                for (int i = 0; i < _listDictionaries.Count; i++)
                {
                    if (_listDictionaries[i].Name == nameDictionary)
                    {
                        return _listDictionaries[i];
                    }
                }
            }
            return null; // not found
        }

        /// <summary>
        /// Функция обработка записей после загрузки ссылок
        /// </summary>
        /// <param name="report">Отчет о произошедших сценариях обработки данных</param>
        /// <returns>Признак успешности выполнения функции</returns>
        public bool PostLoading(ref StringBuilder report)
        {
            if (report == null)
            {
                report = new StringBuilder();
            }
            bool retVal = true;
            // process lists of dictionaries
            if (_listDictionaries != null)
            {
                for (int i = 0; i < _listDictionaries.Count; i++)
                {
                    // The link comes before the null check in the condition, so a null entry
                    // in the list throws here.
                    AddChildEntity(_listDictionaries[i]);
                    if (_listDictionaries[i] != null && _listDictionaries[i].Name != null && _listDictionaries[i].Name.Length > 0 &&
                        (_listDictionaries[i].Items == null || (_listDictionaries[i].Items != null && _listDictionaries[i].Items.Count == 0)))
                    {
                        In4Dictionaries.IDictionaryLoader loader = In4Dictionaries.DictionaryFactory.GetLoader(_listDictionaries[i]);
                        if (loader != null)
                        {
                            In4Dictionary dictItems = loader.Load(_listDictionaries[i].Name, ref report);
                            if (dictItems != null)
                            {
                                _listDictionaries[i].SetItems(dictItems);
                            }
                            else
                            {
                                retVal = false;
                            }
                        }
                    }
                }
            }
            ////
            // main process of model
            ////
            if (_listObjectModels != null)
            {
                // Processing does not stop on the first error. Each failure clears retVal and adds
                // to the report, so all problems are reported in one pass.
                for (int i = 0; i < _listObjectModels.Count; i++)
                {
                    AddChildEntity(_listObjectModels[i]);
                    if (!_listObjectModels[i].PostLoading(ref report))
                    {
                        retVal = false;
                    }
                    if (_listObjectModels[i].ParentName != null && _listObjectModels[i].ParentName.Length > 0)
                    {
                        // у объекта есть ссылка на родительский объект
                        In4ModelObject parMod = GetObjectModel(_listObjectModels[i].ParentName);
                        if (parMod != null)
                        {
                            _listObjectModels[i].Parent = parMod;
                        }
                        else
                        {
                            retVal = false;
                            report.AppendLine(string.Format(Resource.Object_descripton_error_0_parent_object_1_not_found_in_common_list_of_objects, _listObjectModels[i].Name, _listObjectModels[i].ParentName));
                        }
                    }
                    if (_listObjectModels[i].ChildObjectNames != null)
                    {
                        for (int j = 0; j < _listObjectModels[i].ChildObjectNames.Count; j++)
                        {
                            In4ModelObject childMod = GetObjectModel(_listObjectModels[i].ChildObjectNames[j]);
                            if (childMod != null)
                            {
                                if (_listObjectModels[i].ChildObjects == null)
                                {
                                    // Children are appended and never cleared first, so calling
                                    // PostLoading twice adds each child twice.
                                    _listObjectModels[i].ChildObjects = new List<In4ModelObject>();
                                }
                                _listObjectModels[i].ChildObjects.Add(childMod);
                            }
                            else
                            {
                                retVal = false;
                                report.AppendLine(string.Format(Resource.Error_descripton_of_object_0_child_object_1_not_found_in_common_list_of_objects, _listObjectModels[i].Name, _listObjectModels[i].ChildObjectNames[j]));
                            }
                        }
                    }
                }
            }
            // Rules run after all objects have been linked to their parents and children, because
            // rules take the whole model as input.
            if (_listRules != null) // rules have to be processed after processing models
            {
                for (int i = 0; i < _listRules.Count; i++)
                {
                    if (!_listRules[i].PostLoading(this, ref report))
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Функция формирования текущей модели, полученной по строкам входного файла
        /// </summary>
        /// <param name="line">Строка из входного файла, по которой сформированная текущая модель</param>
        /// <param name="previousObject">Модель предыдущего объекта</param>
        /// <param name="currentEntity">Результат - текущая модель</param>
        /// <returns>Признак успешности выполнения функции</returns>
        public bool GetCurrentObj(string line, In4ModelObject previousObject, ref In4ModelEntity currentEntity)
        {
            // сначала правила для более близкого к объекту модели
            if (previousObject != null && previousObject.GetCurrentObj(line, previousObject, ref currentEntity))
            {
                return true;
            }
            else if (ObjectModels != null)
            {
                for (int i = 0; i < ObjectModels.Count; i++)
                {
                    if (ObjectModels[i].GetCurrentObj(line, previousObject, ref currentEntity))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
