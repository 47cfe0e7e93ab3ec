/*
 * Loads a set of dictionaries, path mappings and rules from an embedded XML resource into one
 * shared instance. It then makes that configuration available through static methods. The static
 * constructor calls LoadXmlDictionaries, which deserializes the resource and calls PostLoading.
 * PostLoading replaces each declared dictionary with the one its loader produces, then binds every
 * path mapping to its dictionary, filtered by key masks where given. The static check methods run
 * every configured rule over a document or element and append findings to a caller's list. The
 * lookup methods resolve a dictionary, mapping or name from an XML path or a dictionary name. When
 * no instance was loaded, these methods do nothing or return null or false.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using XmlProcessing.XmlDictionaries;
using XmlProcessing.Rules;

namespace XmlProcessing
{
    /// <summary>
    /// Набір словників для перірки xml
    /// </summary>
    /// Звантажує набір словників, описаних у xml файлі, розподіляє словники по xml полям
    /// На основі конфігурації розподілення xml файлу та його завантаженого словника проводить валідацію
    public class XmlCheckingSet
    {
        #region Fields
        /// <summary>
        /// The single instance that all static methods delegate to. It stays null when the resource
        /// is missing or deserialization throws. It is still assigned when only PostLoading reports
        /// errors.
        /// </summary>
        private static XmlCheckingSet _checkingSet;
        /// <summary>
        /// Collects the messages produced while loading. LoadXmlDictionaries creates it through its
        /// ref parameter when it is null.
        /// </summary>
        private static StringBuilder _reportXmlDictionarySetLoading;
        /// <summary>
        /// Set by the static constructor only when loading returned true and the shared instance
        /// exists.
        /// </summary>
        private static bool _isXmlDictionarySetLoaded;
        private List<XmlDictionaryToXmlPath> _listXmlDictionaryToXmlPath;
        /// <summary>
        /// Right after deserialization these entries are only descriptors for DictionaryFactory.
        /// PostLoading swaps each one, in place, for the dictionary its loader returns.
        /// </summary>
        private List<XmlDictionary> _xmlDictionaries;
        private List<GoToXElement> _listGoToXElements;
        private List<XmlRule> _listRules;
        #endregion

        #region Properties
        public static StringBuilder ReportXmlDictionarySetLoading
        {
            get { return _reportXmlDictionarySetLoading; }
            set { _reportXmlDictionarySetLoading = value; }
        }

        public static bool IsXmlDictionarySetLoaded
        {
            get { return _isXmlDictionarySetLoaded; }
            set { _isXmlDictionarySetLoaded = value; }
        }

        /// <summary>
        /// Властивості
        /// </summary>
        public static XmlCheckingSet CheckingSet
        {
            get { return _checkingSet; }
            set { _checkingSet = value; }
        }        
        #endregion

        /// <summary>
        /// Runs once, before the type is first used. LoadXmlDictionaries catches its own
        /// exceptions, so a broken configuration does not fail type initialization. Callers have to
        /// test IsXmlDictionarySetLoaded instead.
        /// </summary>
        static XmlCheckingSet()
        {
            if (XmlCheckingSet.LoadXmlDictionaries(ref _reportXmlDictionarySetLoading))
            {
                if (_checkingSet != null)
                {
                    _isXmlDictionarySetLoaded = true;
                }
            }
        }

        #region Methods
        /// <summary>
        /// Перевірка xml даних
        /// </summary>
        /// <param name="listXmlErrors"></param>
        public static void CheckDataAccordingRules(XDocument xmlDocument, List<XmlError> listXmlErrors)
        { 
            // With no loaded set, no rules or a null document, the method returns and leaves
            // listXmlErrors untouched.
            if (_checkingSet != null && _checkingSet.Rules != null)
            {                
                if (xmlDocument != null)
                {                 
                    for (int i = 0; i < _checkingSet.Rules.Count; i++)
                    {                        
                        // The catch rethrows the same exception, so a throwing rule stops the
                        // remaining rules. Errors already appended by earlier rules stay in the
                        // list.
                        try
                        {
                            _checkingSet.Rules[i].CheckXmlData(xmlDocument, listXmlErrors);
                        }
                        catch
                        {
                            throw;
                        }                                                                            
                    }                              
                }
            }
        }

        /// <summary>
        /// Element overload with the same guards. Rules run in configuration order.
        /// </summary>
        public static void CheckDataAccordingRules(XElement xmlElement, List<XmlError> listXmlErrors)
        {
            if (_checkingSet != null && _checkingSet.Rules != null)
            {
                if (xmlElement != null)
                {
                    foreach (XmlRule rule in _checkingSet.Rules)
                    {
                        rule.CheckXmlData(xmlElement, listXmlErrors);
                    }                    
                }
            }
        }

        /// <summary>
        /// Only rules that are CheckAlphabetRule take part, and each of them runs even after an
        /// earlier one has made changes. The result is true if at least one of them returned a
        /// non-empty change list.
        /// </summary>
        public static bool ChangeEnglishAlphabet(XmlData xmlData)
        {            
            bool isChanged = false;

            if (_checkingSet != null && _checkingSet.Rules != null)
            {
                if (xmlData != null)
                {
                    foreach (XmlRule rule in _checkingSet.Rules)
                    {
                        if (rule is CheckAlphabetRule)
                        {
                            List<ChangeItem> listChanged = ((CheckAlphabetRule)rule).ChangeLatinSymbolsInData(xmlData);
                            if (listChanged != null && listChanged.Count > 0)
                            {
                                isChanged = true;
                            }
                        }
                    }
                }
            }

            return isChanged;
        }

        /// <summary>
        /// Поиск словаря по пути в xml документе
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public static XmlDictionary GetXmlDictionaryByXmlPath(string xmlPath)
        {
            // Delegates to GetDictionaryByPath, which uses the exact-or-suffix path matching
            // described there.
            if (_checkingSet != null)
            {
                return _checkingSet.GetDictionaryByPath(xmlPath);
            }

            return null;
        }

        /// <summary>
        /// Same path matching as GetDictionaryByPath, but returns the whole mapping entry so
        /// callers can read its flags and masks.
        /// </summary>
        public static XmlDictionaryToXmlPath GetXmlDictionaryToXmlPathByXmlPath(string xmlPath)
        {
            if (_checkingSet != null)
            {
                return _checkingSet.GetXmlDictionaryToXmlPathByPath(xmlPath);
            }

            return null;
        }

        /// <summary>
        /// Matches on the configured dictionary name; the first mapping in list order wins.
        /// </summary>
        public static XmlDictionaryToXmlPath GetXmlDictionaryToXmlPathByXmlDictionaryName(string dictionaryName)
        {
            if (_checkingSet != null)
            {
                return _checkingSet.GetXmlDictionaryToXmlPathByDictionaryName(dictionaryName);
            }

            return null;
        }

        /// <summary>
        /// Returns the configured name even when that dictionary failed to load, because only the
        /// mapping's own field is read.
        /// </summary>
        public static string GetXmlDictionaryNameByXmlPath(string xmlPath)
        {
            if (_checkingSet != null)
            {
                return _checkingSet.GetDictionaryNameByPath(xmlPath);
            }

            return null;
        } 
        #endregion

        /// <summary>
        /// Поиск словаря по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static XmlDictionary GetXmlDictionaryByName(string name)
        {
            // Searches the loaded dictionaries, which PostLoading has already replaced, by exact
            // name.
            if (_checkingSet != null)
            {
                return _checkingSet.GetDictionaryByName(name);
            }

            return null;
        }

        /// <summary>
        /// Загрузка словарей из ресурсов 
        /// словари представлены в xml файле XmlCheckingSet.xml
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public static bool LoadXmlDictionaries(ref StringBuilder report)
        {
            bool success = true;

            XmlReader xr = null;

            // The report is passed by ref, so a builder created here reaches the caller's
            // variable. For the static constructor, that variable is the static report field.
            if (report == null)
            {
                report = new StringBuilder();
            }

            try 
            {                                                                                                                                                                                                           
                string[] rnames = Assembly.GetAssembly(typeof(XmlCheckingSet)).GetManifestResourceNames();
                // If the assembly has no manifest resources, neither branch runs and the method
                // returns true without assigning the shared instance. The static constructor then
                // leaves the loaded flag false.
                if (rnames.GetLength(0) > 0)
                {
                    string xmlResourceFileName = @"XmlProcessing.XmlCheckingSet.xml";
                    // Declared outside the loop so that, after the loop, it shows whether a name
                    // matched: it equals the resource count only when no break happened.
                    int resourceIndex = 0;

                    for (; resourceIndex < rnames.GetLength(0); resourceIndex++)
                    {
                        if (rnames[resourceIndex] == xmlResourceFileName)
                        {                                                       
                            using (Stream file = Assembly.GetAssembly(typeof(XmlCheckingSet)).GetManifestResourceStream(rnames[resourceIndex]))
                            {
                                // The stream is disposed by the using block; the reader is closed
                                // separately in finally.
                                xr = XmlReader.Create(file);
                                XmlSerializer xs = new XmlSerializer(typeof(XmlCheckingSet));
                                // XmlSerializer needs the public parameterless constructor and
                                // fills the four XmlArray properties declared below.
                                _checkingSet = (XmlCheckingSet)xs.Deserialize(xr);
                                // The instance is already stored before PostLoading runs. A
                                // partial failure therefore still leaves a usable set while
                                // returning false.
                                success = _checkingSet.PostLoading(ref report);
                                break;
                            }
                        }
                    }

                    // Example: with three resource names and no exact match, the loop ends with
                    // resourceIndex 3, which equals the length, so an error is reported.
                    if (resourceIndex == rnames.GetLength(0))
                    {
                        success = false;
                        report.Append(String.Format("\r\nПомилка завантаження файлу xml словників: ресурс '{0}' не знайдено.", xmlResourceFileName));
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;

                // Walks the InnerException chain. The outermost message is labelled as the
                // exception and each nested one as an inner exception, all on separate report
                // lines.
                for (Exception exception1 = ex; exception1 != null; exception1 = exception1.InnerException)
                {
                    if (exception1 == ex)
                    {
                        report.Append(String.Format("\r\nException: '{0}'", exception1.Message));
                    }
                    else
                    {
                        report.Append(String.Format("\r\nInnerException: '{0}'", exception1.Message));
                    }
                }
            }
            finally
            {
                // Closes the reader even when Deserialize or PostLoading threw.
                if (xr != null)
                {
                    xr.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public XmlCheckingSet()
        {
        } 

        /// <summary>
        /// Works in two passes, and the order matters. Dictionaries are loaded first so that the
        /// mapping pass, which looks them up by name, binds to loaded dictionaries rather than the
        /// bare descriptors. Every failure is logged and the loop continues, so the result is false
        /// if any entry failed.
        /// </summary>
        private bool PostLoading(ref StringBuilder report)
        {
            bool success = true;
            
            if (this.XmlDictionaries != null)
            {
                for (int i = 0; i < this.XmlDictionaries.Count; i++)
                {
                    // A null loader or a null loaded dictionary leaves the descriptor in place and
                    // marks the load as failed.
                    IDictionaryLoader loader = DictionaryFactory.GetLoader(this.XmlDictionaries[i]);
                    if (loader != null)
                    {
                        XmlDictionary xmlDictionary = loader.Load(this.XmlDictionaries[i].Name, ref report);
                        if (xmlDictionary != null)
                        {
                            // The configured description is kept before the swap. It is restored
                            // when the loaded dictionary has a null or empty description.
                            string description = this.XmlDictionaries[i].Description;
                            this.XmlDictionaries[i] = xmlDictionary;
                            if (this.XmlDictionaries[i].Description == null || 
                                (this.XmlDictionaries[i].Description != null && this.XmlDictionaries[i].Description.Length == 0))
                            {
                                this.XmlDictionaries[i].Description = description;
                            }
                        }
                        else
                        {
                            report.AppendLine("Помилка загрузки словника '" + this.XmlDictionaries[i].Name + "'.");
                            success = false;
                        }
                    }
                    else
                    {
                        report.AppendLine("Помилка загрузки словника '" + this.XmlDictionaries[i].Name + "'.");
                        success = false;
                    }
                }
            }

            if (this.ListXmlDictionaryToXmlPath != null)
            {
                for (int i = 0; i < this.ListXmlDictionaryToXmlPath.Count; i++)
                {
                    // A mapping is bound only when its dictionary exists and has a non-null Items
                    // list; otherwise an error is logged and Dictionary stays unset.
                    XmlDictionary xmlDictionary = this.GetDictionaryByName(this.ListXmlDictionaryToXmlPath[i].NameXmlDictionary);

                    if (xmlDictionary != null && xmlDictionary.Items != null)
                    {
                        this.ListXmlDictionaryToXmlPath[i].Dictionary = xmlDictionary;

                        // When masks are present, a new dictionary is built holding the items
                        // whose key matches at least one non-empty mask. The shared dictionary in
                        // XmlDictionaries is left unfiltered.
                        if (this.ListXmlDictionaryToXmlPath[i].DictionaryKeyMask != null && this.ListXmlDictionaryToXmlPath[i].DictionaryKeyMask.Count > 0)
                        {
                            XmlDictionary xmlDictionaryTemp = new XmlDictionary();
                            for (int itemIndex = 0; itemIndex < xmlDictionary.Items.Count; itemIndex++)
                            {
                                for (int maskIndex = 0; maskIndex < this.ListXmlDictionaryToXmlPath[i].DictionaryKeyMask.Count; maskIndex++)
                                {
                                    string dictionaryKeyMask = this.ListXmlDictionaryToXmlPath[i].DictionaryKeyMask[maskIndex];
                                    if (dictionaryKeyMask != null && dictionaryKeyMask.Length > 0 && xmlDictionary.Items[itemIndex].IsKeyCorrespondToMask(dictionaryKeyMask))
                                    {
                                        xmlDictionaryTemp.AddItem(xmlDictionary.Items[itemIndex]);
                                        // Stops at the first matching mask so an item matched by
                                        // several masks is added only once.
                                        break;
                                    }
                                }
                            }
                            // Replaces the unfiltered dictionary assigned above. If no item
                            // matched, the mapping gets an empty dictionary.
                            this.ListXmlDictionaryToXmlPath[i].Dictionary = xmlDictionaryTemp;
                        }
                    }
                    else
                    {
                        report.AppendLine("Помилка загрузки: словника '" + this.ListXmlDictionaryToXmlPath[i].NameXmlDictionary + "' не знойдено.");
                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// The element names given here must match the wrapper elements in the embedded
        /// configuration file.
        /// </summary>
        [XmlArray("XmlDictionaries")]
        public List<XmlDictionary> XmlDictionaries
        {
            get { return _xmlDictionaries; }
            set { _xmlDictionaries = value; }
        }

        [XmlArray("ListXmlDictionaryToXmlPath")]
        public List<XmlDictionaryToXmlPath> ListXmlDictionaryToXmlPath
        {
            get { return _listXmlDictionaryToXmlPath; }
            set { _listXmlDictionaryToXmlPath = value; }
        }

        [XmlArray("ListGoToXElements")]
        public List<GoToXElement> ListGoToXElements
        {
            get { return _listGoToXElements; }
            set { _listGoToXElements = value; }
        }

        [XmlArray("Rules")]
        public List<XmlRule> Rules
        {
            get { return _listRules; }
            set { _listRules = value; }
        }

        /// <summary>
        /// Linear search using ordinal string equality; the first entry with an equal Name is
        /// returned. A null name matches an entry whose Name is also null.
        /// </summary>
        public XmlDictionary GetDictionaryByName(string dictionaryName)
        {
            if (this.XmlDictionaries != null)
            {
                for (int i = 0; i < this.XmlDictionaries.Count; i++)
                {
                    if (this.XmlDictionaries[i].Name == dictionaryName)
                    {
                        return this.XmlDictionaries[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Метод поиска словаря по xml пути
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public XmlDictionary GetDictionaryByPath(string xmlPath)
        {
            // An entry matches when its XmlPath equals xmlPath, or is shorter, non-empty and equal
            // to the last characters of xmlPath. For example, entry "B/C" (3 chars) and path
            // "A/B/C" (5 chars): Substring(2) gives "B/C", a match. The suffix test is by
            // characters, not path segments, and the first entry in list order wins. Every entry
            // needs a non-null XmlPath because its Length is read.
            if (this.ListXmlDictionaryToXmlPath != null && xmlPath != null)
            {
                int lengthPath = xmlPath.Length;
                for (int i = 0; i < this.ListXmlDictionaryToXmlPath.Count; i++)
                {
                    int pattenLengthPath = this.ListXmlDictionaryToXmlPath[i].XmlPath.Length;

                    if ((this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath) ||
                        (pattenLengthPath < lengthPath && pattenLengthPath > 0 && this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath.Substring(lengthPath - pattenLengthPath)))
                    {
                        return this.ListXmlDictionaryToXmlPath[i].Dictionary;
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Same matching rule and order as GetDictionaryByPath, returning the mapping entry itself.
        /// </summary>
        public XmlDictionaryToXmlPath GetXmlDictionaryToXmlPathByPath(string xmlPath)
        {
            if (this.ListXmlDictionaryToXmlPath != null && xmlPath != null)
            {
                int lengthPath = xmlPath.Length;
                for (int i = 0; i < this.ListXmlDictionaryToXmlPath.Count; i++)
                {
                    int pattenLengthPath = this.ListXmlDictionaryToXmlPath[i].XmlPath.Length;

                    if ((this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath) ||
                        (pattenLengthPath < lengthPath && pattenLengthPath > 0 && this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath.Substring(lengthPath - pattenLengthPath)))
                    {
                        return this.ListXmlDictionaryToXmlPath[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null name returns null without searching.
        /// </summary>
        public XmlDictionaryToXmlPath GetXmlDictionaryToXmlPathByDictionaryName(string dictionaryName)
        {
            if (this.ListXmlDictionaryToXmlPath != null && dictionaryName != null)
            {                
                for (int i = 0; i < this.ListXmlDictionaryToXmlPath.Count; i++)
                {
                    if (this.ListXmlDictionaryToXmlPath[i].NameXmlDictionary == dictionaryName)
                    {
                        return this.ListXmlDictionaryToXmlPath[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same matching rule and order as GetDictionaryByPath, returning the mapping's dictionary
        /// name.
        /// </summary>
        public string GetDictionaryNameByPath(string xmlPath)
        {
            if (this.ListXmlDictionaryToXmlPath != null && xmlPath != null)
            {
                int lengthPath = xmlPath.Length;
                for (int i = 0; i < this.ListXmlDictionaryToXmlPath.Count; i++)
                {
                    int pattenLengthPath = this.ListXmlDictionaryToXmlPath[i].XmlPath.Length;

                    if ((this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath) ||
                        (pattenLengthPath < lengthPath && pattenLengthPath > 0 && this.ListXmlDictionaryToXmlPath[i].XmlPath == xmlPath.Substring(lengthPath - pattenLengthPath)))
                    {
                        return this.ListXmlDictionaryToXmlPath[i].NameXmlDictionary;
                    }
                }
            }

            return null;
        }
    }
}
