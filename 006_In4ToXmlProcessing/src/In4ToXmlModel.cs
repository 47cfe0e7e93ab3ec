/*
 * Converts parsed in4 data into an XDocument using a mapping model that is deserialized from the
 * embedded resource In4ToXmlProcessing.In4ToXmlModel.xml. After deserialization, PostLoading
 * attaches an in4 format model and registers every object model as a child entity; the static
 * constructor does this once for a shared base instance against IN4Processing.In4Model.BaseModel.
 * Before writing data, the object models are bound to an XML schema, and the last bound schema set
 * is remembered so that rebinding happens only when a different set arrives. Conversion then runs
 * in a fixed order, with each stage running only if the earlier ones succeeded: non-point objects,
 * the deferred In4ToXmlDataItem insertions collected during that pass, points, and finally
 * polylines. The load, save and convert methods catch exceptions and append their messages to a
 * text report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Linq;

using RALTAZO.DataProcessing;

namespace In4ToXmlProcessing
{
    // описання моделі переходу з in4 на xml
    [XmlRoot("In4ToXmlModel")]
    public class In4ToXmlModel : In4ToXmlModelEntity
    {
        // базова модель
        private static In4ToXmlModel _baseIn4ToXmlModel;
        // результат завантаження базової моделі
        private static StringBuilder _reportIn4ToXmlModelLoading;
        // чи була завантажена базова модель
        private static bool _isIn4ToXmlModelLoaded;

        // описання об"єктів з in4
        private List<In4ToXmlModelObject> _listObjectModels;

        // чи була завантажена модель
        private bool _isModelLoaded;
        // результат завантаження моделі
        private StringBuilder _reportModelLoading;

        // SchemaSet, з яким останній раз було пов"язано модель in4 для завантаження в Xml
        private XmlSchemaSet lastConnectedChemaSet;
        // lock для SchemaSet, з яким останній раз було пов"язано модель in4 для завантаження в Xml
        private static readonly Object lockConnectedChemaSet;

        /// <summary>
        /// Runs once when the type is initialized. It clears the shared state and loads the base
        /// mapping model. The loaded flag is set only when LoadStaticModel reports success, while
        /// its report text is kept either way.
        /// </summary>
        static In4ToXmlModel()
        {
            _baseIn4ToXmlModel = null;
            _reportIn4ToXmlModelLoading = null;
            _isIn4ToXmlModelLoaded = false;
            lockConnectedChemaSet = new Object();

            // LoadStaticModel writes straight into _baseIn4ToXmlModel through its out parameter.
            // As a result, BaseIn4ToXmlModel can hold a deserialized model even when this call
            // returns false, for example after PostLoading fails.
            if (LoadStaticModel(out _reportIn4ToXmlModelLoading))
                _isIn4ToXmlModelLoaded = true;
        }

        /// <summary>
        /// Статична модель
        /// </summary>
        public static In4ToXmlModel BaseIn4ToXmlModel
        {
            get
            {
                return _baseIn4ToXmlModel;
            }
        }

        /// <summary>
        /// Результат завантаження статичної моделі 
        /// </summary>
        public static StringBuilder ReportIn4ToXmlModelLoading
        {
            get
            {
                return _reportIn4ToXmlModelLoading;
            }
            set
            {
                _reportIn4ToXmlModelLoading = value;
            }
        }

        /// <summary>
        /// Чи була завантажена статична модель 
        /// </summary>
        public static bool IsIn4ToXmlModelLoaded
        {
            // Reflects only the load done by the static constructor. A later call to
            // LoadStaticModel does not change this flag.
            get
            {
                return _isIn4ToXmlModelLoaded;
            }
        }

        /// <summary>
        /// Створити модель
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public static In4ToXmlModel CreateIn4ToXmlModel(out StringBuilder report)
        {
            // Returns null when the resource was not found or could not be deserialized. Otherwise
            // the model is returned even if its post-processing failed, and its IsModelLoaded
            // property tells the two cases apart.
            In4ToXmlModel in4ToXmlModel = null;
            LoadModel(out in4ToXmlModel, out report);
            return in4ToXmlModel;
        }

        /// <summary>
        /// Створити модель
        /// </summary>
        /// <param name="in4Model"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public static In4ToXmlModel CreateIn4ToXmlModel(IN4Processing.In4Model in4Model, out StringBuilder report)
        {
            In4ToXmlModel in4ToXmlModel = null;
            LoadModel(in4Model, out in4ToXmlModel, out report);
            return in4ToXmlModel;
        }

        /// <summary>
        /// Завантажити статичну модель
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public static bool LoadStaticModel(out StringBuilder report)
        {
            // Reloading replaces the shared base model for every user of BaseIn4ToXmlModel.
            return LoadModel(out _baseIn4ToXmlModel, out report);
        }

        /// <summary>
        /// Завантажити модель
        /// </summary>
        /// <param name="in4ToXmlModel"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public static bool LoadModel(out In4ToXmlModel in4ToXmlModel, out StringBuilder report)
        {
            // Binds the new mapping model to the shared base in4 format model.
            return LoadModel(IN4Processing.In4Model.BaseModel, out in4ToXmlModel, out report);
        }

        /// <summary>
        /// Завантажити модель
        /// </summary>
        /// <param name="in4Model"></param>
        /// <param name="in4ToXmlModel"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public static bool LoadModel(IN4Processing.In4Model in4Model, out In4ToXmlModel in4ToXmlModel, out StringBuilder report)
        {
            // result starts true and is cleared by a missing resource, a failed PostLoading or any
            // caught exception.
            bool result = true;
            in4ToXmlModel = null;
            report = new StringBuilder();
            XmlReader xmlReader = null;
            try
            {
                // Resource names are compared for exact equality, so any difference in case or
                // prefix makes the resource count as missing.
                string[] resourceNames = Assembly.GetAssembly(typeof(In4ToXmlModel)).GetManifestResourceNames();
                if (resourceNames.GetLength(0) > 0)
                {
                    string inResourceName = @"In4ToXmlProcessing.In4ToXmlModel.xml";
                    int i = 0;
                    for (; i < resourceNames.GetLength(0); i++)
                    {
                        if (resourceNames[i] == inResourceName)
                        {
                            using (System.IO.Stream stream = Assembly.GetAssembly(typeof(In4ToXmlModel)).GetManifestResourceStream(resourceNames[i]))
                            {
                                xmlReader = XmlReader.Create(stream);
                                XmlSerializer serializer = new XmlSerializer(typeof(In4ToXmlModel));
                                // Deserialization only builds the object tree. PostLoading then
                                // attaches in4Model and links the children, and a failure there
                                // lowers result without discarding the model.
                                in4ToXmlModel = (In4ToXmlModel)serializer.Deserialize(xmlReader);
                                result = in4ToXmlModel.PostLoading(in4Model, ref report);
                                // Leaving the loop through break keeps i below the array length,
                                // which the not-found check below relies on. Leaving the using
                                // block also disposes the stream.
                                break;
                            }
                        }
                    }
                    // i reaches the array length only when every name was compared without a
                    // match.
                    if (i == resourceNames.GetLength(0))
                    {
                        result = false;
                        report.Append(string.Format("\r\nПомилка завантаження файлу опису формату in4: ресурс '{0}' не знайдено.", inResourceName));
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                // Walks the exception chain. For example, a serializer error that wraps a parse
                // error produces one 'Exception' line followed by one 'InnerException' line.
                for (Exception ex1 = ex; ex1 != null; ex1 = ex1.InnerException)
                {
                    if (ex1 == ex)
                        report.Append(string.Format("\r\nException: '{0}'", ex1.Message));
                    else
                        report.Append(string.Format("\r\nInnerException: '{0}'", ex1.Message));
                }
            }
            finally
            {
                // The reader is closed on both the success and the failure path; the underlying
                // stream is disposed by the using block.
                if (xmlReader != null)
                    xmlReader.Close();
            }
            if (in4ToXmlModel != null)
            {
                // The model gets its own copy of the report text, so anything the caller later
                // appends to report does not change ReportModelLoading.
                in4ToXmlModel.IsModelLoaded = result;
                in4ToXmlModel.ReportModelLoading = new StringBuilder();
                in4ToXmlModel.ReportModelLoading.Append(report.ToString());
            }
            return result;
        }

        /// <summary>
        /// Зберегти модель в файл
        /// </summary>
        /// <param name="in4ToXmlModel"></param>
        /// <param name="fileName"></param>
        /// <param name="report"></param>
        public static void SaveModel(In4ToXmlModel in4ToXmlModel, string fileName, ref StringBuilder report)
        {
            // A null report is replaced with a new instance so that errors can still be recorded;
            // the caller receives that instance through ref.
            if (report == null)
                report = new StringBuilder();
            XmlWriter xmlWriter = null;
            try
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriter = XmlWriter.Create(fileName, xmlWriterSettings);
                XmlSerializer serializer = new XmlSerializer(typeof(In4ToXmlModel));
                // Failures such as an unwritable path are appended to report and are not rethrown.
                // The caller must inspect report to detect them.
                serializer.Serialize(xmlWriter, in4ToXmlModel);
            }
            catch (Exception ex)
            {
                for (Exception ex1 = ex; ex1 != null; ex1 = ex1.InnerException)
                {
                    if (ex1 == ex)
                        report.Append(string.Format("\r\nException: '{0}'", ex1.Message));
                    else
                        report.Append(string.Format("\r\nInnerException: '{0}'", ex1.Message));
                }
            }
            finally
            {
                if (xmlWriter != null)
                    xmlWriter.Close();
            }
        }


        // розділювач елементів у файлі in4
        private string _delimiter = ",";
        // заголовок кадастрової зони у файлі in4
        private string _cadastralZoneHeader = "BR";
        // заголовок кадастрового кварталу у файлі in4
        private string _cadastralQuarterHeader = "BL";
        // заголовок земельної ділянки у файлі in4
        private string _parcelHeader = "SR";
        // заголовок ланки границі в межах яких земельна ділянка має спільні ділянки границь інших земельних ділянок у файлі in4
        private string _landParcelHeader = "CL";
        // заголовок сусідньої земельної ділянки у файлі in4
        private string _adjacentUnitHeader = "NB";
        // заголовок точки у файлі in4
        private string _pointHeader = "N";
        // заголовок полілінії у файлі in4
        private string _polylineHeader = "POLYLINE";

        // конструктор за замовчанням
        public In4ToXmlModel()
        {
        }

        /// <summary>
        /// Чи була завантажена модель
        /// </summary>
        public bool IsModelLoaded
        {
            get
            {
                return _isModelLoaded;
            }
            set
            {
                // LoadModel sets this to its overall result. A value of false on a model that
                // exists means deserialization worked but a later step failed.
                _isModelLoaded = value;
            }
        }
        /// <summary>
        /// Результат завантаження моделі 
        /// </summary>
        public StringBuilder ReportModelLoading
        {
            get
            {
                return _reportModelLoading;
            }
            set
            {
                _reportModelLoading = value;
            }
        }

        /// <summary>
        /// Розділювач елементів у файлі in4
        /// </summary>
        [XmlElement("Delimiter")]
        public string Delimiter
        {
            get
            {
                // Like every header property below, the initial value (',' here) stays in effect
                // when the deserialized XML leaves out the matching element, because the
                // serializer builds the object through the default constructor.
                return _delimiter;
            }
            set
            {
                _delimiter = value;
            }
        }
        /// <summary>
        /// Заголовок кадастрової зони у файлі in4
        /// </summary>
        [XmlElement("CadastralZoneHeader")]
        public string CadastralZoneHeader
        {
            get
            {
                return _cadastralZoneHeader;
            }
            set
            {
                _cadastralZoneHeader = value;
            }
        }
        /// <summary>
        /// Заголовок кадастрового кварталу у файлі in4
        /// </summary>
        [XmlElement("CadastralQuarterHeader")]
        public string CadastralQuarterHeader
        {
            get
            {
                return _cadastralQuarterHeader;
            }
            set
            {
                _cadastralQuarterHeader = value;
            }
        }
        /// <summary>
        /// Заголовок земельної ділянки у файлі in4
        /// </summary>
        [XmlElement("ParcelHeader")]
        public string ParcelHeader
        {
            get
            {
                return _parcelHeader;
            }
            set
            {
                _parcelHeader = value;
            }
        }
        /// <summary>
        /// Заголовок ланки границі в межах яких земельна ділянка має спільні ділянки границь інших земельних ділянок у файлі in4
        /// </summary>
        [XmlElement("LandParcelHeader")]
        public string LandParcelHeader
        {
            get
            {
                return _landParcelHeader;
            }
            set
            {
                _landParcelHeader = value;
            }
        }
        /// <summary>
        /// Заголовок сусідньої земельної ділянки у файлі in4
        /// </summary>
        [XmlElement("AdjacentUnitHeader")]
        public string AdjacentUnitHeader
        {
            get
            {
                return _adjacentUnitHeader;
            }
            set
            {
                _adjacentUnitHeader = value;
            }
        }
        /// <summary>
        /// Заголовок точки у файлі in4
        /// </summary>
        [XmlElement("PointHeader")]
        public string PointHeader
        {
            get
            {
                return _pointHeader;
            }
            set
            {
                _pointHeader = value;
            }
        }
        /// <summary>
        /// Заголовок полілінії у файлі in4
        /// </summary>
        [XmlElement("PolylineHeader")]
        public string PolylineHeader
        {
            get
            {
                return _polylineHeader;
            }
            set
            {
                _polylineHeader = value;
            }
        }

        /// <summary>
        /// Описання об"єктів з in4
        /// </summary>
        [XmlArray("In4Objects")]
        public List<In4ToXmlModelObject> ObjectModels
        {
            get
            {
                // Stays null when the XML has no In4Objects element, and each method in this class
                // that reads the list checks for that.
                return _listObjectModels;
            }
            set
            {
                _listObjectModels = value;
            }
        }

        /// <summary>
        /// Отримати XmlPath елемента
        /// </summary>
        /// <param name="nameObjectModel"></param>
        /// <returns></returns>
        public string GetObjectModelXmlPath(string nameObjectModel)
        {
            // A name with no model produces an empty string rather than null.
            StringBuilder xmlPath = new StringBuilder();
            In4ToXmlModelObject objectModel = GetObjectModel(nameObjectModel);
            if (objectModel != null)
                xmlPath.Append(objectModel.FullXmlPath);
            return xmlPath.ToString();
        }
        /// <summary>
        /// Отримати XmlPath елемента для геометрії
        /// </summary>
        /// <param name="nameObjectModel"></param>
        /// <returns></returns>
        public string GetObjectModelXmlPathForGeometry(string nameObjectModel)
        {
            StringBuilder xmlPath = new StringBuilder();
            In4ToXmlModelObject objectModel = GetObjectModel(nameObjectModel);
            if (objectModel != null)
            {
                xmlPath.Append(objectModel.FullXmlPath);
                // The boundary path is appended after a slash. For example, a FullXmlPath of 'A/B'
                // and a boundary path of 'C' give 'A/B/C'. If FullXmlPath is empty, the result is
                // just 'C', with no leading slash.
                if (objectModel.XmlPathForBoundary != null && objectModel.XmlPathForBoundary.Length > 0)
                {
                    if (xmlPath.Length > 0)
                        xmlPath.Append("/");
                    xmlPath.Append(objectModel.XmlPathForBoundary);
                }
            }
            return xmlPath.ToString();
        }
        /// <summary>
        /// Отримати об"єкт моделі
        /// </summary>
        /// <param name="nameIn4Object"></param>
        /// <returns></returns>
        public In4ToXmlModelObject GetObjectModel(string nameIn4Object)
        {
            // Linear search that returns the first model whose Name equals the given in4 header
            // exactly. It returns null when the list is absent or nothing matches.
            if (_listObjectModels != null)
            {
                for (int i = 0; i < _listObjectModels.Count; i++)
                {
                    if (_listObjectModels[i].Name == nameIn4Object)
                        return _listObjectModels[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Post-обробка завантаженої моделі
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool PostLoading(ref StringBuilder report)
        {
            return PostLoading(IN4Processing.In4Model.BaseModel, ref report);
        }

        /// <summary>
        /// Post-обробка завантаженої моделі
        /// </summary>
        /// <param name="in4Model">Модель формату in4, для якої будуть перетворюватися дані в Xml</param>
        /// <param name="report">Рядок з результатом виконання операції</param>
        /// <returns>Результат виконання операції</returns>
        public bool PostLoading(IN4Processing.In4Model in4Model, ref StringBuilder report)
        {
            bool result = true;
            if (report == null)
                report = new StringBuilder();
            // A missing or failed in4 model is reported and makes the result false. Processing
            // still continues, so the base post-processing runs and can add its own messages.
            if (in4Model == null || (in4Model != null && !in4Model.IsModelLoaded))
            {
                if (in4Model == null)
                    report.AppendLine("Модель формату In4 не завантажено.");
                else
                {
                    report.AppendLine("Модель формату In4 завантажено з помилками.");
                    // The in4 model's own load errors are copied into this report only when there
                    // is text to copy.
                    if (in4Model.ReportModelLoading != null && in4Model.ReportModelLoading.ToString().Length > 0)
                    {
                        report.AppendLine("Помилки:");
                        report.Append(in4Model.ReportModelLoading.ToString());
                        report.AppendLine();
                    }
                }
                result = false;
            }
            else
                In4ModelEntity = in4Model;

            // обробка кореневого об"єкта моделі
            if (!base.PostLoading(ref report))
                result = false;

            // обробка об"єктів моделі
            if (In4ModelEntity is IN4Processing.In4Model && _listObjectModels != null)
            {
                // Object models are wired only when In4ModelEntity holds an In4Model, which the
                // else branch above sets for a loaded model. Each object is registered as a child
                // before its own PostLoading runs. A failing object clears result, but the
                // remaining objects are still processed.
                for (int i = 0; i < _listObjectModels.Count; i++)
                {
                    AddChildEntity(_listObjectModels[i]);
                    if (!_listObjectModels[i].PostLoading(ref report))
                        result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Binds each qualifying object model to the schema, passing null as the parent schema
        /// element. An object qualifies when it is not a polyline geometry or is the model named by
        /// PolylineHeader, and its XmlPath is longer than two characters and starts with '//'. For
        /// example, '//Parcel' is bound, while 'Parcel' and '//' are skipped. Every qualifying
        /// object is attempted even after an earlier one fails.
        /// </summary>
        public bool ConnectIn4ModelWithXmlSchema(XmlSchema xmlSchema, ref StringBuilder report)
        {
            bool result = true;

            if (ObjectModels != null)
            {
                for (int i = 0; i < ObjectModels.Count; i++)
                {
                    if (ObjectModels[i].GeometryType != IN4Processing.In4GeometryType.Polyline || ObjectModels[i].Name == PolylineHeader)
                    {
                        if (ObjectModels[i].XmlPath != null && ObjectModels[i].XmlPath.Length > 2 && ObjectModels[i].XmlPath.Substring(0, 2) == "//")
                        {
                            if (!ObjectModels[i].ConnectIn4ModelWithXmlSchema(xmlSchema, null, ref report))
                                result = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the last schema yielded by Schemas() is bound, so a set holding several schemas
        /// binds just that one. An empty set appends an error directly to report, which therefore
        /// must not be null, and returns false.
        /// </summary>
        public bool ConnectIn4ModelWithXmlSchema(XmlSchemaSet schemaSet, ref StringBuilder report)
        {
            bool result = true;

            XmlSchema xmlSchema = null;
            foreach (XmlSchema xmlSchemaOld in schemaSet.Schemas())
            {
                xmlSchema = xmlSchemaOld;
            }
            if (xmlSchema != null)
                result = ConnectIn4ModelWithXmlSchema(xmlSchema, ref report);
            else
            {
                report.Append("\r\nXML Схема не завантажена.");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Converts in4Data into xmlDocument stage by stage. A null in4Data returns true without
        /// doing any work. With a progress bar, each step advances it, the loop waits while
        /// IsStopProcessing is set, and IsCancelProcessing stops the stage with result false and a
        /// message.
        /// </summary>
        public bool LoadIn4DataToXmlDocument(IN4Processing.In4Data  in4Data, XDocument xmlDocument, XmlSchemaSet schemaSet, ref string report, IProgressBar progressBar)
        {
            bool result = true;
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                if (in4Data != null)
                {
                    int IterationCountBetweenProgress = 1;

                    if (progressBar != null)
                    {
                        // визначення максимальної кількості об"єктів
                        int countAllProcessObjects = in4Data.GetCountAllObjects();
                        // With one iteration per step, the maximum is the object count plus the
                        // polyline count plus one. For example, 40 objects and 5 polylines give 40
                        // + 5 + 1 = 46. The extra unit matches the single increment made right
                        // after schema binding.
                        progressBar.ProcessMaxSize = countAllProcessObjects / IterationCountBetweenProgress;
                        if (in4Data.Polylines != null)
                            progressBar.ProcessMaxSize += in4Data.Polylines.Count;
                        // крок для завантаження точок
                        progressBar.ProcessMaxSize += 1;
                    }

                    // пов"язування SchemaSet і моделі in4
                    lock (lockConnectedChemaSet)
                    {
                        // This is a reference comparison, so binding is redone only for a
                        // different schema set object. The set is recorded only after a successful
                        // binding, so a failed binding is tried again on the next call. The lock
                        // object is static and shared by all instances.
                        if (lastConnectedChemaSet != schemaSet)
                        {
                            result = ConnectIn4ModelWithXmlSchema(schemaSet, ref stringBuilder);
                            if (result)
                                lastConnectedChemaSet = schemaSet;
                        }
                    }

                    if (progressBar != null)
                        progressBar.ProcessStepIncrement();

                    if (result)
                    {
                        In4ToXmlModelObject in4ToXmlModelObject = null;

                        if (progressBar != null)
                        {
                            string validation = progressBar.ProcessMessage;
                        }

                        // список доповнюючих елементів для завантаження у xml
                        List<In4ToXmlDataItem> listAdditionalElemetForInsert = new List<In4ToXmlDataItem>();
                        // перетворити об"єкти
                        for (int indexObject = 0; indexObject < in4Data.ListIn4ObjectData.Count; indexObject++)
                        {
                            // Points are skipped here because they are converted in their own
                            // stage through the PointHeader model. Objects whose name has no model
                            // are skipped without advancing progress.
                            if (in4Data.ListIn4ObjectData[indexObject].ObjectModel.GeometryType != IN4Processing.In4GeometryType.Point)
                            {
                                in4ToXmlModelObject = GetObjectModel(in4Data.ListIn4ObjectData[indexObject].Name);
                                if (in4ToXmlModelObject != null)
                                {
                                    // Insertions that must wait are collected in
                                    // listAdditionalElemetForInsert rather than written now. A
                                    // failed object clears result, but the loop continues unless
                                    // the process is cancelled.
                                    if (!in4ToXmlModelObject.LoadToXmlDocument(in4Data.ListIn4ObjectData[indexObject], xmlDocument, null, listAdditionalElemetForInsert, progressBar))
                                        result = false;
                                    if (progressBar != null)
                                    {
                                        progressBar.ProcessStepIncrement();
                                        while (progressBar.IsStopProcessing) ;
                                        if (progressBar.IsCancelProcessing)
                                        {
                                            result = false;
                                            stringBuilder.Append("Процес було зупинено.");
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // завантаження доповнюючих елементів для завантаження у xml
                        if (listAdditionalElemetForInsert != null && listAdditionalElemetForInsert.Count > 0)
                        {
                            // Deferred items are applied in collection order, only after the whole
                            // object pass is finished. Their outcome does not affect result, since
                            // their load method returns nothing.
                            for (int itemIndex = 0; itemIndex < listAdditionalElemetForInsert.Count; itemIndex++)
                            {
                                listAdditionalElemetForInsert[itemIndex].LoadToXmlDocument(xmlDocument);
                            }
                        }
                    }

                    // Points are converted only if everything so far succeeded. A cancellation or
                    // any failed object skips both this stage and the polyline stage.
                    if (result)
                    {
                        if (progressBar != null)
                        {
                            string validation = progressBar.ProcessMessage;
                        }
                        // перетворити точки
                        In4ToXmlModelObject in4ToXmlModelObject = GetObjectModel(PointHeader);
                        if (in4ToXmlModelObject != null)
                        {
                            for (int pointIndex = 0; pointIndex < in4Data.ListPoints.Count; pointIndex++)
                            {
                                // Each point is written with no parent element, no deferred list
                                // and no progress bar; progress is advanced here instead.
                                if (!in4ToXmlModelObject.LoadToXmlDocument(in4Data.ListPoints[pointIndex], xmlDocument, null, null, null))
                                    result = false;
                                if (progressBar != null)
                                {
                                    progressBar.ProcessStepIncrement();
                                    while (progressBar.IsStopProcessing) ;
                                    if (progressBar.IsCancelProcessing)
                                    {
                                        result = false;
                                        stringBuilder.Append("Процес було зупинено.");
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (result)
                    {
                        // перетворити полілінії
                        In4ToXmlModelObject in4ToXmlModelObject = GetObjectModel(PolylineHeader);
                        // A null polyline list or a missing PolylineHeader model skips this stage
                        // without an error.
                        if (in4Data.Polylines != null && in4ToXmlModelObject != null)
                        {
                            for (int indexPolyline = 0; indexPolyline < in4Data.Polylines.Count; indexPolyline++)
                            {
                                if (!in4ToXmlModelObject.LoadToXmlDocument(in4Data.Polylines[indexPolyline], xmlDocument, null, null, null))
                                    result = false;
                                if (progressBar != null)
                                {
                                    progressBar.ProcessStepIncrement();
                                    while (progressBar.IsStopProcessing) ;
                                    if (progressBar.IsCancelProcessing)
                                    {
                                        result = false;
                                        stringBuilder.Append("Процес було зупинено.");
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the conversion with result false. Its message chain is
                // appended to the same report as the stage messages.
                result = false;
                for (Exception ex1 = ex; ex1 != null; ex1 = ex1.InnerException)
                {
                    if (ex1 == ex)
                        stringBuilder.Append(string.Format("\r\nException: '{0}'", ex1.Message));
                    else
                        stringBuilder.Append(string.Format("\r\nInnerException: '{0}'", ex1.Message));
                }
            }
            // A null in4Data leaves the caller's report string unchanged.
            if (in4Data != null)
                report = stringBuilder.ToString();
            return result;
        }
    }


    // елемент завантаження даних у Xml
    public class In4ToXmlDataItem
    {
        /// <summary>
        /// Holds a model entity, its data entity and the target element, whose loading is postponed
        /// until the object pass has finished.
        /// </summary>
        public In4ToXmlDataItem(In4ToXmlModelComplexEntity modelEntity,
            IN4Processing.In4DataComplexEntity dataEntity, XElement elementForLoad)
        {
            ModelEntity = modelEntity;
            DataEntity = dataEntity;
            ElementForLoad = elementForLoad;
        }

        public In4ToXmlModelComplexEntity ModelEntity { get; set; }
        public IN4Processing.In4DataComplexEntity DataEntity { get; set; }
        public XElement ElementForLoad { get; set; }

        /// <summary>
        /// Dispatches on the runtime types of the pair. Dependent-field, field and attribute models
        /// are each loaded only with the matching kind of data, with hasParent true and no deferred
        /// list. A null document or a null target element makes the call do nothing.
        /// </summary>
        public void LoadToXmlDocument(XDocument xmlDocument)
        {
            if (xmlDocument != null && ElementForLoad != null)
            {
                bool hasParent = true;
                if (ModelEntity is In4ToXmlModelDependentField && DataEntity is IN4Processing.In4DataDependentField)
                    ((In4ToXmlModelDependentField)ModelEntity).LoadToXmlDocument((IN4Processing.In4DataDependentField)DataEntity, xmlDocument, ElementForLoad, null, hasParent);
                if (ModelEntity is In4ToXmlModelField && DataEntity is IN4Processing.In4DataField)
                    ((In4ToXmlModelField)ModelEntity).LoadToXmlDocument((IN4Processing.In4DataField)DataEntity, xmlDocument, ElementForLoad, null, hasParent);
                if (ModelEntity is In4ToXmlModelAttribute && DataEntity is IN4Processing.In4DataAttribute)
                    ((In4ToXmlModelAttribute)ModelEntity).LoadToXmlDocument((IN4Processing.In4DataAttribute)DataEntity, xmlDocument, ElementForLoad, null, hasParent);
            }
        }
    }
}
