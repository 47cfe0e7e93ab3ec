/*
 * Provides dictionary loaders chosen by source type, and a KOATUUDictionary that is loaded on
 * first use. The text loader reads key and value lines into an In4Dictionary. It looks first for a
 * .txt file next to the assembly and then for an embedded resource of the same name. Problems are
 * written to a report builder instead of being thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace IN4Processing.In4Dictionaries
{
    public class DictionaryFactory
    {
        private static In4Dictionary _KOATUUDictionary;
        /// <summary>
        /// The source type is matched case-insensitively against XML and TXT; a null dictionary, a
        /// null type or any other type gives null.
        /// </summary>
        public static IDictionaryLoader GetLoader(In4Dictionary dictionary)
        {
            if (dictionary != null && dictionary.TypeSource != null)
            {
                if (dictionary.TypeSource.ToUpper() == "XML")
                {
                    return new XmlDictionaryLoader();
                }
                if (dictionary.TypeSource.ToUpper() == "TXT")
                {
                    return new TxtDictionaryLoader();
                }
            }
            return null;
        }
        public static In4Dictionary KOATUUDictionary
        {
            get
            {
                // Loaded on first access from the text source and cached. The load report is
                // discarded, and a null result leaves the cache empty, so the next access tries
                // again.
                if (_KOATUUDictionary == null)
                {
                    TxtDictionaryLoader baseLoader = new TxtDictionaryLoader();
                    StringBuilder report = new StringBuilder();
                    _KOATUUDictionary = baseLoader.Load("KOATUUDictionary", ref report);
                }
                return _KOATUUDictionary;
            }
        }
    }

    public class TxtDictionaryLoader : IDictionaryLoader
    {
        #region IDictionaryLoader Members
        /// <summary>
        /// Reads until the reader is exhausted. Each trimmed line splits at its first tab, or at
        /// its first space when there is no tab; lines with neither are skipped. Example: "12 34 x"
        /// gives key "12" and value "34 x".
        /// </summary>
        public In4Dictionary Load(string dictionaryName, StreamReader sr, ref StringBuilder report)
        {
            In4Dictionary in4Dictionary = new In4Dictionary();
            in4Dictionary.Name = dictionaryName;
            in4Dictionary.TypeSource = "TXT";
            try
            {
                string line;
                while ((line = sr.ReadLine())  != null)
                {
                    line = line.Trim();
                    int position = line.IndexOf("\t");

                    if (position == -1)
                    {
                        position = line.IndexOf(" ");
                    }
                    if (position > 0)
                    {
                        string key = line.Substring(0, position);
                        string val = line.Substring(position + 1).Trim();
                        // A key that AddItem rejects only appends a message to the report, with no
                        // line break.
                        if (!in4Dictionary.AddItem(key, val))
                        {
                            report.Append(string.Format("Помилка завантаження класифікатора in4 '{0}': ключ '{1}' уже присутній в класифікаторі.", dictionaryName, key));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops reading. Its message and each inner message are appended to
                // the report, and the entries read so far are still returned.
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        report.Append(string.Format("Exception: '{0}'", e.Message));
                    }
                    else
                    {
                        report.Append(string.Format("InnerException: '{0}'", e.Message));
                    }
                }
            }
            return in4Dictionary;
        }
        /// <summary>
        /// Returns null when neither a file nor a matching resource is found, or when an exception
        /// occurs before loading. A null report is replaced by a new builder, which reaches the
        /// caller through ref.
        /// </summary>
        public In4Dictionary Load(string dictionaryName, ref StringBuilder report)
        {
            In4Dictionary in4Dictionary = null;
            StreamReader sr = null;
            if (report == null)
            {
                report = new StringBuilder();
            }
            try
            {
                Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(In4Dictionary));
                string fileName = dictionaryName + ".txt";
                // CodeBase is a URI, so the directory name can start with a file:\ prefix, which
                // is removed to leave a plain folder path.
                string folder = Path.GetDirectoryName(assembly.CodeBase);
                string fileProtocol = "file:\\";
                if (folder.Substring(0, fileProtocol.Length) == fileProtocol)
                {
                    folder = folder.Substring(fileProtocol.Length);
                }
                // Both the file and the resource are read with the windows-1251 code page.
                Encoding encoding = Encoding.GetEncoding("windows-1251");
                if (File.Exists(folder + "\\" + fileName))
                {
                    using (Stream stream = File.OpenRead(folder + "\\" + fileName))
                    {
                        sr = new StreamReader(stream, encoding);
                        in4Dictionary = Load(dictionaryName, sr, ref report);
                    }
                    return in4Dictionary;
                }
                else
                {
                    // Falls back to an embedded resource named after the namespace and the
                    // dictionary. Nothing is reported when the assembly has no resources at all.
                    string[] manifestResourceNames = System.Reflection.Assembly.GetAssembly(typeof(In4Dictionary)).GetManifestResourceNames();
                    if (manifestResourceNames.GetLength(0) > 0)
                    {
                        string fileResourceName = "IN4Processing.In4Dictionaries." + dictionaryName + ".txt";
                        int j = 0;
                        for (; j < manifestResourceNames.GetLength(0); j++)
                        {
                            if (manifestResourceNames[j] == fileResourceName)
                            {
                                using (Stream manifestResourceStream = System.Reflection.Assembly.GetAssembly(typeof(In4Dictionary)).GetManifestResourceStream(manifestResourceNames[j]))
                                {
                                    sr = new StreamReader(manifestResourceStream, encoding);
                                    in4Dictionary = Load(dictionaryName, sr, ref report);
                                    break;
                                }
                            }
                        }
                        // Reaching the end of the name list means no resource matched, and this is
                        // reported as a line.
                        if (j == manifestResourceNames.GetLength(0))
                        {
                            report.AppendLine(string.Format("Помилка завантаження класифікатора in4: ресурс '{0}' не знайдено.", fileResourceName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    if (e == ex)
                    {
                        report.AppendLine(string.Format("Exception: '{0}'", e.Message));
                    }
                    else
                    {
                        report.AppendLine(string.Format("InnerException: '{0}'", e.Message));
                    }
                }
            }
            finally
            {
                // The reader, if one was created, is closed after every outcome.
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return in4Dictionary;
        }
        #endregion
    }
}
