/*
 * Validates XML exchange documents that describe numbered points, polylines and object boundaries,
 * and turns them into data structures. An XmlProcessing instance picks XSD schema sets from what a
 * document contains (LoadPossibleSchemaSets, SetCurrentSchemaSets) and falls back to one
 * statically loaded common set. CheckXML validates against that set, translates validator messages
 * and runs reference, boundary, uniqueness and dictionary checks; each XmlError is both listed and
 * attached to the offending node as an annotation. LoadXMLData chains reading, checking,
 * XmlSerializer deserialization and PostLoading, and SaveXMLData serializes back. Static helpers
 * build point, polyline, boundary and polygon objects, read schema documentation and appinfo from
 * validated schema info, and create or insert elements in the order a schema sets.
 */
using RALTAZO.DataProcessing;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Reflection;             // for work with assembly resource

namespace XmlProcessing
{
    /// <summary>
    /// Базовый класс. Для работы с XML документами.
    /// </summary>
    public class XmlProcessing
    {
        /// <summary>
        /// Shared by every instance and by the static constructor. Static field initializers run
        /// before the static constructor body, so Config is already assigned when
        /// LoadStaticSchemaSet tests it for null. Replacing Config later does not rebuild
        /// CommonXSDItem by itself; IsReloadStaticSchemaSet must be set so that the next
        /// constructed instance reloads it.
        /// </summary>
        public static XmlProcessingConfig Config = XmlProcessingConfig.CommonConfig;

        /// <summary>
        /// Stays null until LoadPossibleSchemaSets or a SetCurrentSchemaSets overload creates it.
        /// Its entries are XSDItem objects built from Config entries, and LoadPossibleSchemaSets
        /// keeps at most one entry per Type_XSD.
        /// </summary>
        private List<XSDItem> listLoadedXSD;                     // перечень загруженных XSD файлов

        /// <summary>
        /// Assigned only by the two SetCurrentSchemaSets overloads. SchemaSet prefers this item's
        /// schema set over the common one whenever the item reports a successful load.
        /// </summary>
        private XSDItem currentXSDItem;                          // текущий загруженный XSD файл

        /// <summary>
        /// Written by CheckXML(string), CheckXML(XObject) and CreateNewXML, each of which resets it
        /// to an empty string when it starts, so it only ever describes the most recent of those
        /// calls.
        /// </summary>
        private string _reportProcessing;                        // сообщение о результате выполнения операции над XML документом (загрузка, редактирование и т. д.).        

        /// <summary>
        /// When IsReloadStaticSchemaSet has been raised, the first instance created afterwards
        /// reloads the common schema set and clears the flag again, so later instances reuse that
        /// result without reloading.
        /// </summary>
        public XmlProcessing()
        {
            if (IsReloadStaticSchemaSet)
            {
                LoadStaticSchemaSet();
                IsReloadStaticSchemaSet = false;
            }
        }

        /// <summary>
        /// Списко загруженных XSD файлов
        /// </summary>
        public List<XSDItem> ListLoadedXSD
        {
            get { return listLoadedXSD; }
        }

        /// <summary>
        /// Текущая (выбранная) загруженная XSD файл
        /// </summary>
        public XSDItem CurrentXSDItem
        {
            get { return currentXSDItem; }
        }

        /// <summary>
        /// Every validation in this class goes through this property. The current item wins when it
        /// exists, reports IsLoadingSuccess and holds a set; otherwise the common item under the
        /// same three conditions; otherwise null, which the checking methods report as a schema
        /// that is not loaded.
        /// </summary>
        public XmlSchemaSet SchemaSet
        {
            get
            {
                // A current item whose load failed is skipped here rather than returned, so a
                // broken document-specific schema silently falls back to the common set.
                if (CurrentXSDItem != null && CurrentXSDItem.IsLoadingSuccess && CurrentXSDItem.SchemaSet != null)
                {
                    return CurrentXSDItem.SchemaSet;
                }
                else
                {
                    if (CommonXSDItem != null && CommonXSDItem.IsLoadingSuccess && CommonXSDItem.SchemaSet != null)
                        return CommonXSDItem.SchemaSet;
                }

                return null;
            }
        }

        /// <summary>
        /// Общий список.
        /// </summary>
        public XmlSchemaSet CommonSchemaSet
        {
            // Gives only the common set, under the same conditions SchemaSet uses for its
            // fallback, regardless of which item is current.
            get
            {
                if (CommonXSDItem != null && CommonXSDItem.IsLoadingSuccess && CommonXSDItem.SchemaSet != null)
                {
                    return CommonXSDItem.SchemaSet;
                }

                return null;
            }
        }

        /// <summary>
        /// Свойство. Сообщение о результате выполнения операции над XML документом (загрузка, редактирование и т. д.).
        /// </summary>
        public string ReportProcessing
        {
            get
            {
                return _reportProcessing;
            }
        }

        #region Область членов для работы с XmlError списками

        /// <summary>
        /// CheckXML(string) passes this field by ref and the deeper CheckXML clears the existing
        /// list rather than replacing it, so ListXmlError keeps returning the same list object,
        /// whose contents change on every check.
        /// </summary>
        List<XmlError> _listXmlError = new List<XmlError>();
        public List<XmlError> ListXmlError
        {
            get { return _listXmlError; }
        }

        #endregion

        /// <summary>
        /// загружает данные по возможным наборам схем, которые могут использоваться для данного XML документа
        /// </summary>
        /// <param name="xmlDoc">документ</param>
        public void LoadPossibleSchemaSets(XDocument xmlDoc)
        {
            // Gathers candidate XSDItems from the document content, then reconciles listLoadedXSD
            // with them: items of types no longer suggested are dropped and newly suggested types
            // are added. Nothing happens when xmlDoc is null. Example: a document whose parcels
            // name documentation types T1 and T2 leaves exactly the items of those two types
            // loaded, whatever was loaded before.
            List<XSDItem> listPossibleSchemaSets = new List<XSDItem>();

            if (xmlDoc != null)
            {
                // Both counters count matching elements, not useful values: a territorial zone
                // element with an empty value still increments cnt_TZ_Doc. Their zero values are
                // what allow the IKK candidate below.
                int cnt_ParcelInfo = 0;                                 // элементов ParcelInfo
                int cnt_TZ_Doc = 0;            // tech_documentation_type - territorial zone

                // All three configured paths must be non-empty; if any is missing, parcels are not
                // examined at all and cnt_ParcelInfo stays 0, which can let the IKK branch run
                // even for a document that has parcels.
                if (Config.ParcelInfo_XmlPath != null && Config.ParcelInfo_XmlPath.Length > 0
                    && Config.ParcelInfo_TechDocumentationType_XmlPath != null && Config.ParcelInfo_TechDocumentationType_XmlPath.Length > 0
                    && Config.ParcelInfo_MetricInfo_XmlPath != null && Config.ParcelInfo_MetricInfo_XmlPath.Length > 0)
                {
                    // Becomes true as soon as any one parcel holds more than one metric info
                    // element. It is read only after all parcels are scanned, so it applies to
                    // every documentation type collected, not just to the parcel that set it.
                    // Example: parcels with one and two metric elements make both parcels' types
                    // use the extended variant.
                    bool isExtSchema = false;

                    List<string> listTechDocType = new List<string>();

                    IEnumerable<XElement> list_ParcelInfo = xmlDoc.XPathSelectElements(Config.ParcelInfo_XmlPath);
                    foreach (XElement xmlParcelInfo in list_ParcelInfo)
                    {
                        // Counts the metric info matches of this parcel; the metric path is
                        // evaluated relative to the parcel element, not to the document root.
                        int countOfElements = 0;
                        foreach (XElement xmlMetricInfo in xmlParcelInfo.XPathSelectElements(Config.ParcelInfo_MetricInfo_XmlPath))
                        {
                            countOfElements++;
                        }

                        if (countOfElements > 1)
                        {
                            isExtSchema = true;
                        }

                        // выбираем все тэги tech_documentation_type, которые находятся в тэге ParcelInfo				
                        IEnumerable<XElement> list_TechDocType = xmlParcelInfo.XPathSelectElements(Config.ParcelInfo_TechDocumentationType_XmlPath);
                        // Values are collected in document order with duplicates kept; empty
                        // values are skipped but the parcel still counts toward cnt_ParcelInfo.
                        foreach (XElement xmlTechDocType in list_TechDocType)
                        {
                            if (xmlTechDocType.Value != null && xmlTechDocType.Value.Length > 0)
                            {
                                listTechDocType.Add(xmlTechDocType.Value);
                            }
                        }
                        cnt_ParcelInfo++;
                    }

                    if (listTechDocType.Count > 0)
                    {
                        foreach (string techDoc in listTechDocType)
                        {
                            // Each documentation type is mapped through Config with the extended
                            // flag; a type with no configured mapping returns null and is dropped
                            // without any report.
                            XSDItem newItem = Config.GetXSDItem(techDoc, isExtSchema);
                            if (newItem != null)
                            {
                                listPossibleSchemaSets.Add(newItem);
                            }
                        }
                    }
                }

                {
                    // The territorial zone path is evaluated against the whole document and its
                    // types are mapped with the one-argument GetXSDItem, so the extended flag
                    // never affects them.
                    if (Config.TerritorialZoneTechDocumentationType_XmlPath != null && Config.TerritorialZoneTechDocumentationType_XmlPath.Length > 0)
                    {
                        List<string> listTechTZDocType = new List<string>();
                        IEnumerable<XElement> list_TechTZDocType = xmlDoc.XPathSelectElements(Config.TerritorialZoneTechDocumentationType_XmlPath);
                        foreach (XElement xmlTechTZDocType in list_TechTZDocType)
                        {
                            if (xmlTechTZDocType.Value != null && xmlTechTZDocType.Value.Length > 0)
                            {
                                listTechTZDocType.Add(xmlTechTZDocType.Value);
                            }

                            // Incremented for every match, including those with empty values, so
                            // an empty territorial zone element still blocks the IKK candidate.
                            cnt_TZ_Doc++;
                        }

                        if (listTechTZDocType.Count > 0)
                        {
                            foreach (string techDoc in listTechTZDocType)
                            {
                                XSDItem newItem = Config.GetXSDItem(techDoc);
                                if (newItem != null)
                                {
                                    listPossibleSchemaSets.Add(newItem);
                                }
                            }
                        }

                    }

                    // определяем необходимость добавления в перечень возможных наборов набор IKKxsd

                    {
                        // The IKK schema is considered only when the document has no parcel and no
                        // territorial zone elements at all. Quarter info is counted first and zone
                        // info is searched only when no quarter info was found; either one being
                        // present is enough.
                        if (cnt_ParcelInfo == 0 && cnt_TZ_Doc == 0)
                        {
                            int cntCadastralQuarterInfo = 0;
                            int cntCadastralZoneInfo = 0;

                            if (Config.CadastralQuarterInfo_XmlPath != null && Config.CadastralQuarterInfo_XmlPath.Length > 0)
                            {
                                // выбираем все тэги CadastralQuarterInfo, которые находятся в тэге CoordSystemInfo				
                                IEnumerable<XElement> list_CadastralQuarterInfo = xmlDoc.XPathSelectElements(Config.CadastralQuarterInfo_XmlPath);

                                foreach (XElement xmlItem in list_CadastralQuarterInfo)
                                {
                                    cntCadastralQuarterInfo++;
                                }
                            }

                            if (cntCadastralQuarterInfo == 0 && Config.CadastralZoneInfo_XmlPath != null && Config.CadastralZoneInfo_XmlPath.Length > 0)
                            {
                                // выбираем все тэги CadastralZoneInfo, которые находятся в тэге DocumentInfo			
                                IEnumerable<XElement> list_CadastralZoneInfo = xmlDoc.XPathSelectElements(Config.CadastralZoneInfo_XmlPath);
                                foreach (XElement xmlItem in list_CadastralZoneInfo)
                                {
                                    cntCadastralZoneInfo++;
                                }
                            }

                            if (cntCadastralQuarterInfo > 0 || cntCadastralZoneInfo > 0)
                            {
                                // A new XSDItem built from the configured IKK entry is added, so
                                // later changes to the loaded item do not touch the Config entry
                                // returned here.
                                XSDItem newItem = Config.GetXSDItem(XSDType.IKK_XSD);
                                if (newItem != null)
                                {
                                    listPossibleSchemaSets.Add(new XSDItem(newItem));
                                }
                            }
                        }

                        // Records whether listLoadedXSD was created by this call. Only then is a
                        // current item chosen at the end, so on later calls an existing selection
                        // is left as it is.
                        bool isEntered = false;
                        if (listLoadedXSD == null)
                        {
                            listLoadedXSD = new List<XSDItem>();
                            isEntered = true;
                        }

                        // формируем список наборов схем (используемые пользователем из возможных, ранее загруженные и не используемые)

                        // 1) удаляем из уже загруженных наборов схем не использующиеся

                        for (int loop = listLoadedXSD.Count - 1; loop >= 0; loop--)
                        {
                            // The outer loop runs backwards so RemoveAt does not shift entries
                            // still to be visited. A loaded item stays only if some candidate has
                            // the same Type_XSD; with no candidates every loaded item is removed.
                            // currentXSDItem is not cleared here even when its own entry is
                            // removed, so SchemaSet can keep using it.
                            bool isRemove = true;
                            for (int loop2 = 0; loop2 < listPossibleSchemaSets.Count; loop2++)
                            {
                                if (listLoadedXSD[loop].Type_XSD == listPossibleSchemaSets[loop2].Type_XSD)
                                {
                                    isRemove = false;
                                    break;
                                }
                            }

                            if (isRemove)
                            {
                                listLoadedXSD.RemoveAt(loop);
                            }
                        }

                        // 2) добавляем используемые, но не загруженные ранее

                        {
                            // Candidates whose type is not yet loaded are added as new XSDItem
                            // objects. The check runs against the list as it grows, so a type
                            // suggested twice is added once. Example: two parcels both naming type
                            // T1 give one T1 item.
                            for (int loop = 0; loop < listPossibleSchemaSets.Count; loop++)
                            {
                                bool isLoad = true;
                                for (int loop2 = 0; loop2 < ListLoadedXSD.Count; loop2++)
                                {
                                    if (listLoadedXSD[loop2].Type_XSD == listPossibleSchemaSets[loop].Type_XSD)
                                    {
                                        isLoad = false;
                                        break;
                                    }
                                }

                                if (isLoad)
                                {
                                    listLoadedXSD.Add(new XSDItem(listPossibleSchemaSets[loop]));
                                }
                            }

                            // Only on the first fill does the first loaded item become current;
                            // SetCurrentSchemaSets then finds that same object and loads its
                            // schema set if it is not loaded yet.
                            if (ListLoadedXSD.Count > 0)
                            {
                                if (isEntered)
                                {
                                    SetCurrentSchemaSets(ListLoadedXSD[0]);
                                }
                            }
                        }
                    }
                }
            }
        }

        // устанавливает текущие схемы

        public void SetCurrentSchemaSets(XSDType typeXSD)
        {
            // The selection is cleared first, so when neither a loaded item nor Config has the
            // type, current stays null and SchemaSet falls back to the common set.
            currentXSDItem = null;

            if (ListLoadedXSD != null && ListLoadedXSD.Count > 0)
            {
                // The first loaded item of the requested type wins.
                foreach (XSDItem xsdItem in ListLoadedXSD)
                {
                    if (xsdItem.Type_XSD == typeXSD)
                    {
                        currentXSDItem = xsdItem;
                        break;
                    }
                }
            }

            if (CurrentXSDItem == null)
            {
                if (ListLoadedXSD == null)
                {
                    listLoadedXSD = new List<XSDItem>();
                }

                // No loaded item had the type, so a new item built from the Config entry is
                // appended and becomes current; a type unknown to Config leaves current null.
                XSDItem selItem = Config.GetXSDItem(typeXSD);
                if (selItem != null)
                {
                    currentXSDItem = new XSDItem(selItem);
                    ListLoadedXSD.Add(CurrentXSDItem);
                }
            }

            // Schema sets are loaded lazily, only when an item becomes current; IsLoaded stops a
            // second load when the same item is selected again.
            if (CurrentXSDItem != null && CurrentXSDItem.IsLoaded == false)
            {
                CurrentXSDItem.LoadSchemaSet();
            }
        }

        public void SetCurrentSchemaSets(XSDItem selItem)
        {
            // Items are compared with ==. If selItem is not in the list, a new XSDItem built from
            // it is appended and becomes current, so CurrentXSDItem is then a different object
            // from the one the caller passed. A null selItem leaves current null.
            currentXSDItem = null;

            if (ListLoadedXSD != null && ListLoadedXSD.Count > 0)
            {
                foreach (XSDItem xsdItem in ListLoadedXSD)
                {
                    if (xsdItem == selItem)
                    {
                        currentXSDItem = xsdItem;
                        break;
                    }
                }
            }

            if (CurrentXSDItem == null)
            {
                if (ListLoadedXSD == null)
                {
                    listLoadedXSD = new List<XSDItem>();
                }

                if (selItem != null)
                {
                    currentXSDItem = new XSDItem(selItem);
                    ListLoadedXSD.Add(CurrentXSDItem);
                }
            }

            if (CurrentXSDItem != null && CurrentXSDItem.IsLoaded == false)
            {
                CurrentXSDItem.LoadSchemaSet();
            }
        }

        /// <summary>
        /// Метод. Проверяет заданный XML документ.
        /// </summary>
        /// <param name="xmlFileName">имя проверяемого XML документа</param>
        /// <returns>результат проверки. True - XML документ соответствует указанной XSD схеме, false - не соответствует</returns>
        public bool CheckXML(string xmlFileName)
        {
            // The shared list is cleared and then handed down by ref, so after the call
            // ListXmlError holds the errors of this file only.
            _listXmlError.Clear();

            StringBuilder reportBuilder = new StringBuilder();
            _reportProcessing = "";

            bool result = false;

            try
            {
                XDocument xmlDoc = XDocument.Load(xmlFileName);
                // Runs the full check: errors are listed, no progress bar is used and the
                // forwarding overload turns on all rules.
                result = CheckXML(xmlDoc, true, ref _listXmlError, ref reportBuilder, null);
            }
            catch (Exception ex)
            {
                // The inner CheckXML catches its own exceptions, so only a failure of
                // XDocument.Load arrives here. The report of a completed check stays in the local
                // builder and is not copied to _reportProcessing.
                processException(reportBuilder, ex);

                _reportProcessing = reportBuilder.ToString();
            }

            return result;
        }

        /// <summary>
        /// Entry point for loading a file: GetEncoding's result decides how the bytes are decoded,
        /// and the stream overload does the remaining work. Every error reaches the caller through
        /// report and listXmlErrors; the return value only says whether loading, checking and
        /// PostLoading all succeeded.
        /// </summary>
        public bool LoadXMLData(string xmlFileName, ref XDocument xmlDoc, ref UkrainianCadastralExchangeFile exchangeFileData, ref List<XmlError> listXmlErrors, ref StringBuilder report)
        {
            bool xmlResult = false;

            try
            {
                // detects encoding
                var enc = RALTAZO.DataProcessing.EncodingDetector.GetEncoding(xmlFileName);
                
                // Opened read-only while still allowing other handles to read and write, so a file
                // held open by another program can be loaded. The using block disposes the stream
                // once the inner overloads return.
                using (Stream fs = File.Open(xmlFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    xmlResult = LoadXMLData(fs, enc, ref xmlDoc, ref exchangeFileData, ref listXmlErrors, ref report);
                }
            }
            catch (Exception ex)
            {
                // The caller may pass a null report, so it is created here before exception text
                // is appended.
                if (report == null)
                {
                    report = new StringBuilder();
                }
                processException(report, ex);
            }

            return xmlResult;
        }

        public bool LoadXMLData(Stream fsXmlFile, Encoding encoding, ref XDocument xmlDoc, ref UkrainianCadastralExchangeFile exchangeFileData,
            ref List<XmlError> listXmlErrors, ref StringBuilder report)
        {
            // Wraps the stream in a StreamReader with the given encoding and delegates; only an
            // exception from building the reader is caught at this level.
            bool xmlResult = false;

            try
            {
                xmlResult = LoadXMLData(new StreamReader(fsXmlFile, encoding), ref xmlDoc, ref exchangeFileData, ref listXmlErrors, ref report);
            }
            catch (Exception ex)
            {
                if (report == null)
                {
                    report = new StringBuilder();
                }
                processException(report, ex);
            }

            return xmlResult;
        }

        public bool LoadXMLData(StreamReader srXmlFile, 
                    ref XDocument xmlDoc, ref UkrainianCadastralExchangeFile exchangeFileData, ref List<XmlError> listXmlErrors, ref StringBuilder report)
        {
            // report and listXmlErrors are created when null, and the list is cleared, so errors
            // left in it by a previous load are discarded.
            if (report == null)
            {
                report = new StringBuilder();
            }

            if (listXmlErrors == null)
            {
                listXmlErrors = new List<XmlError>();
            }
            listXmlErrors.Clear();

            // Both outputs are reset so that a failure never returns data from an earlier call;
            // xmlDoc can still be non-null on failure when loading succeeded but a later step
            // failed.
            xmlDoc = null;
            exchangeFileData = null;
            
            bool xmlResult = true;

            XmlReader xmlReader = null;
            try
			{                
                // The XmlReader wraps the text reader already set to the chosen encoding; it is
                // closed in the finally block whatever happens.
                xmlReader = XmlReader.Create(srXmlFile);
				
                xmlDoc = XDocument.Load(xmlReader);

                // CheckXML returns false only when no schema set is available, the check is
                // cancelled or an exception is caught. Schema and rule errors go into
                // listXmlErrors without changing the result, so a document with such errors still
                // reaches deserialization.
                xmlResult = CheckXML(xmlDoc, true, ref listXmlErrors, ref report, null, true);
                if (xmlResult)
                {
                    // The serializer reads through xmlDoc.CreateReader, so it deserializes the
                    // tree that was just checked instead of reading the file again.
                    XmlSerializer xs = new XmlSerializer(typeof(UkrainianCadastralExchangeFile));
                    exchangeFileData = (UkrainianCadastralExchangeFile)xs.Deserialize(xmlDoc.CreateReader());
                    if (exchangeFileData != null)
                    {
                        // PostLoading's return value becomes the overall result, and the method
                        // may append its own lines to report.
                        xmlResult = exchangeFileData.PostLoading(ref report);
                    }
                    else
                    {
                        xmlResult = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // Covers malformed XML from XDocument.Load, serializer exceptions and exceptions
                // from PostLoading. All of them become one FileStructureError entry plus report
                // lines.
                xmlResult = false;

                report.AppendLine("Порушена структура обмінного файлу.");
                
                // The exception text is built once so the same text goes both into report and into
                // the error's full description.
                StringBuilder reportException = new StringBuilder();
                processException(reportException, exc);

                report.Append(reportException.ToString());

                listXmlErrors.Add(new XmlError(ErrorType.Error, "Порушена структура обмінного файлу. Хмл дані не завантажені у відповідному форматі.", reportException.ToString(), ErrorCategory.FileStructureError));
            }
            finally
            {
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }

            return xmlResult;
        }

        /// <summary>
        /// Метод. Проверяет заданный XML документ.
        /// </summary>
        /// <param name="xmlDocument">проверяемый XML документ</param>
        /// <param name="createListError">указывает, нужно ли создавать список ошибок</param>
        /// <param name="listXmlErrors">список ошибок</param>
        /// <param name="progressBar">элемент отображения процесса выполнения</param>
        /// <param name="report">отчет</param>
        /// <returns>результат проверки. True - XML документ соответствует указанной XSD схеме, false - не соответствует</returns>
        public bool CheckXML(XDocument xmlDocument, bool createListError, ref List<XmlError> listXmlErrors, ref StringBuilder report, IProgressBar progressBar)
        {
            // Forwards with checkAllRules set to true, so callers of this overload always get the
            // full second pass and the XmlCheckingSet rules.
            return CheckXML(xmlDocument, createListError, ref listXmlErrors, ref report, progressBar, true);
        }

        /// <summary>
        /// Method checks file
        /// 
        /// Метод. Проверяет заданный XML документ.
        /// </summary>
        /// <param name="xmlDocument">проверяемый XML документ</param>
        /// <param name="createListError">указывает, нужно ли создавать список ошибок</param>
        /// <param name="listXmlErrors">список ошибок</param>
        /// <param name="progressBar">элемент отображения процесса выполнения</param>
        /// <param name="report">отчет</param>
        /// <param name="checkAllRules">указывает необходимо ли проверять все правила</param>
        /// <returns>результат проверки. True - XML документ соответствует указанной XSD схеме, false - не соответствует</returns>
        public bool CheckXML(XDocument xmlDocument, bool createListError, ref List<XmlError> listXmlErrors, ref StringBuilder report, IProgressBar progressBar, bool checkAllRules)
        {
            // Runs the whole check: choose schema sets from the document, strip old error
            // annotations, validate with the schema set, then, when checkAllRules is set, walk
            // every element for dictionary, point, polyline, end point, boundary and uniqueness
            // checks, and finally run XmlCheckingSet.CheckDataAccordingRules. The return value
            // turns false only for a missing schema set, a cancel request or a caught exception;
            // found errors appear only in listXmlErrors and as annotations.
            if (report == null)
            {
                report = new StringBuilder();
            }

            // With createListError false the caller's list is neither created nor cleared, and the
            // second pass adds nothing to it, but errors are still annotated on the elements.
            if (createListError)
            {
                if (listXmlErrors == null)
                {
                    listXmlErrors = new List<XmlError>();
                }
                listXmlErrors.Clear();
            }

            bool result = true;
            try
            {
                // loade possible schema sets according xml file
                LoadPossibleSchemaSets(xmlDocument);

                // LoadPossibleSchemaSets has just chosen the sets for this document; when neither
                // a current nor a common set is usable, the check ends with the schema-not-loaded
                // line and a false result.
                if (SchemaSet != null)
                {
                    #region first check for errors
                    // Every failing check sets isErrors, but it is never read to form the result.
                    bool isErrors = false;

                    int newLoop = 0;
                    // sizeLoop is the number of elements per progress step in the second pass;
                    // newLoop first holds the element count and is reused later as the step
                    // counter.
                    int sizeLoop = 10;

                    if (progressBar != null)
                    {
                        //calculate elements numbers
                        newLoop = xmlDocument.Descendants().Count<XElement>();

                        // sizeLoop grows by factors of ten until the step count is at most 1000.
                        // Example: 25,000 elements give 25000/10 = 2500 > 1000, so sizeLoop
                        // becomes 100 and the bar gets 250 steps.
                        while (newLoop / sizeLoop > 1000)
                        {
                            sizeLoop *= 10;
                        }

                        progressBar.ProcessMaxSize = newLoop / sizeLoop;

                        // precease progress bar
                        progressBar.ProcessMaxSize = progressBar.ProcessMaxSize + 5;
                    }

                    // Old XmlError annotations are removed from every node below the document so
                    // repeated checks do not pile up markers; the helper does not touch the
                    // container passed to it.
                    DeleteXmlErrorInXmlDocument(xmlDocument);

                    // increase progress bar
                    if (progressBar != null)
                    {
                        progressBar.ProcessStepIncrement();
                    }

                    // newListError collects every validation error for the caller's list, while
                    // localListError keeps only those whose sender is an XObject, so they can be
                    // attached to nodes after validation ends.
                    List<XmlError> newListError = new List<XmlError>();

                    List<XmlError> localListError = new List<XmlError>();
                    // Validate is called with addSchemaInfo set to true, which attaches schema
                    // info to every element and attribute. CheckXML(XObject), the annotation and
                    // appinfo readers and GetXmlSchemaElement all rely on this pass having run.
                    // Each message is translated and given a category before the XmlError is
                    // built.
                    xmlDocument.Validate(SchemaSet,
                        (o, vea) =>
                        {
                            ErrorCategory category = ErrorCategory.None;

                            string message = TranslateXmlMessage(vea.Message, ref category);

                            XmlError error = new XmlError(o, ErrorType.Error, message, category);

                            if (createListError)
                            {
                                newListError.Add(error);
                            }

                            if (o is XObject)
                            {
                                localListError.Add(error);
                            }

                            isErrors = true;
                        }
                        , true);

                    // increase progress bar
                    if (progressBar != null)
                    {
                        progressBar.ProcessStepIncrement();
                    }

                    // Schema errors are appended before the second pass runs, so the list keeps
                    // the order of the passes.
                    listXmlErrors.AddRange(newListError);

                    // обрабатываем ошибки.
                    foreach (XmlError xmlError in localListError)
                    {
                        // Only element senders are annotated in this pass; errors raised on
                        // attributes are listed but not attached to the attributes.
                        if (xmlError.Sender is XElement)
                        {
                            ((XElement)xmlError.Sender).AddAnnotation(xmlError);
                        }
                    }

                    // The three id collections are built once per check: point UIDP values,
                    // polyline ULID values, and first and last point per ULID. The element loop
                    // looks references up in them instead of querying the document for each
                    // element.
                    List<string> listPoints = GetListPointID(xmlDocument);
                    // increase progress bar
                    if (progressBar != null)
                    {
                        progressBar.ProcessStepIncrement();
                    }
                    List<string> listPolylines = GetListPolylineID(xmlDocument);
                    // increase progress bar
                    if (progressBar != null)
                    {
                        progressBar.ProcessStepIncrement();
                    }
                    Dictionary<string, List<string>> listPolylineEnds = GetListPolylineIdWithEnds(xmlDocument);
                    // increase progress bar
                    if (progressBar != null)
                    {
                        progressBar.ProcessStepIncrement();
                    }
                    #endregion first check for errors

                    // From here newLoop counts the elements visited since the last progress step.
                    newLoop = 0;

                    // Before the element pass the method spins while IsStopProcessing is true,
                    // which holds the check paused, and then gives up with result false if
                    // IsCancelProcessing is set.
                    if (progressBar != null)
                    {
                        // проверка на существования команды от родительского процесса  Parent_Controller прерывания безопасным способом текущего процесса
                        do { } while (progressBar.IsStopProcessing);

                        if (progressBar.IsCancelProcessing)
                        {
                            result = false;
                            report.AppendLine(Resource.Process_was_stopped);
                        }
                    }

                    if (result)
                    {
                        // With checkAllRules false every later check, including the XmlCheckingSet
                        // rules, is skipped and only the schema validation errors remain.
                        if (checkAllRules)
                        {
                            {
                                #region second check for errors
                                // Visits every element of the document in document order, so each
                                // rule below sees each element once.
                                foreach (XElement xmlElement in xmlDocument.Descendants())
                                {
                                    newLoop++;

                                    if (progressBar != null)
                                    {
                                        // One progress step is reported for every sizeLoop
                                        // elements. Example: with sizeLoop 100, steps follow the
                                        // 100th, 200th and 300th element.
                                        while (newLoop >= sizeLoop)
                                        {
                                            newLoop -= sizeLoop;

                                            // increase progress bar
                                            progressBar.ProcessStepIncrement();
                                        }

                                        // проверка на существования команды от родительского процесса  Parent_Controller прерывания безопасным способом текущего процесса
                                        do { } while (progressBar.IsStopProcessing);

                                        // A cancel request leaves the element loop with result
                                        // false; the XmlCheckingSet rules after the loop still
                                        // run.
                                        if (progressBar.IsCancelProcessing)
                                        {
                                            result = false;
                                            report.AppendLine(Resource.Process_was_stopped); 

                                            break;
                                        }
                                    }

                                    // The path has the form produced by GetXElementPath, starting
                                    // with two slashes, and it is the key for both XmlCheckingSet
                                    // lookups.
                                    string xmlElementPath = GetXElementPath(xmlElement);

                                    XmlDictionary xmlDictionary = XmlCheckingSet.GetXmlDictionaryByXmlPath(xmlElementPath);
                                    XmlDictionaryToXmlPath xmlDictionaryToXmlPath = XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlPath(xmlElementPath);

                                    // The dictionary check runs only when a dictionary and a path
                                    // mapping both exist and the mapping enables it.
                                    if (xmlDictionary != null && xmlDictionaryToXmlPath != null && xmlDictionaryToXmlPath.CheckByDictionary == true)
                                    {
                                        // Non-empty values are always checked; empty values are
                                        // checked only when the mapping's IsEmptyItem is false,
                                        // and then they fail unless the dictionary holds an item
                                        // for the empty value.
                                        if ((xmlElement.Value != null && xmlElement.Value.Length > 0) || ((xmlElement.Value == null || (xmlElement.Value != null && xmlElement.Value.Length == 0)) && xmlDictionaryToXmlPath.IsEmptyItem == false))
                                        {
                                            XmlDictionaryItem xmlDictionaryItem = null;
                                            // IsTitleViewOnly makes the lookup match an item's
                                            // title instead of its key.
                                            if (xmlDictionaryToXmlPath.IsTitleViewOnly == true)
                                            {
                                                xmlDictionaryItem = xmlDictionary.GetItemByTitle(xmlElement.Value);
                                            }
                                            else
                                            {
                                                xmlDictionaryItem = xmlDictionary.GetItem(xmlElement.Value);
                                            }

                                            if (xmlDictionaryItem == null)
                                            {
                                                XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Element_value_0_1_not_correspond_classificator_2_3, xmlElement.Name, xmlElement.Value, xmlDictionary.Name, xmlDictionary.Description), ErrorCategory.AttributeError);

                                                if (createListError)
                                                {
                                                    listXmlErrors.Add(error);
                                                }

                                                xmlElement.AddAnnotation(error);

                                                isErrors = true;
                                            }
                                        }
                                    }

                                    // checking on reference to point
                                    if (IsPointReference(xmlElement))
                                    {
                                        // An element whose name and parent name match an
                                        // arrPointIdReferences entry must hold a UIDP value found
                                        // among the points. The comparison is exact and ordinal,
                                        // so "01" does not match "1".
                                        if (listPoints.Contains(xmlElement.Value) == false)
                                        {
                                            XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Element_0_direct_on_point_number_1_which_is_not_present_in_list_of_points, xmlElement.Name, xmlElement.Value), ErrorCategory.GeometryError);

                                            if (createListError)
                                            {
                                                listXmlErrors.Add(error);
                                            }

                                            xmlElement.AddAnnotation(error);

                                            isErrors = true;
                                        }
                                    }

                                    // checking on reference to polyline
                                    if (IsPolylineReference(xmlElement))
                                    {
                                        // A reference element must name a ULID present among the
                                        // polylines. When it does, and its FP and TP siblings are
                                        // equal and non-empty, an error goes on the parent if the
                                        // polyline has two known ends that differ. Example: ends
                                        // "3" and "8" with FP = TP = "3" give the error; ends "3"
                                        // and "3" do not.
                                        if (listPolylines.Contains(xmlElement.Value) == false)
                                        {
                                            XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Element_0_direct_on_polyline_number_1_which_is_not_present_in_list_of_polylines, xmlElement.Name, xmlElement.Value), ErrorCategory.GeometryError);

                                            if (createListError)
                                            {
                                                listXmlErrors.Add(error);
                                            }

                                            xmlElement.AddAnnotation(error);

                                            isErrors = true;
                                        }
                                        else
                                        {
                                            XElement xelFP = xmlElement.Parent.Element("FP");
                                            XElement xelTP = xmlElement.Parent.Element("TP");
                                            if (xelFP != null && xelFP.Value != null && xelFP.Value.Length > 0 && xelTP != null && xelTP.Value != null && xelTP.Value.Length > 0 && xelFP.Value == xelTP.Value)
                                            {
                                                List<string> listPolylineEnd = null;
                                                // The ends dictionary is tried first; a ULID missing
                                                // from it, for example because one of its end values
                                                // was empty, is looked up again directly in the
                                                // document.
                                                if (listPolylineEnds.ContainsKey(xmlElement.Value))
                                                {
                                                    listPolylineEnd = listPolylineEnds[xmlElement.Value];
                                                }
                                                if (listPolylineEnd == null)
                                                {
                                                    listPolylineEnd = GetListPolylineEndsID(xmlDocument, xmlElement.Value);
                                                }
                                                if (listPolylineEnd != null && listPolylineEnd.Count == 2 && listPolylineEnd[0] != listPolylineEnd[1])
                                                {
                                                    XmlError error = new XmlError(xmlElement.Parent, ErrorType.Error, string.Format(Resource.Start_FP_and_end_TP_of_polyline_0_identical, xmlElement.Value), ErrorCategory.GeometryError);

                                                    if (createListError)
                                                    {
                                                        listXmlErrors.Add(error);
                                                    }

                                                    xmlElement.Parent.AddAnnotation(error);

                                                    isErrors = true;
                                                }
                                            }

                                        }
                                    }

                                    // checking on reference to polyline
                                    if (IsEndPointsOfPolylineReference(xmlElement))
                                    {
                                        // An FP or TP element must name one of the two end points
                                        // of the polyline held in its sibling. ParentIdName of the
                                        // matching entry gives that sibling's name. An unknown
                                        // polyline yields no ends, which fails too. Example: ends
                                        // "4" and "9"; FP "4" passes and TP "5" is reported.
                                        ParentChild newParentChild = GetEndPointsOfPolylineReference(xmlElement);
                                        if (newParentChild != null && newParentChild.ParentIdName != null && newParentChild.ParentIdName.Length > 0)
                                        {
                                            XElement parentIdEl = xmlElement.Parent.Element(newParentChild.ParentIdName);
                                            if (parentIdEl != null && parentIdEl.Value != null)
                                            {
                                                List<string> listPolylineEnd = null;
                                                if (listPolylineEnds.ContainsKey(parentIdEl.Value))
                                                {
                                                    listPolylineEnd = listPolylineEnds[parentIdEl.Value];
                                                }
                                                if (listPolylineEnd == null)
                                                {
                                                    listPolylineEnd = GetListPolylineEndsID(xmlDocument, parentIdEl.Value);
                                                }
                                                if (listPolylineEnd == null || (listPolylineEnd != null && listPolylineEnd.Contains(xmlElement.Value) == false))
                                                {

                                                    XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Element_0_direct_on_point_number_1_which_is_not_ends_of_polyline_2, xmlElement.Name, xmlElement.Value, parentIdEl.Value), ErrorCategory.GeometryError);

                                                    if (createListError)
                                                    {
                                                        listXmlErrors.Add(error);
                                                    }

                                                    xmlElement.AddAnnotation(error);

                                                    isErrors = true;
                                                }
                                            }
                                        }
                                    }

                                    if (IsBoundaryReference(xmlElement))
                                    {
                                        bool isClosed = true;     // object boundary is closed
                                        // Only the exact text "false" marks the boundary as open;
                                        // any other value, or no Closed element at all, leaves it
                                        // treated as closed.
                                        XElement xelClosed = xmlElement.Element("Closed");
                                        if (xelClosed != null && xelClosed.Value == "false")
                                        {
                                            isClosed = false;
                                        }

                                        XElement xelLines = xmlElement.Element("Lines");
                                        if (xelLines != null)
                                        {
                                            // boundaryPointFirst is where the chain starts,
                                            // polylinePointBefore is where the last accepted line
                                            // ended, boundPolylineULID names that line for the
                                            // error message, and isExit stops further checking
                                            // after the first problem.
                                            string boundPolylineULID = null;
                                            string boundaryPointFirst = null;
                                            string polylinePointBefore = null;
                                            string currentPointBeg = null;
                                            string currentPointEnd = null;
                                            bool isExit = false;


                                            foreach (XElement xelLine in xelLines.Elements("Line"))
                                            {
                                                // Once isExit is set, the remaining Line elements
                                                // are still enumerated but skipped.
                                                if (!isExit)
                                                {
                                                    currentPointBeg = null;
                                                    currentPointEnd = null;

                                                    // шукаємо кінці полілінії
                                                    XElement xelULID = xelLine.Element("ULID");

                                                    // визначаємо початок і кінець полілінії
                                                    if (xelULID != null && xelULID.Value != null && xelULID.Value.Length > 0)
                                                    {
                                                        List<string> listPolylineEnd = null;
                                                        if (listPolylineEnds.ContainsKey(xelULID.Value))
                                                        {
                                                            listPolylineEnd = listPolylineEnds[xelULID.Value];
                                                        }
                                                        if (listPolylineEnd == null)
                                                        {
                                                            listPolylineEnd = GetListPolylineEndsID(xmlDocument, xelULID.Value);
                                                        }
                                                        // Ends are taken in stored order, first point then
                                                        // last point, unless FP and TP below show the line
                                                        // runs backwards.
                                                        if (listPolylineEnd != null && listPolylineEnd.Count == 2)
                                                        {                                                            
                                                            // The line is taken as reversed only when FP and TP
                                                            // differ and are exactly the swapped ends. Example:
                                                            // polyline ends 4 and 9 with FP 9 and TP 4 give
                                                            // begin 9 and end 4.
                                                            currentPointBeg = listPolylineEnd[0];
                                                            currentPointEnd = listPolylineEnd[1];

                                                            XElement xelFP = xelLine.Element("FP");
                                                            XElement xelTP = xelLine.Element("TP");

                                                            // визначення початку і кінця полілінії об'єкта
                                                            if (xelFP != null && xelFP.Value != null && xelFP.Value.Length > 0 && xelTP != null && xelTP.Value != null && xelTP.Value.Length > 0 && xelFP.Value != xelTP.Value && xelFP.Value == listPolylineEnd[1] && xelTP.Value == listPolylineEnd[0])
                                                            {
                                                                // изменим полилинию
                                                                currentPointBeg = listPolylineEnd[1];
                                                                currentPointEnd = listPolylineEnd[0];
                                                            }
                                                        }
                                                    }

                                                    // перевіряємо початок і кінець з межею
                                                    if (currentPointBeg != null && currentPointEnd != null)
                                                    {
                                                        // The first resolvable line fixes the start of the
                                                        // chain and the current end.
                                                        if (boundaryPointFirst == null)
                                                        {
                                                            boundaryPointFirst = currentPointBeg;
                                                            polylinePointBefore = currentPointEnd;
                                                            boundPolylineULID = xelULID.Value;
                                                        }
                                                        else
                                                        {
                                                            // Each following line must begin where the previous
                                                            // one ended. Example: 1→5 followed by 5→9 continues
                                                            // the chain; 1→5 followed by 6→9 reports a break
                                                            // after the first line.
                                                            if (polylinePointBefore == currentPointBeg)
                                                            {
                                                                polylinePointBefore = currentPointEnd;
                                                                boundPolylineULID = xelULID.Value;
                                                            }
                                                            else
                                                            {
                                                                // The message names the last line that joined the
                                                                // chain, which is the line after which the break
                                                                // occurs.
                                                                XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Border_of_object_0_has_break_after_polyline_1, xmlElement.Name, boundPolylineULID), ErrorCategory.GeometryError);

                                                                if (createListError)
                                                                {
                                                                    listXmlErrors.Add(error);
                                                                }

                                                                xmlElement.AddAnnotation(error);

                                                                isErrors = true;

                                                                isExit = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {   // покищо завершимо перевірку, так як одна з полілайн пошкоджена
                                                        // A line whose ends cannot be resolved ends this
                                                        // boundary's check without an error of its own; a
                                                        // missing ULID is reported separately by the
                                                        // polyline reference check.
                                                        isExit = true;
                                                    }
                                                }
                                            }

                                            // проверка на замкнутость 
                                            if (!isExit)
                                            {
                                                // Closure is checked only when the chain had no
                                                // break and the boundary is not marked open.
                                                // Example: 1→5, 5→9, 9→2 starts at 1 and ends at 2,
                                                // so it is reported as not closed.
                                                if (isClosed == true && boundaryPointFirst != null && polylinePointBefore != null && boundaryPointFirst != polylinePointBefore)
                                                {
                                                    XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Border_of_object_0_is_not_closed_polyline_started_from_point_1_and_finished_point_2, xmlElement.Name, boundaryPointFirst, polylinePointBefore), ErrorCategory.GeometryError);

                                                    if (createListError)
                                                    {
                                                        listXmlErrors.Add(error);
                                                    }
                                                    xmlElement.AddAnnotation(error);

                                                    isErrors = true;
                                                }
                                            }
                                        }
                                    }


                                    // проверка на уникальность номеров
                                    if (IsUniqueKeyElement(xmlElement) && xmlElement.Parent != null)
                                    {
                                        // The parent is compared with its earlier siblings of the
                                        // same name that hold a child of the same name. Example:
                                        // three Point elements with UIDP 7 flag the second and the
                                        // third, each only once thanks to isFoundError, while the
                                        // first stays clean. The cost grows with the square of the
                                        // number of siblings.
                                        XElement xelParent = xmlElement.Parent;
                                        bool isFoundError = false;
                                        foreach (XElement xelPrev in xelParent.ElementsBeforeSelf())
                                        {
                                            if (xelPrev.Name == xelParent.Name && !isFoundError && xelPrev.Element(xmlElement.Name) != null && xmlElement.Value == xelPrev.Element(xmlElement.Name).Value)
                                            {
                                                XmlError error = new XmlError(xmlElement, ErrorType.Error, string.Format(Resource.Element_0_with_unique_number_1_2_already_exist, xelParent.Name, xmlElement.Name, xmlElement.Value), ErrorCategory.AttributeError);

                                                if (createListError)
                                                {
                                                    listXmlErrors.Add(error);
                                                }

                                                xmlElement.AddAnnotation(error);

                                                isErrors = true;
                                                isFoundError = true;
                                            }
                                        }
                                    }
                                }
                                #endregion second check for errors

                                // checking data according rules
                                XmlCheckingSet.CheckDataAccordingRules(xmlDocument, listXmlErrors);
                            }
                        }
                    }
                }
                else
                {
                    // No usable schema set: nothing is checked, and the report gets one line and a
                    // false result.
                    report.AppendLine(Resource.XML_Schema_is_not_loaded);                    
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Errors already listed or annotated before the exception remain in place.
                result = false;
                processException(report, e);
            }

            return result;
        }

        // перевіряє окремий елемент
        public bool CheckXML(XObject xmlObject)
        {
            // Rechecks one element or attribute after an edit. It needs schema info left by an
            // earlier full validation; without it nothing is checked and true is returned. Errors
            // are only annotated, never listed, and the result turns false only for a missing
            // schema set or an exception. Other node types are ignored.
            bool result = true;

            _reportProcessing = "";

            try
            {
                if (SchemaSet != null)
                {
                    if (xmlObject is XAttribute || xmlObject is XElement)
                    {
                        bool isErrors = false;

                        // видаляємо аннотацыю про помилки
                        DeleteXmlErrorInXmlDocument(xmlObject as XContainer);

                        // працюємо зі схемою для атрибутів - для того щоб перевірка запускалась у випадку
                        // зміни атрибуту формуємо повідомлення про помилки                        
                        if (xmlObject is XAttribute)
                        {
                            // The attribute's own schema attribute from the earlier validation is
                            // used; its old annotations are removed before the partial validation.
                            XAttribute xmlAttribute = (xmlObject as XAttribute);
                            IXmlSchemaInfo xmlSchemaInfoAttr = xmlAttribute.GetSchemaInfo();
                            if (xmlSchemaInfoAttr != null && xmlSchemaInfoAttr.SchemaAttribute != null)
                            {
                                xmlAttribute.RemoveAnnotations<XmlError>();
                                List<XmlError> localListError = new List<XmlError>();
                                // Partial validation against that schema attribute; errors are
                                // attached to their senders afterwards, so attributes do receive
                                // annotations in this method.
                                xmlAttribute.Validate(xmlSchemaInfoAttr.SchemaAttribute, SchemaSet, (o, vea) =>
                                    {
                                        ErrorCategory category = ErrorCategory.None;
                                        string message = TranslateXmlMessage(vea.Message, ref category);
                                        XmlError error = new XmlError(o, ErrorType.Error, message, category);
                                        if (o is XObject)
                                        {
                                            localListError.Add(error);
                                        }

                                        isErrors = true;
                                    }
                                    , true);

                                // обрабатываем ошибки.
                                foreach (XmlError xmlError in localListError)
                                {
                                    if (xmlError.Sender is XObject)
                                    {
                                        ((XObject)xmlError.Sender).AddAnnotation(xmlError);
                                    }
                                }
                            }
                        }

                        // працюємо зі схемою для елементів - для того щоб перевірка запускалась у випадку
                        // зміни елементу формуємо повідомлення про помилки                        
                        if (xmlObject is XElement)
                        {
                            // The element, its descendants and all their attributes are cleared,
                            // because DeleteXmlErrorInXmlDocument above does not touch the
                            // container itself.
                            XElement xmlElement = (xmlObject as XElement);
                            IXmlSchemaInfo xmlSchemaInfoEl = xmlElement.GetSchemaInfo();
                            if (xmlSchemaInfoEl != null && xmlSchemaInfoEl.SchemaElement != null)
                            {
                                foreach (XElement xel in xmlElement.DescendantsAndSelf())
                                {
                                    foreach (XAttribute xatr in xel.Attributes())
                                    {
                                        xatr.RemoveAnnotations<XmlError>();
                                    }
                                    xel.RemoveAnnotations<XmlError>();
                                }

                                List<XmlError> localListError = new List<XmlError>();
                                // Partial validation with addSchemaInfo set to true also refreshes
                                // schema info for the edited subtree.
                                xmlElement.Validate(xmlSchemaInfoEl.SchemaElement, SchemaSet, (o, vea) =>
                                    {
                                        ErrorCategory category = ErrorCategory.None;
                                        string message = TranslateXmlMessage(vea.Message, ref category);
                                        XmlError error = new XmlError(o, ErrorType.Error, message, category);
                                        if (o is XObject)
                                        {
                                            localListError.Add(error);
                                        }

                                        isErrors = true;
                                    }
                                    , true);


                                // обрабатываем ошибки.
                                foreach (XmlError xmlError in localListError)
                                {
                                    if (xmlError.Sender is XObject)
                                    {
                                        ((XObject)xmlError.Sender).AddAnnotation(xmlError);
                                    }
                                }

                                // перевіряємо окремий елемент
                                List<string> listPoints = GetListPointID(xmlElement.Document);
                                // Point and polyline ids come from the whole document, so
                                // references inside the edited subtree resolve against every point
                                // and polyline. No ends dictionary is built; each end lookup
                                // queries the document, and boundary continuity is not checked
                                // here.
                                List<string> listPolylines = GetListPolylineID(xmlElement.Document);

                                // The same element rules as the full check run on the element and
                                // all its descendants, without adding anything to a list.
                                foreach (XElement xel in xmlElement.DescendantsAndSelf())
                                {
                                    string xmlElementPath = GetXElementPath(xel);
                                    XmlDictionary xmlDictionary = XmlCheckingSet.GetXmlDictionaryByXmlPath(xmlElementPath);
                                    XmlDictionaryToXmlPath xmlDictionaryToXmlPath = XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlPath(xmlElementPath);

                                    if (xmlDictionary != null && xmlDictionaryToXmlPath != null && xmlDictionaryToXmlPath.CheckByDictionary == true)
                                    {
                                        if ((xel.Value != null && xel.Value.Length > 0) || ((xel.Value == null || (xel.Value != null && xel.Value.Length == 0)) && xmlDictionaryToXmlPath.IsEmptyItem == false))
                                        {
                                            XmlDictionaryItem xmlDictionaryItem = null;
                                            if (xmlDictionaryToXmlPath.IsTitleViewOnly == true)
                                            {
                                                xmlDictionaryItem = xmlDictionary.GetItemByTitle(xel.Value);
                                            }
                                            else
                                            {
                                                xmlDictionaryItem = xmlDictionary.GetItem(xel.Value);
                                            }

                                            if (xmlDictionaryItem == null)
                                            {
                                                XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Element_value_0_1_not_correspond_classificator_2_3, xel.Name, xel.Value, xmlDictionary.Name, xmlDictionary.Description), ErrorCategory.AttributeError);

                                                xel.AddAnnotation(error);

                                                isErrors = true;
                                            }
                                        }
                                    }

                                    // checking on reference to point
                                    if (IsPointReference(xel))
                                    {
                                        if (listPoints.Contains(xel.Value) == false)
                                        {
                                            XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Element_0_direct_on_point_number_1_which_is_not_present_in_list_of_points, xel.Name, xel.Value), ErrorCategory.GeometryError);
                                            
                                            xel.AddAnnotation(error);

                                            isErrors = true;
                                        }
                                    }

                                    // checking on reference to polyline
                                    if (IsPolylineReference(xel))
                                    {
                                        if (listPolylines.Contains(xel.Value) == false)
                                        {
                                            XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Element_0_direct_on_polyline_number_1_which_is_not_present_in_list_of_polylines, xel.Name, xel.Value), ErrorCategory.GeometryError);

                                            xel.AddAnnotation(error);

                                            isErrors = true;
                                        }
                                        else
                                        {
                                            XElement xelFP = xel.Parent.Element("FP");
                                            XElement xelTP = xel.Parent.Element("TP");
                                            if (xelFP != null && xelFP.Value != null && xelFP.Value.Length > 0 && xelTP != null && xelTP.Value != null && xelTP.Value.Length > 0 && xelFP.Value == xelTP.Value)
                                            {
                                                // Ends are read straight from the document for each
                                                // reference, since no ends dictionary exists in this
                                                // method.
                                                List<string> listPolylineEnd = GetListPolylineEndsID(xmlElement.Document, xel.Value);

                                                if (listPolylineEnd != null && listPolylineEnd.Count == 2 && listPolylineEnd[0] != listPolylineEnd[1])
                                                {
                                                    XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Start_FP_and_end_TP_of_polyline_0_identical, xel.Value), ErrorCategory.GeometryError);

                                                    // As in the full check, the identical-ends error is
                                                    // attached to the parent Line, although its sender
                                                    // is the reference element.
                                                    xel.Parent.AddAnnotation(error);

                                                    isErrors = true;
                                                }
                                            }

                                        }
                                    }
                                    // checking on reference to polyline
                                    if (IsEndPointsOfPolylineReference(xel))
                                    {
                                        ParentChild newParentChild = GetEndPointsOfPolylineReference(xel);
                                        if (newParentChild != null && newParentChild.ParentIdName != null && newParentChild.ParentIdName.Length > 0)
                                        {
                                            XElement parentIdEl = xel.Parent.Element(newParentChild.ParentIdName);
                                            if (parentIdEl != null && parentIdEl.Value != null)
                                            {
                                                List<string> listPolylineEnd = GetListPolylineEndsID(xmlElement.Document, parentIdEl.Value);

                                                if (listPolylineEnd == null || (listPolylineEnd != null && listPolylineEnd.Contains(xel.Value) == false))
                                                {
                                                    XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Element_0_direct_on_point_number_1_which_is_not_ends_of_polyline_2, xel.Name, xel.Value, parentIdEl.Value), ErrorCategory.GeometryError);

                                                    xel.AddAnnotation(error);

                                                    isErrors = true;
                                                }
                                            }
                                        }
                                    }

                                    // проверка на уникальность номеров
                                    if (IsUniqueKeyElement(xel) && xel.Parent != null)
                                    {
                                        XElement xelParent = xel.Parent;
                                        bool isFoundError = false;
                                        foreach (XElement xelPrev in xelParent.ElementsBeforeSelf())
                                        {
                                            if (xelPrev.Name == xelParent.Name && !isFoundError && xelPrev.Element(xel.Name) != null && xel.Value == xelPrev.Element(xel.Name).Value)
                                            {
                                                XmlError error = new XmlError(xel, ErrorType.Error, string.Format(Resource.Element_0_with_unique_number_1_2_already_exist, xelParent.Name, xel.Name, xel.Value), ErrorCategory.AttributeError);

                                                xel.AddAnnotation(error);

                                                isErrors = true;
                                                isFoundError = true;
                                            }
                                        }
                                    }
                                }

                                // checking data according rules
                                XmlCheckingSet.CheckDataAccordingRules(xmlElement, null);
                            }
                        }
                    }
                }
                else
                {
                    // The report line starts with a line break.
                    _reportProcessing = "\r\n" + Resource.XML_Schema_is_not_loaded;
                    result = false;
                }
            }
            catch (Exception e)
            {
                result = false;
                StringBuilder resultExp = new StringBuilder();
                processException(resultExp, e);

                // Replaces whatever report text existed before with the exception messages.
                _reportProcessing = resultExp.ToString();
            }

            return result;
        }

        /// <summary>
        /// Создает новый XML документ согласно загруженной схеме.
        /// Новый XML документ создается только с обязательными к созданию элментами в соответствии с описанием схемы.
        /// Метод. Создает новый XML документ по загруженной схеме.
        /// </summary>
        /// <param name="isCreateOptionalElements">указывает нужно ли создавать опциональные элементы</param>
        /// <returns>новый XML документ</returns>
        public XDocument CreateNewXML(bool isCreateOptionalElements)
        {
            // Builds a document from the schema set that SchemaSet returns. The result is null
            // when there is no schema set or an exception occurs, and the reason is left in
            // ReportProcessing.
            XDocument xmlDoc = null;

            StringBuilder report = new StringBuilder();
            _reportProcessing = "";

            try
            {
                if (SchemaSet != null)
                {
                    XmlSchema xmlS = null;
                    // The loop keeps the last schema enumerated, so with several schemas in the
                    // set only that one is used.
                    foreach (XmlSchema schema in SchemaSet.Schemas())
                    {
                        xmlS = schema;
                    }

                    if (xmlS != null)
                    {
                        // освновной элемент
                        foreach (XmlSchemaObject xmlItem in xmlS.Items)
                        {
                            // Each global element builds a new document that replaces the previous
                            // one, so the root returned comes from the last global element in
                            // Items.
                            if (xmlItem is XmlSchemaElement)
                            {
                                XmlSchemaElement xmlSchemaEl = (xmlItem as XmlSchemaElement);
                                xmlDoc = new XDocument(CreateXElementByXmlSchemaElement(xmlSchemaEl, isCreateOptionalElements));
                            }
                        }
                    }
                    else
                    {
                        _reportProcessing = "\r\n" + Resource.XML_Schema_is_not_loaded;
                    }
                }
                else
                {
                    _reportProcessing = "\r\n" + Resource.XML_Schema_is_not_loaded;
                }
            }
            catch (Exception e)
            {
                StringBuilder resultExp = new StringBuilder();
                processException(resultExp, e);

                _reportProcessing = resultExp.ToString();
            }

            return xmlDoc;
        }

        #region Область статических членов - для проверки файлов стандартных XSD схем
        //      Загружает заданный набор XSD схем
        static XSDItem commonXSDItem = null;
        /// <summary>
        /// Shared by all instances and set by LoadStaticSchemaSet; SchemaSet falls back to this
        /// item whenever no usable current item exists.
        /// </summary>
        public static XSDItem CommonXSDItem
        {
            set { commonXSDItem = value; }
            get { return commonXSDItem; }
        }

        /// <summary>
        /// Raising this makes the next constructed instance reload the common schema set; the
        /// constructor then lowers it again.
        /// </summary>
        public static bool IsReloadStaticSchemaSet
        {
            set { _isReloadStaticSchemaSet = value; }
            get { return _isReloadStaticSchemaSet; }
        }

        static bool _isReloadStaticSchemaSet = false;

        // елементи, значення яких є посиланнями на вузли
        public static ParentChild[] arrPointIdReferences = new ParentChild[]
        {
            new ParentChild("Points", "P"),
            new ParentChild("ControlPoint", "P")
        };

        // елементи, значення яких є посиланнями на полілінії
        public static ParentChild[] arrPolylineIdReferences = new ParentChild[]
        {
            new ParentChild("Line", "ULID")
        };

        // елементи, значення яких є посиланнями на кінці полілінії
        public static ParentChild[] arrEndPointsOfPolylineIdReferences = new ParentChild[]
        {
            new ParentChild("Line", "FP", "ULID"),
            new ParentChild("Line", "TP", "ULID")
        };

        // елементи з унікальними номерами
        public static ParentChild[] arrUniqueKeyElement = new ParentChild[]
        {
            new ParentChild("Point", "UIDP"),
            new ParentChild("Line", "ULID"),
            new ParentChild("PL", "ULID")
        };

        // елементи, що описують межу об'єкта
        public static ParentChild[] arrBoundaryElement = new ParentChild[]
        {
            new ParentChild("Externals", "Boundary"),
            new ParentChild("Internals", "Boundary"),
            new ParentChild("AdjacentUnitInfo", "AdjacentBoundary"),
            new ParentChild("AdjacentUnitInfo", "Conflict")
        };

        // переклади повідомлень перевірки за схемою
        public static MessageTranslator[] messageTranslations = new MessageTranslator[]
        {
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The element ", "Елемент ", " has invalid child element ", " має неприпустимий дочірній елемент ", ". List of possible elements expected: ", ". Очікується один із можливих елементів: ", ".", "." }),
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The ", "Атрибут ", " attribute is not declared.", " не є допустимим." }),
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The value of the ", "Значення елементу ", " element does not equal its fixed value.", " не відповідає зафіксованому значенню." }),
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The element ", "Елемент ", " cannot contain text.", "не може містити текст." }),
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The element ", "Елемент ", " cannot contain text. List of possible elements expected: ", "не може містити текст. Очікується один із можливих елементів: ", ".", "." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Enumeration constraint failed.", " - Не відповідає жодному значенню заданому у переліку." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Pattern constraint failed.", " - Не відповідає заданому формату." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinExclusive constraint failed.", " - Менше за мінімально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinInclusive constraint failed.", " - Менше за мінімально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxExclusive constraint failed.", " - Перевищує максимально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxInclusive constraint failed.", " - Перевищує максимально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Length constraint failed.", " - Не відповідає заданій довжині." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinLength constraint failed.", " - Довжина менше мінімально допустимої." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The actual length is less than the MinLength value.", " - Довжина менше мінімально допустимої." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxLength constraint failed.", " - Перевищує максимально допустиму довжину." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The actual length is greater than the MaxLength value.", " - Перевищує максимально допустиму довжину." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The TotalDigits constraint failed.", " - Перевищує кількість допустимих цифр." }),
            new MessageTranslator(ErrorCategory.FileStructureError, new string[] { "The element ", "Елемент ", " has invalid child element ", " має неприпустимий дочірній елемент ", ".", "." }),
            new MessageTranslator(ErrorCategory.MissingObject, new string[] { "The required attribute ", "Відсутній обов'язковий атрибут ", " is missing.", "." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Елемент ", " element is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The string ", " - Значення ", " is not a valid ", " не є допустимим ", " value.", " значенням." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The string ", " - Значення ", " is not a valid ", " не є допустимим ", " value.", " значенням." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Enumeration constraint failed.", " - Не відповідає жодному значенню заданому у переліку." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Pattern constraint failed.", " - Не відповідає заданому формату." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinExclusive constraint failed.", " - Менше за мінімально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinInclusive constraint failed.", " - Менше за мінімально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxExclusive constraint failed.", " - Перевищує максимально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxInclusive constraint failed.", " - Перевищує максимально допустиме значення." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The Length constraint failed.", " - Не відповідає заданій довжині." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MinLength constraint failed.", " - Довжина менше мінімально допустимої." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The MaxLength constraint failed.", " - Перевищує максимально допустиму довжину." }),
            new MessageTranslator(ErrorCategory.AttributeError, "http://www.w3.org/2001/", "", 0, new string[] { "The ", "Атрибут ", " attribute is invalid - The value ", " - значення ", " is invalid according to its datatype ", " не відповідає типу даних ", " - The TotalDigits constraint failed.", " - Перевищує кількість допустимих цифр." }),
            new MessageTranslator(ErrorCategory.MissingObject, new string[] { "The element ", "Елемент ", " has incomplete content. List of possible elements expected: ", " має неповний зміст. Очікується один із можливих елементів: ", ".", "." })
        };

        /// <summary>
        /// Runs once before the first use of the type, after all static initializers, including
        /// Config and the lookup tables. If LoadStaticSchemaSet throws, the type initializer fails
        /// and every later use of the class throws TypeInitializationException.
        /// </summary>
        static XmlProcessing()
        {
            LoadStaticSchemaSet();
        }

        static void LoadStaticSchemaSet()
        {
            // A null Config cannot be recovered from here, so the text gathered while loading the
            // configuration becomes the exception message.
            if (Config == null)
            {
                throw new Exception(XmlProcessingConfig.ReportConfigLoading.ToString());
            }

            // When Config has no common entry, CommonXSDItem keeps its previous value, which is
            // null on the first load.
            XSDItem xsdItem = Config.GetXSDItem(XSDType.Coomon_XSD);
            if (xsdItem != null)
            {
                CommonXSDItem = new XSDItem(xsdItem);
                // LoadSchemaSet's outcome is kept in the item, whose IsLoadingSuccess decides
                // whether SchemaSet may fall back to it.
                CommonXSDItem.LoadSchemaSet();
            }
        }

        /// <summary>
        /// Finds an embedded resource of this assembly by its exact, case-sensitive name and loads
        /// it as a schema set. When the assembly has no resources or the name is null or empty,
        /// nothing is loaded and true is returned with report unchanged.
        /// </summary>
        internal static bool LoadSchemaSetFromAssembly(string fileNameInAssembly, ref XmlSchemaSet xmlSchemaSet, ref string report)
        {
            bool res = true;
            // The current directory is saved and restored in finally, matching
            // LoadSchemaSetFromFile.
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();

            try
            {
                string[] resArray = Assembly.GetAssembly(typeof(XmlProcessing)).GetManifestResourceNames();

                if (resArray != null && resArray.GetLength(0) > 0
                    && fileNameInAssembly != null && fileNameInAssembly.Length > 0)
                {
                    int loop = 0;

                    for (loop = 0; loop < resArray.GetLength(0); loop++)
                    {
                        if (resArray[loop] == fileNameInAssembly)
                        {
                            using (System.IO.Stream resourceStream = Assembly.GetAssembly(typeof(XmlProcessing)).GetManifestResourceStream(resArray[loop]))
                            {
                                res = LoadSchemaSet(resourceStream, ref xmlSchemaSet, ref report);
                                break;
                            }
                        }
                    }

                    // The index reaches the length only when no name matched, because a match
                    // leaves the loop through break.
                    if (loop == resArray.GetLength(0))
                    {
                        res = false;
                        report = String.Format("\r\nПомилка завантаження файлу: ресурс '{0}' не знайдено.", fileNameInAssembly);
                    }
                }
            }
            catch (Exception exc)
            {
                res = false;
                StringBuilder exceptionResult = new StringBuilder();
                processException(exceptionResult, exc);
                report = exceptionResult.ToString();
            }
            finally
            {
                Directory.SetCurrentDirectory(currentDirectory);
            }

            return res;
        }

        /// <summary>
        /// Loads an XSD file into the set. The current directory is switched to the file's folder
        /// during loading and restored in finally, so relative locations resolved while the set
        /// compiles are taken from that folder.
        /// </summary>
        internal static bool LoadSchemaSetFromFile(string fileName, ref XmlSchemaSet xmlSchemaSet, ref string report)
        {
            bool res = true;
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();

            try
            {
                // A bare file name gives an empty directory, and SetCurrentDirectory then throws;
                // the catch below turns that into a false result with the exception text.
                string directory = Path.GetDirectoryName(fileName);
                Directory.SetCurrentDirectory(directory);

                using (FileStream fileStream = File.OpenRead(fileName))
                {
                    res = LoadSchemaSet(fileStream, ref xmlSchemaSet, ref report);
                }
            }
            catch (Exception exc)
            {
                res = false;
                StringBuilder exceptionResult = new StringBuilder();
                processException(exceptionResult, exc);
                report = exceptionResult.ToString();
            }
            finally
            {
                Directory.SetCurrentDirectory(currentDirectory);
            }

            return res;
        }

        //      Загружає схему
        private static bool LoadSchemaSet(Stream stream, ref XmlSchemaSet xmlSchemaSet, ref string report)
        {
            // Adds one schema from the stream to the set, creating the set when null, and compiles
            // it. Any validation warning or error, or any exception, yields false; on exception
            // the caller's set is replaced with null. report receives the validation text first
            // and the exception text after it.
            bool res = true;
            XmlReader xmlR = null;

            // The shared static builder is replaced for each call, and ValidationCallback appends
            // to whichever builder the field holds at that moment.
            _validationReport = new StringBuilder();
            lock (_validationReport)
            {
            
            StringBuilder exceptionReport = new StringBuilder();

            try
            {
                xmlR = System.Xml.XmlReader.Create(stream);

                if (xmlSchemaSet == null)
                {
                    xmlSchemaSet = new System.Xml.Schema.XmlSchemaSet();
                }

                // With a handler attached, schema problems found by Add and Compile arrive through
                // ValidationCallback instead of being thrown. A new handler is attached on every
                // call, including calls that reuse the same set.
                xmlSchemaSet.ValidationEventHandler += new ValidationEventHandler(ValidationCallback);

                // A null target namespace makes the set take the namespace declared inside the
                // schema itself.
                xmlSchemaSet.Add(null, xmlR);
                xmlSchemaSet.Compile();
            }
            catch (Exception exc)
            {
                xmlSchemaSet = null;
                res = false;

                processException(exceptionReport, exc);
            }
            finally
            {
                if (xmlR != null)
                {
                    xmlR.Close();
                }
            }

            // Even a warning makes the load count as failed, because any text from the callback
            // turns the result false.
            if (_validationReport.Length > 0)
            {
                res = false;
            }

            report = _validationReport.ToString() + exceptionReport.ToString();
            }

            return res;
        }

        private static StringBuilder _validationReport = new StringBuilder();

        //      Метод, вызываемый при ошибке валидации
        private static void ValidationCallback(object sender, ValidationEventArgs args)
        {
            // Writes a severity tag line and then the message without a trailing line break, so a
            // second event's tag follows directly on the same line as the first message.
            if (args.Severity == XmlSeverityType.Warning)
                _validationReport.AppendLine("WARNING: ");
            else if (args.Severity == XmlSeverityType.Error)
                _validationReport.AppendLine("ERROR: ");

            _validationReport.Append(args.Message);
        }

        //      Сохраняет описанную структуру данных UkrainianCadastralExchangeFile в XML файл
        public static void SaveXMLData(string fileName, UkrainianCadastralExchangeFile exchangeFileData, ref StringBuilder report)
        {
            // A null report is replaced so exception text always has somewhere to go; otherwise
            // this method reports nothing and returns nothing.
            if (report == null)
            {
                report = new StringBuilder();
            }

            XmlWriter xmlWriter = null;
            try
            {
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;

                // XmlWriter.Create on a file name creates or overwrites that file, with indented
                // output.
                xmlWriter = XmlWriter.Create(fileName, writerSettings);

                XmlSerializer xs = new XmlSerializer(typeof(UkrainianCadastralExchangeFile));
                xs.Serialize(xmlWriter, exchangeFileData);
            }
            catch (Exception exc)
            {
                // A failure leaves whatever part was already written in the file, which the
                // finally block closes.
                processException(report, exc);
            }
            finally
            {
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
        }

        #region Область вспомогательных статических методов для обработки системной ошибки

        /// <summary>
        /// Walks the InnerException chain from the outer exception inward, writing one line per
        /// level: the outer message uses the Exception_0 format and each inner one uses
        /// InnerException_0.
        /// </summary>
        internal static void processException(StringBuilder report, Exception e)
        {
            for (Exception innerExp = e; innerExp != null; innerExp = innerExp.InnerException)
            {
                if (innerExp == e)
                {
                    report.AppendLine(String.Format(Resource.Exception_0, innerExp.Message));
                }
                else
                {
                    report.AppendLine(String.Format(Resource.InnerException_0, innerExp.Message));
                }
            }
        }

        #endregion Область вспомогательных статических методов для обработки системной ошибки

        /// <summary>
        /// Метод. Определяет зависимые элементы. Элементы, значения которых являются ссылками на значения других элементов.
        /// </summary>
        /// <param name="element">элемент для проверки</param>
        /// <returns>истина, если данный элемент является зависимым. иначе - ложь</returns>
        public static Boolean IsBoundaryReference(XElement element)
        {
            // True when the element's name and its parent's name match an arrBoundaryElement entry
            // read through ChildName and ParentName. A null element or a root element always gives
            // false.
            if (element != null && element.Parent != null)
            {
                foreach (ParentChild parentChild in arrBoundaryElement)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Метод. Определяет зависимые элементы. Элементы, значения которых являются ссылками на значения других элементов.
        /// </summary>
        /// <param name="element">элемент для проверки</param>
        /// <returns>истина, если данный элемент является зависимым. иначе - ложь</returns>
        public static Boolean IsPointReference(XElement element)
        {
            // Same name matching against arrPointIdReferences; the full checks use it to decide
            // which element values must be known point UIDPs.
            if (element != null && element.Parent != null)
            {
                foreach (ParentChild parentChild in arrPointIdReferences)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Метод. Определяет зависимые элементы. Элементы, значения которых являются ссылками на значения других элементов.
        /// </summary>
        /// <param name="element">элемент для проверки</param>
        /// <returns>истина, если данный элемент является зависимым. иначе - ложь</returns>
        public static Boolean IsPolylineReference(XElement element)
        {
            // Same name matching against arrPolylineIdReferences; matched element values must be
            // known polyline ULIDs.
            if (element != null && element.Parent != null)
            {
                foreach (ParentChild parentChild in arrPolylineIdReferences)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Метод. Определяет зависимые элементы. Элементы, значения которых являются ссылками на значения других элементов.
        /// </summary>
        /// <param name="element">элемент для проверки</param>
        /// <returns>истина, если данный элемент является зависимым. иначе - ложь</returns>
        public static Boolean IsEndPointsOfPolylineReference(XElement element)
        {
            // Same name matching against arrEndPointsOfPolylineIdReferences; matched values must
            // be an end point of the polyline named by a sibling element.
            if (element != null && element.Parent != null)
            {
                foreach (ParentChild parentChild in arrEndPointsOfPolylineIdReferences)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Метод. Определяет зависимые элементы. Элементы, значения которых являются ссылками на значения других элементов.
        /// </summary>
        /// <param name="element">элемент для проверки</param>
        /// <returns>истина, если данный элемент является зависимым. иначе - ложь</returns>
        public static ParentChild GetEndPointsOfPolylineReference(XElement element)
        {
            // Returns the matching arrEndPointsOfPolylineIdReferences entry itself, so callers can
            // read its ParentIdName; it returns null where IsEndPointsOfPolylineReference returns
            // false.
            if (element != null && element.Parent != null)
            {
                foreach (ParentChild parentChild in arrEndPointsOfPolylineIdReferences)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return parentChild;
                    }
                }
            }
            return null;
        }


        public static Boolean IsUniqueKeyElement(XElement element)
        {
            // Matches against arrUniqueKeyElement; the parent test sits inside the loop, so a root
            // element never matches.
            if (element != null)
            {
                foreach (ParentChild parentChild in arrUniqueKeyElement)
                {
                    if (parentChild.ChildName == element.Name.ToString()
                        && element.Parent != null
                        && parentChild.ParentName == element.Parent.Name.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Путь в X-Path до узла где описаны точки.
        /// </summary>
        public static string XmlPathToPoints
        {
            // Read from Config on every access, so a replaced Config takes effect immediately for
            // every point lookup.
            get { return XmlProcessing.Config.Points_XmlPath; }
        }

        /// <summary>
        /// Путь в X-Path до узла где описаны полилинии.
        /// </summary>
        public static string XmlPathToPolylines
        {
            // Read from Config on every access, like XmlPathToPoints.
            get { return XmlProcessing.Config.Polylines_XmlPath; }
        }

        /// <summary>
        /// Метод. Возвращает точку из заданного узла XML файла.
        /// </summary>
        /// <param name="elementPoint">заданный XML узел</param>
        /// <param name="xmlPoint">коорднитная точка</param>
        /// <returns>истина - если операция выполнена успешно. иначе - ложь</returns>
        public static bool GetXmlPoint(XElement elementPoint, ref XmlPoint xmlPoint)
        {
            // Builds one XmlPoint from X, Y and UIDP children. All three must exist, UIDP must
            // parse as an integer and the coordinates as numbers with '.' as the decimal separator
            // whatever the machine culture. Any missing child or parse failure returns false with
            // xmlPoint null. A null elementPoint is not handled.
            bool res = false;
            xmlPoint = null;

            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NegativeSign = "-";
            nfi.NumberDecimalSeparator = ".";

            int? id = null;
            double? y = null;
            double? x = null;

            XElement xElement = elementPoint.Element("X");
            XElement yElement = elementPoint.Element("Y");
            XElement idElement = elementPoint.Element("UIDP");

            string pointInformation = null;

            if (idElement != null && idElement.Value != null && idElement.Value.Trim().Length > 0)
            {
                pointInformation = "Вузол UIDP - " + idElement.Value.Trim() + ". ";
            }

            if (xElement != null && yElement != null && idElement != null)
            {
                try
                {
                    // The id, y and x are parsed in that order; a failure in any of them ends in
                    // the catch below before an XmlPoint is made.
                    id = Convert.ToInt32(idElement.Value, nfi);
                    y = Convert.ToDouble(yElement.Value, nfi);
                    x = Convert.ToDouble(xElement.Value, nfi);

                    xmlPoint = new XmlPoint(id.Value, y.Value, x.Value);

                    res = true;                    
                }
                catch
                {
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Fills listXmlPoint with the Point children of the container found at XmlPathToPoints,
        /// kept sorted by UIDP. Returns false when any point is missing data, fails to parse,
        /// repeats an id, or the container is absent; errors are added only when listXmlErrors is
        /// given. A null document leaves an empty list and false.
        /// </summary>
        public static bool GetListXmlPoints(XDocument xmlDocument, ref List<XmlPoint> listXmlPoint, List<XmlError> listXmlErrors)
        {
            bool res = false;

            // The caller's list is cleared rather than replaced, so any existing reference to it
            // sees the new contents.
            if (listXmlPoint == null)
            {
                listXmlPoint = new List<XmlPoint>();
            }
            else
            {
                listXmlPoint.Clear();
            }

            if (xmlDocument != null)
            {
                NumberFormatInfo nfi = new NumberFormatInfo();
                nfi.NegativeSign = "-";
                nfi.NumberDecimalSeparator = ".";

                string xmlPathToPoints = XmlPathToPoints;

                // Only the first node matching the path is read, and only its children named
                // Point.
                XElement xelPoints = xmlDocument.XPathSelectElement(xmlPathToPoints);

                if (xelPoints != null)
                {
                    res = true;                    

                    // listId mirrors listXmlPoint entry for entry: listId[i] equals
                    // listXmlPoint[i].Id and both stay sorted ascending, which lets BinarySearch
                    // below find duplicates and insertion points.
                    List<int> listId = new List<int>();
                    int maxId = -1;

                    foreach (XElement pointXel in xelPoints.Elements("Point"))
                    {
                        int? id = null;
                        double? y = null;
                        double? x = null;

                        string pointInformation = "";

                        XElement xElement = pointXel.Element("X");
                        XElement yElement = pointXel.Element("Y");
                        XElement idElement = pointXel.Element("UIDP");

                        if (idElement != null && idElement.Value != null && idElement.Value.Trim().Length > 0)
                        {
                            pointInformation = "Вузол UIDP - " + idElement.Value.Trim() + ". ";
                        }

                        if (xElement != null && yElement != null && idElement != null)
                        {
                            try
                            {
                                id = Convert.ToInt32(idElement.Value, nfi);
                                y = Convert.ToDouble(yElement.Value, nfi);
                                x = Convert.ToDouble(xElement.Value, nfi);

                                    bool canCheck = false;

                                    // Fast path: the first point, or any id larger than every id
                                    // so far, is simply appended. Example: ids 1, 2, 3 arrive in
                                    // order and each is appended without a search.
                                    if (listXmlPoint.Count == 0)
                                    {
                                        canCheck = true;
                                        maxId = id.Value;
                                    }
                                    else if (maxId < id.Value)
                                    {
                                        canCheck = true;
                                        maxId = id.Value;
                                    }

                                    if (canCheck)
                                    {
                                        listId.Add(id.Value);

                                        // constructor do not throw exception

                                        listXmlPoint.Add(new XmlPoint(id.Value, y.Value, x.Value));
                                    }
                                    else
                                    {
                                        // BinarySearch returns the index of an equal id, which
                                        // marks a duplicate, or the bitwise complement of the
                                        // index where the id belongs. Example: ids 1, 3, 3 make
                                        // the second 3 find index 1 and get reported.
                                        int indexValue = listId.BinarySearch(id.Value);

                                        if (indexValue >= 0)
                                        {
                                            res = false;

                                            if (listXmlErrors != null)
                                            {
                                                string message = pointInformation + "Вузол з UIDP = " + id.Value.ToString() + " уже існує.";
                                                string fullDescription = "UIDP вузла повинен бути унікальним.";

                                                AddError(pointXel, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                            }
                                        }
                                        else if ((~indexValue) <= listXmlPoint.Count)
                                        {
                                            // Inserting at the complement keeps both lists sorted.
                                            // Example: ids 1, 3, 2 give a search result of ~1 for
                                            // id 2, so it goes to index 1 and the ids read 1, 2,
                                            // 3.
                                            listId.Insert(~indexValue, id.Value);

                                            // constructor do not throw exception

                                            listXmlPoint.Insert(~indexValue, new XmlPoint(id.Value, y.Value, x.Value));
                                        }
                                        else
                                        {
                                            listId.Add(id.Value);

                                            // constructor do not throw exception

                                            listXmlPoint.Add(new XmlPoint(id.Value, y.Value, x.Value));
                                        }
                                    }                                
                            }
                            catch (Exception exc)
                            {
                                // A parse failure is reported with the exception text flattened
                                // onto one line, and the point is left out.
                                res = false;

                                if (listXmlErrors != null)
                                {
                                    string message = pointInformation + "Помилка визначення значення атрибуту вузла полігона кадастрової одиниці.";
                                    string fullDescription = "";

                                    StringBuilder report = new StringBuilder();
                                    RALTAZO.DataProcessing.ExceptionHandler.processException(report, exc);

                                    fullDescription = report.ToString().Replace("\r\n", " ").Replace("\n", " ");

                                    AddError(pointXel, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                }
                            }
                        }
                        else
                        {
                            // Missing children are named in the description. Example: X and UIDP
                            // missing give the plural wording followed by "X, UIDP." after the
                            // trailing comma and space are cut.
                            res = false;

                            if (listXmlErrors != null)
                            {
                                string fullDescription = "";
                                // The number of missing children picks the singular or the plural
                                // wording.
                                int cntAttr = (xElement == null ? 1 : 0) + (yElement == null ? 1 : 0) + (idElement == null ? 1 : 0);

                                string messageError = pointInformation + ((cntAttr > 1) ? "Відсутні обов'язкові атрибути вузла полігона кадастрової одиниці." : "Відсутній обов'язковий атрибут вузла полігона кадастрової одиниці.");
                                fullDescription += (cntAttr > 1) ? "Відсутні обов'язкові атрибути: " : "Відсутній обов'язковий атрибут ";
                                
                                
                                if (xElement == null)
                                {
                                    fullDescription += "X, ";
                                }
                                if (yElement == null)
                                {
                                    fullDescription += "Y, ";
                                }
                                if (idElement == null)
                                {
                                    fullDescription += "UIDP, ";
                                }
                                fullDescription = fullDescription.Substring(0, fullDescription.Length - 2) + ".";

                                AddError(pointXel, ErrorType.Error, messageError, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                            }
                        }
                    }
                }
                else
                {
                    // No container at the configured path is reported on the document root.
                    res = false;

                    if (listXmlErrors != null)
                    {
                        string message = "Відсутня інформація про координати вузлів полігона кадастрової одиниці.";
                        string fullDescription = "Шлях '" + XmlPathToPoints + "' в xml документі не виявлено.";
                        AddError(xmlDocument.Root, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Метод. Возвращает полилинию из заданного узла XML файла.
        /// </summary>
        /// <param name="xmlDocument">XML файл</param>
        /// <param name="elementPoint">заданный XML узел</param>
        /// <param name="xmlPolyline">объект полилинии</param>
        /// <param name="listXmlPoint">перечень всех точек в XML файле</param>
        /// <returns>истина - если операция выполнена успешно. иначе - ложь</returns>
        public static Boolean GetXmlPolyline(XDocument xmlDocument, XElement elementPoint, ref XmlPolyline xmlPolyline, List<XmlPoint> listXmlPoint)
        {
            // Builds one polyline from a PL-like element with ULID and Points children, resolving
            // each P value to a point. Consecutive repeats are skipped and repeated segments are
            // tolerated, but both make the result false; fewer than two resolved points leaves
            // xmlPolyline null. No errors are listed.
            bool res = true;

            // The points are loaded when none are given, and their result becomes the starting
            // result. The list is a value parameter, so the caller never sees the list created
            // here.
            if (listXmlPoint == null)
            {
                res = GetListXmlPoints(xmlDocument, ref listXmlPoint, null);
            }

            xmlPolyline = null;

            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NegativeSign = "-";
            nfi.NumberDecimalSeparator = ".";

            XElement xelULID = elementPoint.Element("ULID");
            XElement xelPoints = elementPoint.Element("Points");

            string polylineInformation = null;

            if (xelULID != null && xelULID.Value != null && xelULID.Value.Trim().Length > 0)
            {
                polylineInformation = "Полілінія ULID - " + xelULID.Value.Trim() + ". ";
            }

            if (xelULID != null && xelULID.Value != null && xelULID.Value.Length > 0 && xelPoints != null)
            {
                try
                {
                    // ULID must be an integer; otherwise the outer catch returns false with no
                    // polyline.
                    int sULID = Convert.ToInt32(xelULID.Value);

                    List<XmlPoint> listXmlPointAttached = new List<XmlPoint>();
                    foreach (XElement xelPoint in xelPoints.Elements("P"))
                    {
                        try
                        {
                            int uidp = Convert.ToInt32(xelPoint.Value);
                            XmlPoint attachedPoint = null;

                            if (listXmlPoint != null)
                            {
                                // Fast path for points numbered 1 to n in order, as
                                // GetListXmlPoints builds them: uidp 5 checks index 4 directly;
                                // any mismatch falls back to a linear scan.
                                if (uidp > 0 && uidp - 1 < listXmlPoint.Count && listXmlPoint[uidp - 1].Id == uidp)
                                {
                                    attachedPoint = listXmlPoint[uidp - 1];
                                }
                                else
                                {
                                    foreach (XmlPoint point in listXmlPoint)
                                    {
                                        if (point.Id == uidp)
                                        {
                                            attachedPoint = point;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (attachedPoint != null)
                            {
                                bool canAdd = true;

                                if (listXmlPointAttached.Count > 0)
                                {
                                    XmlPoint prevPoint = listXmlPointAttached[listXmlPointAttached.Count - 1];

                                    // The same point twice in a row is skipped and marks the
                                    // result false.
                                    if (prevPoint.Id == attachedPoint.Id)
                                    {
                                        canAdd = false;
                                        res = false;
                                    }
                                    else if (prevPoint.X == attachedPoint.X && prevPoint.Y == attachedPoint.Y)
                                    {
                                        // A point with the previous point's coordinates is not
                                        // appended. When two or more points are held it replaces
                                        // the last one, so the later id is kept; the very first
                                        // point is never replaced.
                                        canAdd = false;
                                        res = false;
                                        if (listXmlPointAttached.Count > 1)
                                        {
                                            listXmlPointAttached[listXmlPointAttached.Count - 1] = attachedPoint;
                                        }
                                    }
                                    else if (listXmlPointAttached.Count > 1)
                                    {
                                        // A segment already present in either direction marks the
                                        // result false but the point is still appended. Example:
                                        // points 1, 2, 3, 2 — attaching the last 2 after 3 repeats
                                        // segment 2–3.
                                        for (int i = 0; i < listXmlPointAttached.Count - 1; i++)
                                        {
                                            if ((listXmlPointAttached[i].Id == attachedPoint.Id && listXmlPointAttached[i + 1].Id == prevPoint.Id)
                                                || (listXmlPointAttached[i + 1].Id == attachedPoint.Id && listXmlPointAttached[i].Id == prevPoint.Id))
                                            {
                                                res = false;
                                            }
                                        }
                                    }
                                }

                                if (canAdd)
                                {
                                    listXmlPointAttached.Add(attachedPoint);
                                }
                            }
                            else
                            {
                                res = false;
                            }
                        }
                        catch
                        {
                            res = false;
                        }
                    }

                    // A polyline needs at least two resolved points; otherwise the result is false
                    // and xmlPolyline stays null.
                    if (listXmlPointAttached.Count > 1)
                    {
                        xmlPolyline = new XmlPolyline(sULID, listXmlPointAttached);
                    }
                    else
                    {
                        res = false;
                    }
                }
                catch
                {
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Builds every PL child of the container at XmlPathToPolylines, following the same point
        /// rules as GetXmlPolyline but reporting each problem when listXmlErrors is given.
        /// Polylines with at least two resolved points are kept, even when errors were found in
        /// them.
        /// </summary>
        public static Boolean GetListXmlPolylines(XDocument xmlDocument, List<XmlPoint> listXmlPoint, ref List<XmlPolyline> listXmlPolyline, List<XmlError> listXmlErrors)
        {
            Boolean res = false;

            if (listXmlPolyline == null)
            {
                listXmlPolyline = new List<XmlPolyline>();
            }
            else
            {
                listXmlPolyline.Clear();
            }

            if (xmlDocument != null)
            {
                res = true;

                // Points are loaded without collecting errors when none are given, and that result
                // becomes the starting value.
                if (listXmlPoint == null)
                {
                    res = GetListXmlPoints(xmlDocument, ref listXmlPoint, null);
                }

                string xmlPathToPolylines = XmlPathToPolylines;

                XElement xelPolylines = xmlDocument.XPathSelectElement(xmlPathToPolylines);

                if (xelPolylines != null)
                {
                    foreach (XElement xelPolyline in xelPolylines.Elements("PL"))
                    {
                        XElement xelULID = xelPolyline.Element("ULID");
                        XElement xelPoints = xelPolyline.Element("Points");

                        string polylineInformation = "";
                        if (xelULID != null && xelULID.Value != null && xelULID.Value.Trim().Length > 0)
                        {
                            polylineInformation = "Полілінія ULID - " + xelULID.Value.Trim() + ". ";
                        }

                        if (xelULID != null && xelULID.Value != null && xelULID.Value.Length > 0 && xelPoints != null)
                        {
                            try
                            {
                                int myULID = Convert.ToInt32(xelULID.Value);

                                List<XmlPoint> listXmlPointAttaches = new List<XmlPoint>();
                                foreach (XElement xelPoint in xelPoints.Elements("P"))
                                {
                                    try
                                    {
                                        int uidp = Convert.ToInt32(xelPoint.Value);
                                        XmlPoint attachedPoint = null;

                                        if (listXmlPoint != null)
                                        {
                                            // Same direct index fast path and linear fallback as
                                            // in GetXmlPolyline.
                                            if (uidp > 0 && uidp - 1 < listXmlPoint.Count && listXmlPoint[uidp - 1].Id == uidp)
                                            {
                                                attachedPoint = listXmlPoint[uidp - 1];
                                            }
                                            else
                                            {
                                                foreach (XmlPoint point in listXmlPoint)
                                                {
                                                    if (point.Id == uidp)
                                                    {
                                                        attachedPoint = point;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        if (attachedPoint != null)
                                        {
                                            bool canAdd = true;

                                            if (listXmlPointAttaches.Count > 0)
                                            {
                                                XmlPoint prevPoint = listXmlPointAttaches[listXmlPointAttaches.Count - 1];

                                                // A repeated point is skipped and reported on the P
                                                // element.
                                                if (prevPoint.Id == attachedPoint.Id)
                                                {
                                                    canAdd = false;
                                                    res = false;

                                                    if (listXmlErrors != null)
                                                    {
                                                        string message = polylineInformation + "Вузол з UIDP = " + attachedPoint.Id.ToString() + " дублюється.";
                                                        string fullDescription = "Вузли полілінії не повинні дублюватися.";

                                                        AddError(xelPoint, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                                    }
                                                }
                                                else if (prevPoint.X == attachedPoint.X && prevPoint.Y == attachedPoint.Y)
                                                {
                                                    // Matching coordinates follow the same
                                                    // replace-the-last rule as GetXmlPolyline, and both
                                                    // ids appear in the message.
                                                    canAdd = false;
                                                    res = false;

                                                    if (listXmlErrors != null)
                                                    {
                                                        string message = polylineInformation + "Координати вузлів з UIDP = " + attachedPoint.Id.ToString() + " та з UIDP = " + prevPoint.Id.ToString() + " дублюються.";
                                                        string fullDescription = "Координати вузлів полілінії не повинні дублюватися.";
                                                        AddError(xelPoint, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                                    }

                                                    if (listXmlPointAttaches.Count > 1)
                                                    {
                                                        listXmlPointAttaches[listXmlPointAttaches.Count - 1] = attachedPoint;
                                                    }
                                                }
                                                else if (listXmlPointAttaches.Count > 1)
                                                {
                                                    for (int i = 0; i < listXmlPointAttaches.Count - 1; i++)
                                                    {
                                                        if ((listXmlPointAttaches[i].Id == attachedPoint.Id && listXmlPointAttaches[i + 1].Id == prevPoint.Id)
                                                            || (listXmlPointAttaches[i + 1].Id == attachedPoint.Id && listXmlPointAttaches[i].Id == prevPoint.Id))
                                                        {
                                                            // Reported for every earlier occurrence of the
                                                            // segment, but the point is still appended.
                                                            res = false;

                                                            if (listXmlErrors != null)
                                                            {
                                                                string message = polylineInformation + "Відрізок полілінії з вузлами UIDP = " + attachedPoint.Id.ToString() + " та UIDP = " + prevPoint.Id.ToString() + " дублюється.";
                                                                string fullDescription = "Відрізки полілінії не повинні дублюватися.";

                                                                AddError(xelPoint, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                                            }
                                                        }

                                                    }
                                                }
                                            }

                                            if (canAdd)
                                            {
                                                listXmlPointAttaches.Add(attachedPoint);
                                            }
                                        }
                                        else
                                        {
                                            res = false;

                                            if (listXmlErrors != null)
                                            {
                                                string message = polylineInformation + "Помилка в посиланні на UIDP номер вузла полігона кадастрової одиниці.";
                                                string fullDescription = "Вузла полігона кадастрової одиниці з унікальним номером '" + uidp.ToString() + "' не знайдено.";

                                                AddError(xelPoint, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                            }
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        res = false;

                                        if (listXmlErrors != null)
                                        {
                                            string message = polylineInformation + "Помилка визначення UIDP вузла полігона кадастрової одиниці.";
                                            string fullDescription = "";

                                            StringBuilder report = new StringBuilder();
                                            RALTAZO.DataProcessing.ExceptionHandler.processException(report, exc);

                                            fullDescription = report.ToString().Replace("\r\n", " ").Replace("\n", " ");

                                            AddError(xelPoint, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                        }
                                    }
                                }

                                if (listXmlPointAttaches.Count > 1)
                                {
                                    // A ULID already used by an earlier polyline is reported, yet
                                    // the new polyline is still appended, so two entries can share
                                    // an Id.
                                    for (int loop = 0; loop < listXmlPolyline.Count; loop++)
                                    {
                                        if (listXmlPolyline[loop].Id == myULID)
                                        {
                                            res = false;

                                            if (listXmlErrors != null)
                                            {
                                                string message = polylineInformation + "Полілінія з ULID = " + myULID.ToString() + " уже існує.";
                                                string fullDescription = "ULID полілінії повинен бути унікальним.";

                                                AddError(xelPolyline, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                            }
                                        }
                                    }

                                    listXmlPolyline.Add(new XmlPolyline(myULID, listXmlPointAttaches));
                                }
                                else
                                {
                                    // A polyline with fewer than two usable points is reported and
                                    // left out of the list.
                                    res = false;

                                    if (listXmlErrors != null)
                                    {
                                        string message = polylineInformation + "Кількість вузлів полілінії - " + listXmlPointAttaches.Count.ToString() + ".";
                                        string fullDescription = "Полілінія повинна складатися мінімум з 2-х вузлів.";

                                        AddError(xelPolyline, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // Reached when ULID is not an integer; the error goes on the ULID
                                // element.
                                res = false;

                                if (listXmlErrors != null)
                                {
                                    string message = polylineInformation + "Помилка визначення унікального номеру полілінії межі полігона кадастрової одиниці.";
                                    string fullDescription = "";

                                    StringBuilder report = new StringBuilder();
                                    RALTAZO.DataProcessing.ExceptionHandler.processException(report, exc);

                                    fullDescription = report.ToString().Replace("\r\n", " ").Replace("\n", " ");

                                    AddError(xelULID, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                }
                            }
                        }
                        else
                        {
                            // Reports which of ULID and Points is missing, using the same singular
                            // or plural wording and trimming as the point version.
                            res = false;

                            if (listXmlErrors != null)
                            {
                                string fullDescription = "";

                                int cntAttr = (xelULID == null ? 1 : 0) + (xelPoints == null ? 1 : 0);

                                string messageError = polylineInformation + ((cntAttr > 1) ? "Відсутні обов'язкові атрибути полілінії межі полігона кадастрової одиниці." : "Відсутній обов'язковий атрибут полілінії межі полігона кадастрової одиниці.");
                                fullDescription += (cntAttr > 1) ? "Відсутні обов'язкові атрибути: " : "Відсутній обов'язковий атрибут ";

                                if (xelULID == null)
                                {
                                    fullDescription += "ULID, ";
                                }
                                if (xelPoints == null)
                                {
                                    fullDescription += "Points, ";
                                }
                                fullDescription = fullDescription.Substring(0, fullDescription.Length - 2) + ".";

                                AddError(xelPolyline, ErrorType.Error, messageError, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                            }
                        }
                    }
                }
                else
                {
                    // No polyline container is reported on the root, and the list stays empty.
                    res = false;

                    if (listXmlErrors != null)
                    {
                        string message = "Відсутня інформація про блок опису поліліній.";
                        string fullDescription = "Шлях '" + xmlPathToPolylines + "' в xml документі не виявлено.";
                        AddError(xmlDocument.Root, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                    }
                }
            }

            return res;
        }

        // метод, повертає структуру, що відображає межу об'єкта КВ чи землі (public Boundary[] Lines) за виключенням полігонів.
        public static bool GetXmlBoundary(XDocument xmlDocument, XElement elementBoundary, List<XmlPolyline> listXmlPolyline, ref XmlBoundary xmlBoundary, List<XmlError> listXmlErrors)
        {
            // Joins the polylines named in the Line children of elementBoundary into one ordered
            // point chain, reversing a line when FP and TP say so. Shared joints are merged,
            // breaks are reported but still joined, and boundaries with fewer than two points or
            // only zero coordinates are reported. xmlBoundary is returned whenever a Lines element
            // exists, even when res is false.
            Boolean res = false;

            xmlBoundary = null;

            if (elementBoundary != null)
            {
                res = true;

                // Polylines are built without collecting errors when none are given, and their
                // result becomes the starting value.
                if (listXmlPolyline == null)
                {
                    res = GetListXmlPolylines(xmlDocument, null, ref listXmlPolyline, null);
                }

                bool isClosedBoundary = true;     // object boundary is closed

                XElement xelLines = elementBoundary.Element("Lines");
                XElement xelClosed = elementBoundary.Element("Closed");

                if (xelClosed != null && xelClosed.Value == "false")
                {
                    isClosedBoundary = false;
                }

                if (xelLines != null)
                {
                    // The boundary object is created as soon as Lines exists, so callers get it
                    // even when later lines fail.
                    xmlBoundary = new XmlBoundary(isClosedBoundary);

                    // Holds the last polyline id appended, for the gap message; it stays -1 until
                    // a line has been added.
                    int oldIdPolyline = -1;

                    foreach (XElement xelLine in xelLines.Elements("Line"))
                    {
                        XmlPolyline xmlPolyline = null;

                        XElement xelULID = xelLine.Element("ULID");
                        if (xelULID != null)
                        {
                            try
                            {
                                // ULID must be an integer; a non-numeric FP or TP below throws
                                // into the same catch, which reports the ULID element.
                                int sULIDLoop = Convert.ToInt32(xelULID.Value);

                                if (listXmlPolyline != null)
                                {
                                    // Same direct index fast path and linear fallback as used for
                                    // points.
                                    if (sULIDLoop > 0 && (sULIDLoop - 1) < listXmlPolyline.Count && listXmlPolyline[sULIDLoop - 1].Id == sULIDLoop)
                                    {
                                        xmlPolyline = listXmlPolyline[sULIDLoop - 1];
                                    }
                                    else
                                    {
                                        foreach (XmlPolyline polyline in listXmlPolyline)
                                        {
                                            if (polyline.Id == sULIDLoop)
                                            {
                                                xmlPolyline = polyline;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (xmlPolyline != null)
                                {
                                    // визначимо початок і кінець полігону
                                    bool isSwapPolylineEnds = false;
                                    XElement xelFP = xelLine.Element("FP");
                                    XElement xelTP = xelLine.Element("TP");
                                    // The line is reversed when FP and TP are the swapped ends,
                                    // when only FP is given and equals the polyline's last point,
                                    // or when only TP is given and equals its first. Example: a
                                    // polyline from 4 to 9 with FP 9 is walked from 9 back to 4.
                                    if (xelFP != null || xelTP != null)
                                    {
                                        int? fp = null;
                                        int? tp = null;

                                        if (xelFP != null)
                                        {
                                            fp = Convert.ToInt32(xelFP.Value);
                                        }
                                        if (xelTP != null)
                                        {
                                            tp = Convert.ToInt32(xelTP.Value);
                                        }

                                        if ((fp != null && tp != null && fp.Value != tp.Value && xmlPolyline.FromPointId == tp.Value && xmlPolyline.ToPointId == fp.Value)
                                            || (fp != null && tp == null && xmlPolyline.ToPointId == fp.Value)
                                            || (fp == null && tp != null && xmlPolyline.FromPointId == tp.Value))
                                        {
                                            isSwapPolylineEnds = true;
                                        }
                                        else if (fp != null && tp != null && fp.Value == tp.Value || (fp != null && fp.Value != xmlPolyline.FromPointId && fp.Value != xmlPolyline.ToPointId) || (tp != null && tp.Value != xmlPolyline.FromPointId && tp.Value != xmlPolyline.ToPointId))
                                        {
                                            // Reported when FP equals TP, or when either names a
                                            // point that is not an end; && binds tighter than ||,
                                            // so the first clause needs both values present and
                                            // equal.
                                            res = false;

                                            if (listXmlErrors != null)
                                            {
                                                string message = "Помилка в визначенні початку та/або кінця полілінії об’єкта.";
                                                string fullDescription = "";
                                                ErrorType type = ErrorType.Error;
                                                // The description explains the first problem found:
                                                // FP not an end, then TP not an end, then FP and TP
                                                // equal.
                                                if (fp != null && fp.Value != xmlPolyline.FromPointId && fp.Value != xmlPolyline.ToPointId)
                                                {
                                                    fullDescription += "Значення '" + xelFP.Value + "' не являється початком або кінцем полілінії об’єкта.";
                                                }
                                                else if (tp != null && tp.Value != xmlPolyline.FromPointId && tp.Value != xmlPolyline.ToPointId)
                                                {
                                                    fullDescription += "Значення '" + xelTP.Value + "' не являється початком або кінцем полілінії об’єкта.";
                                                }
                                                else if (fp != null && tp != null && fp.Value == tp.Value)
                                                {
                                                    // FP equal to TP on a polyline that starts and ends
                                                    // at that same point is only a warning, but res has
                                                    // already been set to false.
                                                    if (xmlPolyline.FromPointId == xmlPolyline.ToPointId && xmlPolyline.FromPointId == fp.Value)
                                                    {
                                                        type = ErrorType.Warning;
                                                        message = "Визначення початку або кінця полілінії об’єкта є зайвим.";
                                                        fullDescription = "У випадку, коли початок і кінець полілінії об’єкта співпадають, задавати початок (FP) або кінець (TP) є зайвим.";
                                                    }
                                                    else if (xmlPolyline.FromPointId == fp.Value)
                                                    {
                                                        fullDescription += "І початок і кінець полілінії об’єкта вказують на перший вузол полілінії.";
                                                    }
                                                    else if (xmlPolyline.ToPointId == fp.Value)
                                                    {
                                                        fullDescription += "І початок і кінець полілінії об’єкта вказують на останній вузол полілінії.";
                                                    }
                                                }

                                                AddError(xelLine, type, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                            }
                                        }
                                    }

                                    XmlSegment boundSegment = new XmlSegment();

                                    boundSegment.Id = xmlPolyline.Id;

                                    if (isSwapPolylineEnds)
                                    {
                                        boundSegment.Beg = xmlPolyline.ToPointId;
                                        boundSegment.End = xmlPolyline.FromPointId;

                                        // A reversed line adds its points from last to first. Only
                                        // the first point added is compared with the boundary's
                                        // last point: the same id and coordinates mean a shared
                                        // joint, which is skipped; anything else is reported as a
                                        // gap, and the point is added anyway.
                                        for (int loop = xmlPolyline.ListPoints.Count - 1; loop >= 0; loop--)
                                        {
                                            if (loop == xmlPolyline.ListPoints.Count - 1 && xmlBoundary.ListPoints != null && xmlBoundary.PointsCount > 0)
                                            {
                                                XmlPoint xmlPointSingle = xmlBoundary.ListPoints[xmlBoundary.PointsCount - 1];

                                                if (xmlPointSingle.Id == xmlPolyline.ListPoints[loop].Id && xmlPointSingle.X == xmlPolyline.ListPoints[loop].X && xmlPointSingle.Y == xmlPolyline.ListPoints[loop].Y)
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    if (listXmlErrors != null)
                                                    {
                                                        string message = "Межа об’єкта має розрив.";
                                                        string fullDescription = "Межа об’єкта має розрив після полілінії номер \"" + oldIdPolyline.ToString() + "\".";
                                                        AddError(xelLine, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                                    }
                                                }
                                            }
                                            
                                            xmlBoundary.AddPoint(xmlPolyline.ListPoints[loop]);                                            
                                        }
                                    }
                                    else
                                    {
                                        boundSegment.Beg = xmlPolyline.FromPointId;
                                        boundSegment.End = xmlPolyline.ToPointId;

                                        bool canAdd = true;

                                        // Forward order: canAdd limits the joint comparison to
                                        // this polyline's first point; after that every point is
                                        // appended.
                                        foreach (XmlPoint xmlPointSingle in xmlPolyline.ListPoints)
                                        {
                                            if (canAdd && xmlBoundary.ListPoints != null && xmlBoundary.PointsCount > 0)
                                            {
                                                XmlPoint xmlPointSinglePrev = xmlBoundary.ListPoints[xmlBoundary.PointsCount - 1];

                                                if (xmlPointSinglePrev.Id == xmlPointSingle.Id && xmlPointSinglePrev.X == xmlPointSingle.X && xmlPointSinglePrev.Y == xmlPointSingle.Y)
                                                {
                                                    canAdd = false;
                                                    continue;
                                                }
                                                else
                                                {
                                                    if (listXmlErrors != null)
                                                    {
                                                        string message = "Межа об’єкта має розрив.";
                                                        string fullDescription = "Межа об’єкта має розрив після полілінії номер \"" + oldIdPolyline.ToString() + "\".";
                                                        AddError(xelLine, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                                    }
                                                }
                                            }
                                            
                                            xmlBoundary.AddPoint(xmlPointSingle);
                                            canAdd = false;
                                        }
                                    }
                                    
                                    // Recorded only after the line's points were appended, so the
                                    // next gap message names this line.
                                    oldIdPolyline = sULIDLoop;
                                }
                                else
                                {
                                    // A ULID that matches no polyline is reported on the ULID
                                    // element and the line adds nothing.
                                    res = false;

                                    if (listXmlErrors != null)
                                    {
                                        string message = "Помилка в посиланні на ULID номер полілінії об’єкта.";
                                        string fullDescription = "Полілінії об’єкта з унікальним номером '" + sULIDLoop.ToString() + "' не знайдено.";

                                        AddError(xelULID, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                res = false;

                                if (listXmlErrors != null)
                                {
                                    string message = "Помилка визначення унікального номеру полілінії об’єкта.";
                                    string fullDescription = "";

                                    StringBuilder report = new StringBuilder();
                                    RALTAZO.DataProcessing.ExceptionHandler.processException(report, exc);

                                    fullDescription = report.ToString().Replace("\r\n", " ").Replace("\n", " ");

                                    AddError(xelULID, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                }
                            }
                        }
                        else
                        {
                            res = false;

                            if (listXmlErrors != null)
                            {
                                string message = "Відсутній обов'язковий атрибут - унікальний номер полілінії об’єкта.";
                                string fullDescription = "Відсутній обов'язковий атрибут ULID.";
                                AddError(xelLine, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                            }
                        }
                    }

                    // Fewer than two points is reported; the message stays empty when the boundary
                    // holds no point array at all.
                    if (xmlBoundary.ListPoints == null || xmlBoundary.ListPoints.Length < 2)
                    {
                        res = false;

                        if (listXmlErrors != null)
                        {
                            string message = "";
                            if (xmlBoundary.ListPoints != null)
                            {
                                message = "Кількість вузлів полілінії - " + xmlBoundary.ListPoints.Length.ToString() + ".";
                            }

                            string fullDescription = "Полілінія повинна складатися мінімум з 2-х вузлів.";

                            AddError(elementBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                        }
                    }

                    // A boundary whose points all lie at 0,0 is reported once on the boundary
                    // element.
                    if (xmlBoundary.ListPoints != null && xmlBoundary.ListPoints.Length > 0)
                    {
                        bool isZero = true;
                        foreach (XmlPoint pointLoop in xmlBoundary.ListPoints)
                        {
                            if (pointLoop.X != 0 || pointLoop.Y != 0)
                            {
                                isZero = false;
                                break;
                            }
                        }

                        if (isZero)
                        {
                            res = false;

                            if (listXmlErrors != null)
                            {
                                string message = "Межа об’єкту має нульові координати вузлів.";
                                string fullDescription = "Координати вузлів об'єкта не повинні бути нульовими.";

                                AddError(elementBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                            }
                        }
                    }
                }
                else
                {
                    res = false;

                    if (listXmlErrors != null)
                    {
                        string message = "Відсутній блок опису усіх поліліній/ліній об’єкта.";
                        string fullDescription = "Елемент 'Lines' не знайдено.";

                        AddError(elementBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                    }
                }
            }

            return res;
        }

        // метод, повертає структуру, що відображає полігон об'єкта КВ чи землі (public Polygon[] GeoDescriptions.Polygons).
        public static bool GetXmlPolygon(XDocument xmlDocument, XElement elementExternals, List<XmlPolyline> listXmlPolyline, ref XmlPolygon xmlPolygon, List<XmlError> listXmlErrors)
        {
            // Builds external polygons from the Boundary children of elementExternals, then
            // attaches each Boundary of its Internals child to the innermost external polygon that
            // contains it. Both kinds of boundary need more than two points. xmlPolygon is null
            // only when no external polygon could be built; otherwise it is returned even when res
            // is false.
            Boolean res = false;

            xmlPolygon = null;

            if (elementExternals != null)
            {
                res = true;

                // Polylines are built without collecting errors when none are given, and their
                // result becomes the starting value.
                if (listXmlPolyline == null)
                {
                    res = GetListXmlPolylines(xmlDocument, null, ref listXmlPolyline, null);
                }

                // зовнішні полігони
                List<XmlExtrnalPolygon> listExternalXmlPolygon = new List<XmlExtrnalPolygon>();
                foreach (XElement xelBoundary in elementExternals.Elements("Boundary"))
                {
                    XmlBoundary xmlBoundary = null;
                    if (!GetXmlBoundary(xmlDocument, xelBoundary, listXmlPolyline, ref xmlBoundary, listXmlErrors))
                    {
                        res = false;
                    }

                    // More than two points are needed for an external ring; a smaller one is
                    // reported and left out.
                    if (xmlBoundary != null && xmlBoundary.PointsCount > 2)
                    {
                        listExternalXmlPolygon.Add(new XmlExtrnalPolygon(xmlBoundary));
                    }
                    else
                    {
                        res = false;

                        if (listXmlErrors != null)
                        {
                            string message = "Не зазначені або невірні метричні дані.";
                            string fullDescription = "Для утворення зовнішньої межі полігона необхідно мінімум три вузли. Структура елементу \"Boundary\" не визначає необхідної кількості вузлів.";
                         
                            AddError(xelBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                        }                        
                    }
                }

                // внутрішні полігони - міста в межах полігонів                
                {
                    // Without any external polygon there is nothing to attach internals to, so
                    // xmlPolygon stays null.
                    if (listExternalXmlPolygon.Count == 0)
                    {
                        res = false;

                        if (listXmlErrors != null)
                        {
                            string message = "Відсутня межа зовнішнього полігона об’єкта.";
                            string fullDescription = "Елемент \"Boundary\" не знайдено або його структура моє помилки.";

                            AddError(elementExternals, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                        }
                    }
                    else
                    {
                        bool isDescribedInternItems = false;

                        // Internals is looked up as a child of the element that was passed in, not
                        // of each Boundary.
                        XElement xelInternals = elementExternals.Element("Internals");
                    
                        if (xelInternals != null)
                        {
                            foreach (XElement xelBoundary in xelInternals.Elements("Boundary"))
                            {                            
                                XmlBoundary xmlBoundary = null;
                                if (!GetXmlBoundary(xmlDocument, xelBoundary, listXmlPolyline, ref xmlBoundary, listXmlErrors))
                                {
                                    res = false;
                                }

                                if (xmlBoundary != null && xmlBoundary.PointsCount > 2)
                                {
                                    int polygonNumber = 0;
                                    bool isFalseBoundaryPoints = false;
                                    bool isErrorInSame = false;
                                    bool isErrorInClosed = false;
                                    bool isSelfIntersecting = false;

                                    // With several external polygons, the index moves to a later
                                    // containing polygon when the current candidate's IsInside
                                    // accepts that later polygon. Example: if the ring lies inside
                                    // A and B and A accepts B, B is chosen.
                                    if (listExternalXmlPolygon.Count > 1)
                                    {
                                        int innermostIndex = -1;
                                        for (int loop = 0; loop < listExternalXmlPolygon.Count; loop++)
                                        {
                                            if (listExternalXmlPolygon[loop].IsInside(xmlBoundary, ref isErrorInSame, ref isErrorInClosed, ref isSelfIntersecting))
                                            {
                                                if (innermostIndex == -1)
                                                {
                                                    innermostIndex = loop;
                                                }
                                                else if (listExternalXmlPolygon[innermostIndex].IsInside(listExternalXmlPolygon[loop], ref isErrorInSame, ref isErrorInClosed, ref isSelfIntersecting))
                                                {
                                                    innermostIndex = loop;
                                                }
                                            }
                                        }

                                        // No containing polygon is reported, and polygonNumber
                                        // stays 0.
                                        if (innermostIndex == -1)
                                        {
                                            isFalseBoundaryPoints = true;
                                        }
                                        else
                                        {
                                            polygonNumber = innermostIndex;
                                        }
                                    }
                                    else
                                    {
                                        // With a single external polygon only that one is tested.
                                        if (!listExternalXmlPolygon[0].IsInside(xmlBoundary, ref isErrorInSame, ref isErrorInClosed, ref isSelfIntersecting))
                                        {
                                            isFalseBoundaryPoints = true;
                                        }
                                    }


                                    if (isFalseBoundaryPoints)
                                    {
                                        res = false;

                                        if (listXmlErrors != null)
                                        {
                                            string message = "Внутрішня межа полігона виходить за межі зовнішньої межі.";
                                            string fullDescription = "Внутрішня межа визначена елементом \"Boundary\" не знаходиться всередині зовнішньої межі.";

                                            AddError(xelBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                        }
                                    }

                                    // The internal ring is attached even after a containment
                                    // error; in that case it goes to the first external polygon.
                                    listExternalXmlPolygon[polygonNumber].AddInternalBoundary(xmlBoundary);

                                    isDescribedInternItems = true;

                                } // if (xmlBoundary != null && xmlBoundary.PointsCount > 2)
                                else
                                {
                                    res = false;

                                    if (listXmlErrors != null)
                                    {
                                        string message = "Для утворення внутрішньої межі полігона необхідно мінімум три вузли.";
                                        string fullDescription = "Структура елементу \"Boundary\" не визначає необхідної кількості вузлів.";

                                        AddError(xelBoundary, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);                                   
                                    }
                                }
                            } // foreach (XElement xelBoundary in xelInternals.Elements("Boundary")) 

                            // An Internals element that produced no usable ring is reported on
                            // Internals.
                            if (!isDescribedInternItems)
                            {
                                res = false;

                                if (listXmlErrors != null)
                                {
                                    string message = "Відсутня межа внутрішнього полігона об’єкта.";
                                    string fullDescription = "Елемент \"Boundary\" не знайдено або його структура моє помилки.";

                                    AddError(xelInternals, ErrorType.Error, message, fullDescription, ErrorCategory.GeometryError, listXmlErrors);
                                }
                            }
                        } // if (xelInternals != null)

                        // Built from all external polygons found, with their internals; res tells
                        // the caller whether any problem was found.
                        xmlPolygon = new XmlPolygon(listExternalXmlPolygon);
                    }
                } // internal polygons
            }

            return res;
        }
        #endregion

        public static void AddError(XElement errorElement, ErrorType type, string message, string fullDescription, ErrorCategory category, List<XmlError> listXmlErrors)
        {
            // Nothing happens without a list: the element is not annotated either, so the builder
            // methods annotate only when they also collect errors.
            if (listXmlErrors != null)
            {
                XmlError error = new XmlError(errorElement, type, message, fullDescription, category);
                if (errorElement != null)
                {
                    errorElement.AddAnnotation(error);
                }
                listXmlErrors.Add(error);
            }
        }

        /// <summary>
        /// Метод. Возвращает список обозначающий точки в XML документе.
        /// </summary>
        /// <param name="xmlDocument">XML документ</param>
        /// <returns>список обозначающий точки в XML документе</returns>
        public static List<string> GetListPointID(XDocument xmlDocument)
        {
            // Returns the non-empty UIDP values of every child of the points container, whatever
            // the child's name, in document order and with duplicates kept.
            List<string> listId = new List<string>();

            if (xmlDocument != null)
            {
                string xmlPathToPoints = XmlPathToPoints;

                XElement xelPoints = xmlDocument.XPathSelectElement(xmlPathToPoints);

                if (xelPoints != null)
                {
                    foreach (XElement xelPoint in xelPoints.Elements())
                    {
                        XElement pointIdElement = xelPoint.Element("UIDP");
                        if (pointIdElement != null && pointIdElement.Value != null && pointIdElement.Value.Length > 0)
                        {
                            listId.Add(pointIdElement.Value);
                        }
                    }
                }
            }

            return listId;
        }

        /// <summary>
        /// Метод. Возвращает список обозначающий полилинии в XML документе.
        /// </summary>
        /// <param name="xmlDocument">XML документ</param>
        /// <returns>список обозначающий полилинии в XML документе</returns>
        public static List<string> GetListPolylineID(XDocument xmlDocument)
        {
            // Returns the non-empty ULID values of every child of the polyline container, in
            // document order and with duplicates kept.
            List<string> listId = new List<string>();

            if (xmlDocument != null)
            {
                string xmlPathToPolylines = XmlPathToPolylines;

                XElement xelPolylines = xmlDocument.XPathSelectElement(xmlPathToPolylines);

                if (xelPolylines != null)
                {
                    foreach (XElement xelPolyline in xelPolylines.Elements())
                    {
                        XElement myULIDElement = xelPolyline.Element("ULID");
                        if (myULIDElement != null && myULIDElement.Value != null && myULIDElement.Value.Length > 0)
                        {
                            listId.Add(myULIDElement.Value);
                        }
                    }
                }
            }

            return listId;
        }

        public static Dictionary<string, List<string>> GetListPolylineIdWithEnds(XDocument xmlDocument)
        {
            // Maps each ULID to its first and last point value, keyed by the value text. The first
            // polyline with a given ULID wins and later ones are ignored. Polylines without a
            // Points child or with an empty end value get no entry, which sends callers to
            // GetListPolylineEndsID.
            Dictionary<string, List<string>> listIdWithEnds = new Dictionary<string, List<string>>();

            if (xmlDocument != null)
            {
                string xmlPathToPolylines = XmlPathToPolylines;

                XElement xelPolylines = xmlDocument.XPathSelectElement(xmlPathToPolylines);

                if (xelPolylines != null)
                {
                    foreach (XElement xelPolyline in xelPolylines.Elements())
                    {
                        XElement myULIDElement = xelPolyline.Element("ULID");
                        // ContainsKey prevents Add from throwing on a repeated ULID and keeps the
                        // first occurrence.
                        if (myULIDElement != null && myULIDElement.Value != null && myULIDElement.Value.Length > 0 && !listIdWithEnds.ContainsKey(myULIDElement.Value))
                        {
                            List<string> points = new List<string>();

                            XElement xelPolyPoints = xelPolyline.Element("Points");
                            if (xelPolyPoints != null)
                            {
                                XElement xelFirstPoint = null;
                                XElement xelLastPoint = null;
                                // The first node is used when it is an element; otherwise the node
                                // after it is used if that is an element. Example: whitespace text
                                // kept before the first P moves the lookup to the P.
                                if (xelPolyPoints.FirstNode is XElement)
                                {
                                    xelFirstPoint = xelPolyPoints.FirstNode as XElement;
                                }
                                else if (xelPolyPoints.FirstNode != null && xelPolyPoints.FirstNode.PreviousNode == null && xelPolyPoints.FirstNode.NextNode is XElement)
                                {
                                    xelFirstPoint = xelPolyPoints.FirstNode.NextNode as XElement;
                                }
                                // The last point is found the same way from the end, using the
                                // node before a trailing non-element node.
                                if (xelPolyPoints.LastNode is XElement)
                                {
                                    xelLastPoint = xelPolyPoints.LastNode as XElement;
                                }
                                else if (xelPolyPoints.LastNode != null && xelPolyPoints.LastNode.PreviousNode is XElement && xelPolyPoints.LastNode.NextNode == null)
                                {
                                    xelLastPoint = xelPolyPoints.LastNode.PreviousNode as XElement;
                                }
                                // When either end is still unknown, both ends are taken from the
                                // first and last P children.
                                if (xelFirstPoint == null || xelLastPoint == null)
                                {
                                    xelFirstPoint = null;

                                    foreach (XElement xelPoint in xelPolyPoints.Elements("P"))
                                    {
                                        if (xelFirstPoint == null)
                                        {
                                            xelFirstPoint = xelPoint;
                                        }

                                        xelLastPoint = xelPoint;
                                    }
                                }
                                // Both end values must be non-empty; a one-point polyline gives
                                // the same value twice.
                                if (xelFirstPoint != null && xelFirstPoint.Value != null && xelFirstPoint.Value.Length > 0
                                    && xelLastPoint != null && xelLastPoint.Value != null && xelLastPoint.Value.Length > 0)
                                {
                                    if (xelFirstPoint.Value != null)
                                    {
                                        points.Add(xelFirstPoint.Value);
                                    }
                                    if (xelLastPoint.Value != null)
                                    {
                                        points.Add(xelLastPoint.Value);
                                    }
                                }
                            }

                            // Only two-value entries are stored, so every value in the dictionary
                            // has exactly two items.
                            if (points.Count == 2)
                            {
                                listIdWithEnds.Add(myULIDElement.Value, points);
                            }
                        }
                    }
                }
            }

            return listIdWithEnds;
        }

        /// <summary>
        /// Returns the first and last point values of the first polyline whose ULID equals the
        /// given text: zero, one or two items. Callers test for exactly two before using them.
        /// </summary>
        public static List<string> GetListPolylineEndsID(XDocument xmlDocument, string ULID)
        {
            List<string> listId = new List<string>();

            if (xmlDocument != null && ULID != null)
            {
                string xmlPathToPolylines = XmlPathToPolylines;

                XElement xelPolylines = xmlDocument.XPathSelectElement(xmlPathToPolylines);

                if (xelPolylines != null)
                {
                    foreach (XElement xelPolyline in xelPolylines.Elements())
                    {
                        XElement myULIDElement = xelPolyline.Element("ULID");
                        // The comparison is on exact text, and the search stops at the first match
                        // through break on every path.
                        if (myULIDElement != null && myULIDElement.Value != null && myULIDElement.Value == ULID)
                        {
                            XElement xelPolyPoints = xelPolyline.Element("Points");
                            if (xelPolyPoints == null)
                            {
                                break;
                            }

                            XElement xelFirstPoint = null;
                            XElement xelLastPoint = null;
                            // The first and last nodes are used when they are elements; otherwise
                            // the P children are scanned. Unlike GetListPolylineIdWithEnds there
                            // is no step over a single leading or trailing non-element node.
                            if (xelPolyPoints.FirstNode is XElement)
                            {
                                xelFirstPoint = xelPolyPoints.FirstNode as XElement;
                            }
                            if (xelPolyPoints.LastNode is XElement)
                            {
                                xelLastPoint = xelPolyPoints.LastNode as XElement;
                            }
                            if (xelFirstPoint == null || xelLastPoint == null)
                            {
                                xelFirstPoint = null;

                                foreach (XElement xelPoint in xelPolyPoints.Elements("P"))
                                {
                                    if (xelFirstPoint == null)
                                    {
                                        xelFirstPoint = xelPoint;
                                    }

                                    xelLastPoint = xelPoint;
                                }
                            }
                            // No P at all leaves the result empty.
                            if (xelFirstPoint == null || xelLastPoint == null)
                            {
                                break;
                            }

                            if (xelFirstPoint.Value != null)
                            {
                                listId.Add(xelFirstPoint.Value);
                            }
                            // A null last value stops the search after the first value only, which
                            // gives a one-item result.
                            if (xelLastPoint.Value == null)
                            {
                                break;
                            }

                            listId.Add(xelLastPoint.Value);

                            break;
                        }
                    }
                }
            }

            return listId;
        }        

        // Метод аналізує чи відповідає рядок "message" заданому переліку перекладів "messageTranslations". 
        // У випадку відповідності його урадінню повертає переклад, інакше повертає найбільш схожий переклад або вихідний рядок.
        public static string TranslateXmlMessage(string message, ref ErrorCategory category)
        {
            // Turns a validator message into localized text and a category using
            // messageTranslations. An entry whose Translate succeeds ends the search at once;
            // otherwise the entry reporting the longest matched length supplies its partial result
            // and category. With no match at all the original message is returned and category
            // keeps the value passed in.
            string resultMessage = "";

            int maxLengthSubStr = 0;
            string mostSimilarString = "";

            for (int loop = 0; loop < messageTranslations.Length; loop++)
            {
                int lengthSubStr;
                // найденный буде заменен на переведенный текст
                if (messageTranslations[loop].Translate(message, ref resultMessage, out lengthSubStr))
                {
                    // The first entry that succeeds wins, so the order of messageTranslations
                    // decides which translation is used.
                    category = messageTranslations[loop].Category;
                    return resultMessage;
                }
                else if (maxLengthSubStr < lengthSubStr)
                {
                    // Only a strictly longer match replaces the best one, so among equal lengths
                    // the earlier entry is kept.
                    category = messageTranslations[loop].Category;
                    maxLengthSubStr = lengthSubStr;
                    mostSimilarString = resultMessage;
                }
            }

            // An empty partial result is treated as no result, and the original message is used
            // instead.
            if (mostSimilarString.Length > 0)
            {
                return mostSimilarString;
            }

            return message;
        }

        #region работа с аннотацией

        /// <summary>
        /// Удаляет ошибки в XML документе.
        /// 
        /// </summary>
        /// <param name="xmlDocument">обрабатываемый XML документ</param>
        public static void DeleteXmlErrorInXmlDocument(XContainer xmlDocument)
        {
            // Removes XmlError annotations from every descendant node and from the attributes of
            // descendant elements. The container itself is not included, so callers clear it
            // separately when needed; a null container is ignored.
            if (xmlDocument != null)
            {
                foreach (XNode xelElement in xmlDocument.DescendantNodes())
                {
                    if (xelElement is XElement)
                    {
                        foreach (XAttribute xatrElement in ((XElement)xelElement).Attributes())
                        {
                            xatrElement.RemoveAnnotations<XmlError>();
                        }
                    }
                    xelElement.RemoveAnnotations<XmlError>();
                }
            }
        }

        #endregion

        #region Область поиска элемента схемы соответствующего заданному элементу XML

        /// <summary>
        /// Annotation of an attribute from the schema info the validation attached to it.
        /// </summary>
        public static string GetXAttributeAnnotation(XAttribute xmlAttribute)
        {
            // Uses only the schema info attached by validation, with no fallback schema attribute.
            return GetXAttributeAnnotation(xmlAttribute, null);
        }

        /// <summary>
        /// работа с аннотациями - получение значений нативных значений
        /// </summary>
        /// <param name="xmlAttribute">XMLатрибут, для которого находится значение атрибута</param>
        /// <param name="xmlSchemaAttr">указатель на элемент XSD схемы соответствующий заданному XML атрибуту</param>
        /// <returns>значение аннотации для заданного XML</returns>
        public static string GetXAttributeAnnotation(XAttribute xmlAttribute, XmlSchemaAttribute xmlSchemaAttr)
        {
            // Reads the documentation of the attribute's schema definition. Schema info attached
            // by validation is preferred and the passed schema attribute is only a fallback. An
            // attribute without either gives an empty string.
            string result = "";

            if (xmlAttribute != null)
            {
                IXmlSchemaInfo xmlSchemaInfo = xmlAttribute.GetSchemaInfo();
                XmlSchemaAttribute xmlSchAttr = null;

                // анализ аннотаций таким образом гарантирует что и аннотации будут определены даже в случае указания конкретного из элементов, 
                // который задан как ссылочный
                if (xmlSchemaInfo != null)
                {
                    xmlSchAttr = xmlSchemaInfo.SchemaAttribute;
                }

                if (xmlSchAttr == null)
                {
                    xmlSchAttr = xmlSchemaAttr;
                }

                // Within one documentation item the markup nodes are joined with a line break;
                // separate items are concatenated without a separator. Only nodes that carry a
                // Value, such as text, contribute text.
                if (xmlSchAttr != null && xmlSchAttr.Annotation != null && xmlSchAttr.Annotation.Items != null && xmlSchAttr.Annotation.Items.Count > 0)
                {
                    int readAnnCnt = xmlSchAttr.Annotation.Items.Count;
                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                    {
                        XmlSchemaDocumentation schemaDoc = xmlSchAttr.Annotation.Items[loopAnn] as XmlSchemaDocumentation;
                        if (schemaDoc != null && schemaDoc.Markup != null)
                        {
                            int markUpCnt = schemaDoc.Markup.Count();
                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                            {
                                if (loopMarkUp > 0)
                                {
                                    result += "\r\n";
                                }
                                result += schemaDoc.Markup[loopMarkUp].Value;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Annotation of an element from the schema info the validation attached to it.
        /// </summary>
        public static string GetXElementAnnotation(XElement xmlElement)
        {
            // Uses only the schema info attached by validation, with no fallback schema element.
            return GetXElementAnnotation(xmlElement, null);
        }

        /// <summary>
        /// работа с аннотациями - получение значений нативных значений
        /// </summary>
        /// <param name="xmlElement">XML элемент, для которого находится значение аннотации</param>
        /// <param name="xmlSchemaEl">указатель на элемент XSD схемы соответствующий заданному XML элементу</param>
        /// <returns>значение аннотации для заданного XML элемента</returns>
        public static string GetXElementAnnotation(XElement xmlElement, XmlSchemaElement xmlSchemaEl)
        {
            // Reads the documentation of the element's schema definition, preferring validation
            // schema info over the passed schema element. When the definition has no annotation
            // and refers to a global element of the same name, that global element's documentation
            // is read instead.
            string result = "";

            if (xmlElement != null)
            {
                IXmlSchemaInfo xmlSchemaInfo = xmlElement.GetSchemaInfo();
                XmlSchemaElement xmlSchEl = null;

                // анализ аннотаций таким образом гарантирует что и аннотации будут определены даже в случае указания конкретного из элементов, 
                // который задан как ссылочный
                if (xmlSchemaInfo != null)
                {
                    xmlSchEl = xmlSchemaInfo.SchemaElement;
                }

                if (xmlSchEl == null)
                {
                    xmlSchEl = xmlSchemaEl;
                }

                // Same joining rule as for attributes: line breaks between markup nodes of one
                // item, nothing between items.
                if (xmlSchEl != null && xmlSchEl.Annotation != null && xmlSchEl.Annotation.Items != null && xmlSchEl.Annotation.Items.Count > 0)
                {
                    int readAnnCnt = xmlSchEl.Annotation.Items.Count;
                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                    {
                        XmlSchemaDocumentation schemaDoc = xmlSchEl.Annotation.Items[loopAnn] as XmlSchemaDocumentation;
                        if (schemaDoc != null && schemaDoc.Markup != null)
                        {
                            int markUpCnt = schemaDoc.Markup.Count();
                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                            {
                                if (loopMarkUp > 0)
                                {
                                    result += "\r\n";
                                }
                                result += schemaDoc.Markup[loopMarkUp].Value;
                            }
                        }
                    }
                }
                else if (xmlSchEl != null && xmlSchEl.Annotation == null 
                    && xmlSchEl.RefName != null && xmlSchEl.QualifiedName != null
                    && xmlSchEl.RefName.Name == xmlSchEl.QualifiedName.Name)
                {
                    // elements with link //<element ref="SpecialNoteExistFlagType" /> // <element name="SpecialNoteExistFlagType" type="tExistFlag" 
                    // like
                    //          <xsd:element name="LandMetricInfo">
                    //            <xsd:annotation>
                    //              <xsd:documentation>Відомості про розмір об’єкта КВ</xsd:documentation>
                    //            </xsd:annotation>
                    //            <xsd:complexType>
                    //              <xsd:sequence>
                    //                <xsd:element name="Area">
                    //                  <xsd:annotation>
                    //                    <xsd:documentation>Загальна площа об’єкта КВ, м<xsd:superscript>2</xsd:superscript></xsd:documentation>
                    //                  </xsd:annotation>
                    //
                    //          <xsd:element ref="LandCadastralNumber" nillable="true" minOccurs="0">
                    //            <xsd:annotation>
                    //              <xsd:documentation>Кадастровый номер участка</xsd:documentation>
                    //            </xsd:annotation>
                    //          </xsd:element>
                    //                                  
                    
                    XmlSchema xmlSchema = null;

                    // Walks the Parent chain up to the containing XmlSchema and looks the global
                    // element up by RefName there, so only that one schema document is searched.
                    // Any exception leaves the result as gathered so far.
                    XmlSchemaObject xmlSchemaObject = xmlSchEl;

                    try
                    {
                        while (xmlSchemaObject != null)
                        {
                            if (xmlSchemaObject is XmlSchema)
                            {
                                xmlSchema = xmlSchemaObject as XmlSchema;
                                break;
                            }
                            xmlSchemaObject = xmlSchemaObject.Parent;
                        }

                        if (xmlSchema != null)
                        {
                            // The table returns null for an unknown name, and the type test below
                            // then skips it.
                            xmlSchemaObject = xmlSchema.Elements[xmlSchEl.RefName];
                            if (xmlSchemaObject is XmlSchemaElement)
                            {
                                xmlSchEl = xmlSchemaObject as XmlSchemaElement;

                                if (xmlSchEl != null && xmlSchEl.Annotation != null && xmlSchEl.Annotation.Items != null && xmlSchEl.Annotation.Items.Count > 0)
                                {
                                    int readAnnCnt = xmlSchEl.Annotation.Items.Count;
                                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                                    {
                                        XmlSchemaDocumentation schemaDoc = xmlSchEl.Annotation.Items[loopAnn] as XmlSchemaDocumentation;
                                        if (schemaDoc != null && schemaDoc.Markup != null)
                                        {
                                            int markUpCnt = schemaDoc.Markup.Count();
                                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                                            {
                                                if (loopMarkUp > 0)
                                                {
                                                    result += "\r\n";
                                                }
                                                result += schemaDoc.Markup[loopMarkUp].Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch               
                    {
                    }
                }
            }

            return result;
        }

        public static string GetXAttributeAppInfo(XAttribute xmlAttribute, XmlSchemaAttribute xmlSchemaAttr)
        {
            // Same as the attribute documentation reader but collects appinfo items; there is no
            // lookup through a referenced global definition for attributes.
            string result = "";

            if (xmlAttribute != null)
            {
                IXmlSchemaInfo xmlSchemaInfo = xmlAttribute.GetSchemaInfo();
                XmlSchemaAttribute xmlSchAttr = null;

                // анализ аннотаций таким образом гарантирует что и аннотации будут определены даже в случае указания конкретного из элементов, 
                // который задан как ссылочный
                if (xmlSchemaInfo != null)
                {
                    xmlSchAttr = xmlSchemaInfo.SchemaAttribute;
                }

                if (xmlSchAttr == null)
                {
                    xmlSchAttr = xmlSchemaAttr;
                }

                if (xmlSchAttr != null && xmlSchAttr.Annotation != null && xmlSchAttr.Annotation.Items != null && xmlSchAttr.Annotation.Items.Count > 0)
                {
                    int readAnnCnt = xmlSchAttr.Annotation.Items.Count;
                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                    {
                        XmlSchemaAppInfo schemaAppInfo = xmlSchAttr.Annotation.Items[loopAnn] as XmlSchemaAppInfo;
                        if (schemaAppInfo != null && schemaAppInfo.Markup != null)
                        {
                            int markUpCnt = schemaAppInfo.Markup.Count();
                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                            {
                                if (loopMarkUp > 0)
                                {
                                    result += "\r\n";
                                }
                                result += schemaAppInfo.Markup[loopMarkUp].Value;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// AppInfo of an element from the schema info the validation attached to it.
        /// </summary>
        public static string GetXElementAppInfo(XElement xmlElement)
        {
            // Uses only the schema info attached by validation.
            return GetXElementAppInfo(xmlElement, null);
        }

        /// <summary>
        /// работа с аннотациями - получение значений нативных значений
        /// </summary>
        /// <param name="xmlElement">XML элемент, для которого находится значение аннотации</param>
        /// <param name="xmlSchemaEl">указатель на элемент XSD схемы соответствующий заданному XML элементу</param>
        /// <returns>значение аннотации для заданного XML элемента</returns>
        public static string GetXElementAppInfo(XElement xmlElement, XmlSchemaElement xmlSchemaEl)
        {
            // Same as GetXElementAnnotation but collects appinfo items, including the lookup
            // through a referenced global element.
            string result = "";

            if (xmlElement != null)
            {
                IXmlSchemaInfo xmlSchemaInfo = xmlElement.GetSchemaInfo();
                XmlSchemaElement xmlSchEl = null;

                // анализ аннотаций таким образом гарантирует что и аннотации будут определены даже в случае указания конкретного из элементов, 
                // который задан как ссылочный
                if (xmlSchemaInfo != null)
                {
                    xmlSchEl = xmlSchemaInfo.SchemaElement;
                }

                if (xmlSchEl == null)
                {
                    xmlSchEl = xmlSchemaEl;
                }

                if (xmlSchEl != null && xmlSchEl.Annotation != null && xmlSchEl.Annotation.Items != null && xmlSchEl.Annotation.Items.Count > 0)
                {
                    int readAnnCnt = xmlSchEl.Annotation.Items.Count;
                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                    {
                        XmlSchemaAppInfo schemaAppInfo = xmlSchEl.Annotation.Items[loopAnn] as XmlSchemaAppInfo;
                        if (schemaAppInfo != null && schemaAppInfo.Markup != null)
                        {
                            int markUpCnt = schemaAppInfo.Markup.Count();
                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                            {
                                if (loopMarkUp > 0)
                                {
                                    result += "\r\n";
                                }
                                result += schemaAppInfo.Markup[loopMarkUp].Value;
                            }
                        }
                    }
                }
                else if (xmlSchEl != null && xmlSchEl.Annotation == null
                    && xmlSchEl.RefName != null && xmlSchEl.QualifiedName != null
                    && xmlSchEl.RefName.Name == xmlSchEl.QualifiedName.Name)
                {
                    // elements with link //<element ref="SpecialNoteExistFlagType" /> // <element name="SpecialNoteExistFlagType" type="tExistFlag" 
                    // like
                    //          <xsd:element name="LandMetricInfo">
                    //            <xsd:annotation>
                    //              <xsd:documentation>Відомості про розмір об’єкта КВ</xsd:documentation>
                    //            </xsd:annotation>
                    //            <xsd:complexType>
                    //              <xsd:sequence>
                    //                <xsd:element name="Area">
                    //                  <xsd:annotation>
                    //                    <xsd:documentation>Загальна площа об’єкта КВ, м<xsd:superscript>2</xsd:superscript></xsd:documentation>
                    //                  </xsd:annotation>
                    //
                    //          <xsd:element ref="LandCadastralNumber" nillable="true" minOccurs="0">
                    //            <xsd:annotation>
                    //              <xsd:documentation>Кадастровый номер участка</xsd:documentation>
                    //            </xsd:annotation>
                    //          </xsd:element>
                    //                                  
                    
                    XmlSchema xmlSchema = null;

                    XmlSchemaObject xmlSchemaObject = xmlSchEl;

                    try
                    {
                        while (xmlSchemaObject != null)
                        {
                            if (xmlSchemaObject is XmlSchema)
                            {
                                xmlSchema = xmlSchemaObject as XmlSchema;
                                break;
                            }
                            xmlSchemaObject = xmlSchemaObject.Parent;
                        }

                        if (xmlSchema != null)
                        {
                            xmlSchemaObject = xmlSchema.Elements[xmlSchEl.RefName];
                            if (xmlSchemaObject is XmlSchemaElement)
                            {
                                xmlSchEl = xmlSchemaObject as XmlSchemaElement;

                                if (xmlSchEl != null && xmlSchEl.Annotation != null && xmlSchEl.Annotation.Items != null && xmlSchEl.Annotation.Items.Count > 0)
                                {
                                    int readAnnCnt = xmlSchEl.Annotation.Items.Count;
                                    for (int loopAnn = 0; loopAnn < readAnnCnt; loopAnn++)
                                    {
                                        XmlSchemaAppInfo schemaAppInfo = xmlSchEl.Annotation.Items[loopAnn] as XmlSchemaAppInfo;
                                        if (schemaAppInfo != null && schemaAppInfo.Markup != null)
                                        {
                                            int markUpCnt = schemaAppInfo.Markup.Count();
                                            for (int loopMarkUp = 0; loopMarkUp < markUpCnt; loopMarkUp++)
                                            {
                                                if (loopMarkUp > 0)
                                                {
                                                    result += "\r\n";
                                                }
                                                result += schemaAppInfo.Markup[loopMarkUp].Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

        #endregion работа с аннотацией

        #region работа с информацией об элементах

        /// <summary>
        /// Метод. Возвращает структуру схемы данных, соответствующую указанному XML элементу, среди родителей заданной структуры схемы.
        /// </summary>
        /// <param name="descendantSchema">структура схемы данных вложенного элемента</param>
        /// <param name="xmlElement">указанный XML элемент</param>
        /// <returns>найденная структура схемы данных или пустая ссылка</returns>
        public static XmlSchemaElement GetXmlSchemaElForXElByDescendant(XmlSchemaElement descendantSchema, XElement xmlElement)
        {
            // Climbs from the descendant's schema definition through its Parent chain and returns
            // the first schema element with the XML element's name.
            if (descendantSchema != null && xmlElement != null)
            {
                for (XmlSchemaObject schemaObject = descendantSchema; schemaObject != null; schemaObject = schemaObject.Parent)
                {
                    XmlSchemaElement schemaEl = schemaObject as XmlSchemaElement;
                    // The schema name converts to an XName with no namespace, so an element in a
                    // namespace is never matched here.
                    if (schemaEl != null && xmlElement.Name == schemaEl.Name)
                    {
                        return schemaEl;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру схемы данных, соответствующую указанному XML элементу.
        /// </summary>
        /// <param name="xmlElement">указанный XML элемент</param>
        /// <returns>результат поиска схемы данных. В случае удачного поиска указывает на схему данных, соответствующую указанному XML элементу. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaElement GetXmlSchemaElement(XElement xmlElement)
        {
            // Returns the definition that full validation attached; null for a null element or one
            // never validated with schema info.
            if (xmlElement != null)
            {
                IXmlSchemaInfo xmlElementInfo = xmlElement.GetSchemaInfo();
                if (xmlElementInfo != null)
                {
                    return xmlElementInfo.SchemaElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру схемы данных, соответствующую указанному XML атрибуту.
        /// </summary>
        /// <param name="xmlAttribute">указанный XML атрибут</param>
        /// <returns>результат поиска схемы данных. В случае удачного поиска указывает на схему данных, соответствующую указанному XML атрибуту. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaAttribute GetXmlSchemaAttribute(XAttribute xmlAttribute)
        {
            // Returns the definition that validation attached to the attribute; null when there is
            // none.
            if (xmlAttribute != null)
            {
                IXmlSchemaInfo xmlElementInfo = xmlAttribute.GetSchemaInfo();
                if (xmlElementInfo != null)
                {
                    return xmlElementInfo.SchemaAttribute;
                }
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру схемы данных описывающую тип данных XML элемента.
        /// </summary>
        /// <param name="xmlElement">указанный XML элемент</param>
        /// <returns>результат поиска схемы данных. В случае удачного поиска указывает на схему типа данных XML элемента. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaType GetXmlSchemaType(XElement xmlElement)
        {
            // The compiled type of the element's definition; null when no definition is attached.
            XmlSchemaElement xmlSchemaElement = GetXmlSchemaElement(xmlElement);

            if (xmlSchemaElement != null)
            {
                return xmlSchemaElement.ElementSchemaType;
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру схемы данных основной, для указанного XML элемента.
        /// </summary>
        /// <param name="xmlElement">указанный XML элемент</param>
        /// <returns>результат поиска схемы данных. В случае удачного поиска указывает на первый элемент схемы. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaObject GetParentXmlSchema(XElement xmlElement)
        {
            // The definition's immediate parent in the schema object tree, such as a sequence, or
            // the schema itself for a global element.
            XmlSchemaElement xmlSchemaElement = GetXmlSchemaElement(xmlElement);

            if (xmlSchemaElement != null)
            {
                return xmlSchemaElement.Parent;
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает ближайший XML элемент с заданным именем, начиная с указанного и далее по родителям.
        /// </summary>
        /// <param name="xmlElement">указанный XML элемент</param>
        /// <param name="name">имя искомого элемента</param>
        /// <returns>найденный элемент или пустая ссылка</returns>
        public static XElement GetParentXElementByName(XElement xmlElement, string name)
        {
            // Starts with the element itself, so an element that already has the name is returned;
            // null when no element up to the root matches.
            XElement parent = xmlElement;
            while (parent != null)
            {
                if (parent.Name == name)
                {
                    break;
                }

                parent = parent.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Метод. Возвращает структуру простого типа.
        /// </summary>
        /// <param name="xmlElement">указатель на XML элемент</param>
        /// <returns>результат поиска карты типов. В случае удачного поиска указывает на карту типов указанного простого типа. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaSimpleType GetXmlSchemaSimpleType(XElement xmlElement)
        {
            // Null when the element has no definition or its type is complex.
            XmlSchemaElement xmlSchemaEl = GetXmlSchemaElement(xmlElement);
            if (xmlSchemaEl != null)
            {
                return xmlSchemaEl.ElementSchemaType as XmlSchemaSimpleType;
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру сложного типа.
        /// </summary>
        /// <param name="xmlElement">указатель на XML элемент</param>
        /// <returns>результат поиска карты типов. В случае удачного поиска указывает на карту типов указанного сложного типа. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaComplexType GetXmlSchemaComplexType(XElement xmlElement)
        {
            // Null when the element has no definition or its type is simple.
            XmlSchemaElement xmlSchemaEl = GetXmlSchemaElement(xmlElement);
            if (xmlSchemaEl != null)
            {
                return xmlSchemaEl.ElementSchemaType as XmlSchemaComplexType;
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру простого типа.
        /// </summary>
        /// <param name="xmlAttribute">указатель на XML элемент</param>
        /// <returns>результат поиска карты типов. В случае удачного поиска указывает на карту типов указанного простого типа. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaSimpleType GetXmlSchemaSimpleType(XAttribute xmlAttribute)
        {
            // AttributeSchemaType of the attribute's definition; null when no definition is
            // attached.
            XmlSchemaAttribute xmlSchemaAtr = GetXmlSchemaAttribute(xmlAttribute);
            if (xmlSchemaAtr != null)
            {
                return xmlSchemaAtr.AttributeSchemaType;
            }
            return null;
        }

        /// <summary>
        /// Метод. Возвращает структуру сложного типа.
        /// </summary>
        /// <param name="xmlElement">указатель на XML элемент</param>
        /// <returns>результат поиска карты типов. В случае удачного поиска указывает на карту типов указанного сложного типа. 
        /// В случае отказа возвращает пустую ссылку</returns>
        public static XmlSchemaGroupBase GetXmlSchemaGroupBase(XElement xmlElement)
        {
            // The content particle of a complex type as a sequence, choice or all group; null for
            // simple types or other content.
            XmlSchemaComplexType xmlSchemaComplexType = GetXmlSchemaType(xmlElement) as XmlSchemaComplexType;
            if (xmlSchemaComplexType != null)
            {
                return xmlSchemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
            }

            return null;
        }

        /// <summary>
        /// Метод. Возвращает перечень основных структур схемы данных, которые могут быть вторичны для указанного элемента.
        /// </summary>
        /// <param name="xmlElement">указатель на XML элемент</param>
        /// <returns>перечень основных структур схемы данных, которые могут быть вторичны для указанного элемента</returns>
        public static List<XmlSchemaElement> GetListXmlSchemaElement(XElement xmlElement)
        {
            // Lists only the element definitions placed directly in the group; nested groups and
            // their elements are not included.
            List<XmlSchemaElement> list = new List<XmlSchemaElement>();

            XmlSchemaGroupBase xmlSchemaGroupBase = GetXmlSchemaGroupBase(xmlElement);
            if (xmlSchemaGroupBase != null)
            {
                foreach (XmlSchemaObject schemaElement in xmlSchemaGroupBase.Items)
                {
                    if (schemaElement is XmlSchemaElement)
                    {
                        XmlSchemaElement schemaEl = schemaElement as XmlSchemaElement;

                        // add XMLSchema Element and it's description
                        list.Add(schemaEl);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Метод. Возвращает перечень основных структур схемы данных, которые могут быть вторичны для указанного элемента.
        /// </summary>
        /// <param name="groupBase">Основные структуры схемы данных</param>
        /// <returns>перечень основных структур схемы данных, которые могут быть вторичны для указанного элемента</returns>
        public static List<XmlSchemaElement> GetListXmlSchemaElement(XmlSchemaGroupBase groupBase)
        {
            // Same direct-children rule as the element overload, for a group the caller already
            // has.
            List<XmlSchemaElement> list = new List<XmlSchemaElement>();

            if(groupBase != null)
            {
                foreach (XmlSchemaObject schemaElement in groupBase.Items)
                    {
                        if (schemaElement is XmlSchemaElement)
                        {
                            XmlSchemaElement schemaEl = schemaElement as XmlSchemaElement;

                            // add XMLSchema Element and it's description
                            list.Add(schemaEl);
                        }
                    }
            }

            return list;
        }

        #endregion Область поиска элемента схемы соответствующего заданному элементу XML

        #region Область генерации элементов XML файла указанной схемы заданного шаблона

        /// <summary>
        /// Метод. Возвращает значение по умолчанию для простого типа.
        /// </summary>
        /// <param name="schemaSimpleType">структура простого типа</param>
        /// <returns>значение по умолчанию</returns>
        private static string GetDefaultValue(XmlSchemaSimpleType schemaSimpleType)
        {
            // Picks a starting value for a simple type. The first enumeration value is used when
            // the first facet is an enumeration. Otherwise strings get "", dates get today as
            // yyyy-MM-dd, booleans "false", and other anonymous types the default of their value
            // type, for example "0" for a decimal. Other named types get "".
            string defValue = "";

            if (schemaSimpleType != null)
            {
                XmlSchemaSimpleTypeRestriction restriction = schemaSimpleType.Content as XmlSchemaSimpleTypeRestriction;

                if (restriction != null && restriction.Facets != null && restriction.Facets.Count > 0 && restriction.Facets[0] is XmlSchemaEnumerationFacet)
                {
                    // первое значение из перечня
                    defValue = ((XmlSchemaEnumerationFacet)restriction.Facets[0]).Value;
                }
                else if (schemaSimpleType.Datatype != null && schemaSimpleType.Datatype.ValueType != null)
                {
                    Type valueType = schemaSimpleType.Datatype.ValueType;

                    if (valueType == typeof(string))
                    {
                        defValue = "";
                    }
                    else if (valueType == typeof(DateTime))
                    {
                        // The date is taken when the value is built, in invariant format.
                        defValue = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                    else if (valueType == typeof(bool))
                    {
                        defValue = "false";
                    }
                    else if (schemaSimpleType.Name == null)
                    {
                        // CreateInstance on the value type gives its default, such as 0, turned
                        // into text.
                        defValue = Activator.CreateInstance(valueType).ToString();
                    }
                }
            }

            return defValue;
        }

        /// <summary>
        /// Creates a new XML element by the schema with its required content only.
        /// </summary>
        public static XElement CreateXElementByXmlSchemaElement(XmlSchemaElement elementSchema)
        {
            // Creates only the required content.
            return CreateXElementByXmlSchemaElement(elementSchema, false);
        }

        /// <summary>
        /// Метод. Создает новый XML элемент по заложенной схеме.
        /// </summary>
        /// <param name="elementSchema">указатель на структуру схемы данных XML элемента</param>
        /// <param name="isCreateOptionalElements">указывает создавать ли опциональные элементы</param>
        /// <returns>созданный XMl элемент</returns>
        public static XElement CreateXElementByXmlSchemaElement(XmlSchemaElement elementSchema, Boolean isCreateOptionalElements)
        {
            // No choice name is given, so every choice takes its first alternative.
            return CreateXElementByXmlSchemaElement(elementSchema, null, isCreateOptionalElements);
        }

        /// <summary>
        /// Метод. Создает новый XML элемент по заложенной схеме.
        /// </summary>
        /// <param name="elementSchema">указатель на структуру схемы данных XML элемента</param>
        /// <param name="elementNameForChoice">имя элемента для создания новых элементов если в сиквенции используется элемент выбора (Choice).</param>
        /// <param name="isCreateOptionalElements">указывает создавать ли опциональные элементы</param>
        /// <returns></returns>
        public static XElement CreateXElementByXmlSchemaElement(XmlSchemaElement elementSchema, string elementNameForChoice, Boolean isCreateOptionalElements)
        {
            if (elementSchema == null)
            {
                return null;
            }

            // Only the local part of the qualified name is used, so the created element has no
            // namespace.
            string elementName = elementSchema.Name;
            if (elementSchema.QualifiedName != null)
            {
                elementName = elementSchema.QualifiedName.Name;
            }
            XElement retXElement = new XElement(elementName);

            XmlSchemaComplexType schemaComplexType = elementSchema.ElementSchemaType as XmlSchemaComplexType;

            if (schemaComplexType != null)
            {
                // complex type

                // добавление аттрибутов
                if (schemaComplexType.AttributeUses.Count > 0)
                {
                    // атрибуты с фиксированными и установленными по умолчанию значениями добавляются автомайтически с такими значениями
                    // остальные должны отобраться пользователем
                    IDictionaryEnumerator enumerator = schemaComplexType.AttributeUses.GetEnumerator();
                    // Every attribute use is added: the fixed value first, else the default, else
                    // an empty value for the user to fill.
                    while (enumerator.MoveNext())
                    {
                        XmlSchemaAttribute schemaAttribute = (XmlSchemaAttribute)enumerator.Value;
                        string defValue = "";

                        if (schemaAttribute.FixedValue != null)
                        {
                            defValue = schemaAttribute.FixedValue;
                        }
                        else if (schemaAttribute.DefaultValue != null)
                        {
                            defValue = schemaAttribute.DefaultValue;
                        }

                        string attrName = schemaAttribute.Name;

                        if (schemaAttribute.QualifiedName != null)
                        {
                            attrName = schemaAttribute.QualifiedName.Name;
                        }

                        retXElement.Add(new XAttribute(attrName, defValue));
                    }
                }

                // создание элементов
                // тип описания может быть:
                XmlSchemaGroupBase groupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;

                if (groupBase != null)
                {
                    // Child content is added in schema order by the group overload below.
                    CreateXElementByXmlSchemaElement(retXElement, groupBase, elementNameForChoice, isCreateOptionalElements);
                }
            }
            else
            {
                // SimpleType                
                string defValue = "";

                // A simple element gets its fixed value, else its default; without either it stays
                // empty.
                if(elementSchema.FixedValue != null)
                {
                    defValue = elementSchema.FixedValue;
                }
                else if(elementSchema.DefaultValue != null)
                {
                    defValue = elementSchema.DefaultValue;
                }

                // значения элементов, не состоящих из других элементов - обрабатываем
                if (defValue.Length > 0)
                {
                    retXElement.Value = defValue;
                }
            }

            return retXElement;
        }

        /// <summary>
        /// Метод. Создает новый XML элемент по заложенной схеме.
        /// </summary>
        /// <param name="retXElement">XML элемент, в который добавляются созданные элементы</param>
        /// <param name="groupBase">указатель на базовую структуру схемы данных XML элемента</param>
        /// <param name="elementNameForChoice">имя элемента для создания новых элементов если в сиквенции используется элемент выбора (Choice).</param>
        /// <param name="isCreateOptionalElements">указывает создавать ли опциональные элементы</param>
        /// <returns>созданный XMl элемент</returns>
        public static XElement CreateXElementByXmlSchemaElement(XElement retXElement, XmlSchemaGroupBase groupBase, string elementNameForChoice, Boolean isCreateOptionalElements)
        {
            // Fills retXElement with children for one group and returns the same element. A nested
            // group is entered when optional content is wanted, when it is required, or when a
            // choice name is given. In a choice only one alternative is created; a sequence
            // element is created MinOccurs times, or once if optional content is wanted.
            if (groupBase != null && retXElement != null)
            {
                foreach (XmlSchemaObject schemaElement in groupBase.Items)
                {
                    // вложенная структура - вызывает этот же метод
                    if (schemaElement is XmlSchemaGroupBase)
                    {
                        XmlSchemaGroupBase schemaGroupBase = schemaElement as XmlSchemaGroupBase;

                        // An optional group (e.g. an optional choice) is part of the required content only when asked for.
                        if (isCreateOptionalElements || schemaGroupBase.MinOccurs > 0 || (elementNameForChoice != null && elementNameForChoice.Length > 0))
                        {
                            CreateXElementByXmlSchemaElement(retXElement, schemaGroupBase, elementNameForChoice, isCreateOptionalElements);
                        }
                    }

                    // элемент
                    if (schemaElement is XmlSchemaElement)
                    {
                        XmlSchemaElement schemaEl = schemaElement as XmlSchemaElement;

                        string elName = schemaEl.Name;
                        if (schemaEl.QualifiedName != null)
                        {
                            elName = schemaEl.QualifiedName.Name;
                        }

                        // если это элемент "Больше одного возможного варианта"
                        if (groupBase is XmlSchemaChoice)
                        {
                            // In a choice, the first alternative is taken when no name is given,
                            // otherwise the alternative with that name; other alternatives are
                            // passed over.
                            if (elementNameForChoice == null || elementNameForChoice.Length == 0 || (elementNameForChoice != null && elementNameForChoice.Length > 0 && elementNameForChoice == elName))
                            {
                                // создаем первый (попавшийся под руку) элемент

                                XElement createdEl = CreateXElementByXmlSchemaElement(schemaEl, null, isCreateOptionalElements);
                                retXElement.Add(createdEl);
                                // Leaves the group after one alternative, since a choice allows
                                // only one.
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        Boolean isElCreate = false;

                        // Runs MinOccurs times, or once when MinOccurs is 0 and optional content
                        // is wanted. Example: MinOccurs 2 without optional content gives two
                        // copies; MinOccurs 0 with optional content gives one; MinOccurs 3 with it
                        // gives three.
                        for (int loop = 0; loop < schemaEl.MinOccurs || (loop == 0 && isCreateOptionalElements != false); loop++)
                        {

                            XElement createdEl = CreateXElementByXmlSchemaElement(schemaEl, null, isCreateOptionalElements);

                            // A required repeating element gets a BlankElement annotation so
                            // AddXmlElementAccordingSchema can later replace that placeholder
                            // instead of adding after it.
                            if (!isCreateOptionalElements && schemaEl.MinOccurs >= 1 && schemaEl.MaxOccursString == "unbounded")
                            {                               
                                createdEl.AddAnnotation(new BlankElement());
                            }

                            retXElement.Add(createdEl);

                            isElCreate = true;
                        }

                        // An optional sequence element that was not created is still created once
                        // when its name equals the choice name.
                        if (!isElCreate && elementNameForChoice != null && elementNameForChoice.Length > 0 && elementNameForChoice == elName)
                        {
                            XElement createdEl = CreateXElementByXmlSchemaElement(schemaEl, null, isCreateOptionalElements);

                            retXElement.Add(createdEl);
                        }
                    }
                }
            }

            return retXElement;
        }

        /// <summary>
        /// Метод. Добавляет XML элемент в базовый элемент на место, определенное схемой данных.
        /// </summary>
        /// <param name="baseElement">базовый XML элемент</param>
        /// <param name="addingElement">добавляемый XML элемент</param>
        /// <param name="baseElementSchema">структура схемы данных базового элемента</param>
        public static void AddXmlElementAccordingSchema(XElement baseElement, XElement addingElement, XmlSchemaElement baseElementSchema)
        {
            // Inserts addingElement where the schema order puts it. For choice content the
            // existing children are removed first. For a sequence, the children listed before it
            // in schema order decide the position and a blank placeholder of the same name is
            // replaced. When no position is found, the element is appended.
            if (baseElement != null && addingElement != null && baseElementSchema != null)
            {
                bool isAdded = false;

                XmlSchemaComplexType schemaComplexType = baseElementSchema.ElementSchemaType as XmlSchemaComplexType;
                if (schemaComplexType != null)
                {
                    // A choice allows one child, so any existing children are removed and only the
                    // new one remains.
                    if (schemaComplexType.ContentTypeParticle is XmlSchemaChoice)
                    {
                        // для элемента выбора остается только добавляемый элемент
                        if (baseElement.Elements().Count() > 0)
                        {
                            baseElement.Elements().Remove();
                        }

                        baseElement.Add(addingElement);
                        isAdded = true;
                    }
                    else
                    {
                        XmlSchemaGroupBase groupBase = schemaComplexType.ContentTypeParticle as XmlSchemaGroupBase;
                        if (groupBase != null)
                        {
                            // Tracks the first existing child of the latest schema item met so
                            // far, which is the anchor the new element goes after.
                            XElement prevElement = null;

                            foreach (XmlSchemaObject schemaObject in groupBase.Items)
                            {
                                // вложенная структура
                                if (schemaObject is XmlSchemaGroupBase)
                                {
                                    XmlSchemaGroupBase schemaGroupBase = schemaObject as XmlSchemaGroupBase;

                                    // Only one level of nested group is searched for element
                                    // definitions.
                                    foreach (XmlSchemaObject innerObject in schemaGroupBase.Items)
                                    {
                                        if (innerObject is XmlSchemaElement)
                                        {
                                            XmlSchemaElement innerSchemaEl = innerObject as XmlSchemaElement;

                                            if (!isAdded)
                                            {
                                                string elName = innerSchemaEl.Name;
                                                if (innerSchemaEl.QualifiedName != null)
                                                {
                                                    elName = innerSchemaEl.QualifiedName.Name;
                                                }

                                                // Element(name) returns the first child of that
                                                // name, so the anchor is the first of a run of equal
                                                // elements.
                                                if (baseElement.Element(elName) != null)
                                                {
                                                    prevElement = baseElement.Element(elName);
                                                }

                                                if (elName == addingElement.Name.ToString())
                                                {
                                                    // No earlier schema item exists among the children,
                                                    // so the new element goes first.
                                                    if (prevElement == null)
                                                    {
                                                        baseElement.AddFirst(addingElement);
                                                    }
                                                    else if (addingElement.Name == prevElement.Name && prevElement.Annotations<BlankElement>().Count() > 0)
                                                    {
                                                        // заменяем пустой элемент
                                                        prevElement.AddAfterSelf(addingElement);
                                                        // A placeholder made by
                                                        // CreateXElementByXmlSchemaElement is replaced by
                                                        // the new element.
                                                        prevElement.Remove();
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the run of elements with the anchor's
                                                        // name is skipped and the new element goes after its
                                                        // last member.
                                                        XElement lastElement = prevElement;
                                                        foreach (XElement nextElement in prevElement.ElementsAfterSelf())
                                                        {
                                                            if (nextElement.Name.ToString() != prevElement.Name.ToString())
                                                            {
                                                                break;
                                                            }

                                                            lastElement = nextElement;
                                                        }

                                                        lastElement.AddAfterSelf(addingElement);
                                                    }

                                                    isAdded = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // элемент
                                if (schemaObject is XmlSchemaElement)
                                {
                                    XmlSchemaElement schemaEl = schemaObject as XmlSchemaElement;

                                    if (!isAdded)
                                    {
                                        string elName = schemaEl.Name;
                                        if (schemaEl.QualifiedName != null)
                                        {
                                            elName = schemaEl.QualifiedName.Name;
                                        }

                                        if (baseElement.Element(elName) != null)
                                        {
                                            prevElement = baseElement.Element(elName);
                                        }

                                        if (elName == addingElement.Name.ToString())
                                        {
                                            // Example: schema order A, B, C with children A and C;
                                            // adding B anchors on A, the walk stops at C, and B
                                            // goes between them.
                                            if (prevElement == null)
                                            {
                                                baseElement.AddFirst(addingElement);
                                            }
                                            else if (addingElement.Name == prevElement.Name && prevElement.Annotations<BlankElement>().Count() > 0)
                                            {
                                                // заменяем пустой элемент
                                                prevElement.AddAfterSelf(addingElement);
                                                prevElement.Remove();
                                            }
                                            else
                                            {
                                                XElement lastElement = prevElement;
                                                foreach (XElement nextElement in prevElement.ElementsAfterSelf())
                                                {
                                                    if (nextElement.Name.ToString() != prevElement.Name.ToString())
                                                    {
                                                        break;
                                                    }

                                                    // A placeholder found inside the run is replaced by
                                                    // the new element.
                                                    if (nextElement.Annotations<BlankElement>().Count() > 0)
                                                    {
                                                        // заменяем пустой элемент
                                                        nextElement.AddAfterSelf(addingElement);
                                                        nextElement.Remove();
                                                        isAdded = true;
                                                    }
                                                    else
                                                    {
                                                        lastElement = nextElement;
                                                    }
                                                }

                                                if (!isAdded)
                                                {
                                                    lastElement.AddAfterSelf(addingElement);
                                                }
                                            }

                                            // The element counts as placed once its name was
                                            // reached, whichever way it was inserted above.
                                            isAdded = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (!isAdded)
                {
                    // Reached when no schema item has the element's name, or the content is
                    // neither a choice nor a group; the element is appended at the end.
                    baseElement.Add(addingElement);
                }
            }
        }
        #endregion Область генерации элементов XML файла указанной схемы заданного шаблона

        /// <summary>
        /// Повертає путь в xPath до заданого елементу
        /// </summary>
        /// <param name="xmlElement">елемент</param>
        /// <returns>Cadastral/Boundaries/Boundary</returns>
        public static string GetXElementPath(XElement xmlElement)
        {
            // Builds the path used as the XmlCheckingSet key. Example: element Child under root
            // Root gives "/Child", then "/Root/Child", and the final step adds one more slash,
            // giving "//Root/Child".
            string xPath = "";

            for (XElement nodeElem = xmlElement; nodeElem != null; nodeElem = nodeElem.Parent)
            {
                // An XName in a namespace turns into text with the namespace in braces, so such
                // names are part of the key as written.
                xPath = "/" + nodeElem.Name + xPath;
            }

            // Any non-empty path gets a second leading slash.
            if (xPath.Length > 0)
                xPath = "/" + xPath;

            return xPath;
        }

        /// <summary>
        /// Повертає путь в xPath до заданого атрибуту
        /// </summary>
        /// <param name="xmlAttribute">атрибут</param>
        /// <returns>Cadastral/Boundaries/Boundary/@ULID</returns>
        public static string GetXElementPath(XAttribute xmlAttribute)
        {
            // Same form as for elements, with the attribute as the last step. Example: attribute
            // ULID on Root/Line gives "//Root/Line/@ULID".
            string xPath = "/@" + xmlAttribute.Name.ToString();

            for (XElement nodeElem = xmlAttribute.Parent; nodeElem != null; nodeElem = nodeElem.Parent)
            {
                xPath = "/" + nodeElem.Name + xPath;
            }

            if (xPath.Length > 0)
                xPath = "/" + xPath;

            return xPath;
        }
    }
}
