/*
 * Builds an XmlDictionary from text where each line holds a key and a value separated by a tab or,
 * failing that, a space. The name-only Load looks for '<name>.txt' beside the assembly that
 * defines XmlDictionary, and otherwise among that assembly's embedded resources. It opens the
 * chosen stream as windows-1251 text and hands it to the reader-based Load, which parses the lines
 * and adds the items. Both overloads write problems into the report builder instead of throwing,
 * and the name-only overload can return null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text;

namespace XmlProcessing.XmlDictionaries
{
	/// <summary>
	/// Загрузчик словаря из текстового файла.
	/// </summary>
	public class TxtDictionaryLoader: IDictionaryLoader
	{
        #region Constructors
		/// <summary>
		/// Конструктор.
		/// </summary>
		public TxtDictionaryLoader()
		{
		}
        #endregion Constructors

        /// <summary>
        /// Parses the reader line by line into a new dictionary named dictionaryName with
        /// TypeSource "TXT". For example, "A1\tFirst value" gives key "A1" and value "First value".
        /// It appends to report without creating it, so report must be non-null. It returns the
        /// dictionary even after an exception, holding the items read up to that point.
        /// </summary>
        public XmlDictionary Load(string dictionaryName, StreamReader sr, ref StringBuilder report)
        {
            XmlDictionary xmlDictionary = new XmlDictionary();
            xmlDictionary.Name       = dictionaryName;
            xmlDictionary.TypeSource = "TXT";

            try
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Trimming first means a separator can never sit at position 0. A tab takes
                    // priority over a space, so a key can contain spaces only when a tab separates
                    // it from its value.
                    line = line.Trim();
                    
                    int splitterPosition = line.IndexOf("\t");
                    if (splitterPosition == -1) splitterPosition = line.IndexOf(" ");
                    
                    // Empty lines and lines with no separator give -1 and are skipped without any
                    // report.
                    if (splitterPosition > 0)
                    {
                        string key   = line.Substring(0, splitterPosition);
                        // The value is everything after the first separator, trimmed, so "K  v w"
                        // gives key "K" and value "v w".
                        string value = line.Substring(splitterPosition +1).Trim();

                        // A false result from AddItem is reported as a key already present in the
                        // dictionary, and reading continues with the next line.
                        if (!xmlDictionary.AddItem(key, value))
                        {
                            report.Append(string.Format("Помилка завантаження класифікатора xml '{0}': ключ '{1}' уже присутній в класифікаторі.", 
                                                        dictionaryName, key));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Walks from the caught exception down its InnerException chain, labelling the
                // first message "Exception" and each deeper one "InnerException".
                for (Exception exLevel = ex; exLevel != null; exLevel = exLevel.InnerException)
                {
                    if (exLevel == ex)
                    {
                        report.Append(string.Format("Exception: '{0}'", exLevel.Message));
                    }
                    else
                    {
                        report.Append(string.Format("InnerException: '{0}'", exLevel.Message));
                    }
                }
            }

            return xmlDictionary;
        }
		
		/// <summary>
		/// Завантаження словнику.
		/// </summary>
		/// <param name="dictionaryName"> назва словнику. </param>
		/// <param name="report"> </param>
		/// <returns>
		/// Завантажений словник.
		/// </returns>
		public XmlDictionary Load(string dictionaryName, ref StringBuilder report)
		{
            // The result stays null unless a file or a matching resource is found and read.
            XmlDictionary xmlDictionary = null;
            StreamReader sr             = null;            

            // report is passed by ref so that a null builder can be replaced here and the caller
            // sees the new one.
            if (report == null)
            {
                report = new StringBuilder();
            }   

			try
			{
                Assembly assembly        = Assembly.GetAssembly(typeof(XmlDictionary));
                string   fileName        = dictionaryName + ".txt";
                // CodeBase is URI-like, so after GetDirectoryName the path begins with 'file:\',
                // which is stripped to leave a plain directory. A directory string shorter than
                // that prefix makes Substring throw, and the catch below records it.
                string   directoryName   = Path.GetDirectoryName(assembly.CodeBase);
                string   firstPartName   = @"file:\";
                if (directoryName.Substring(0, firstPartName.Length) == firstPartName)
                {
                    directoryName = directoryName.Substring(firstPartName.Length);
                }

                // The same windows-1251 encoding is used for both the file and the embedded
                // resource.
                Encoding oemEncoding = Encoding.GetEncoding("windows-1251");
                // A file next to the assembly takes priority over an embedded resource for the
                // same dictionary.
                if (File.Exists(directoryName + "\\" + fileName))
                {
                    using (Stream stream = File.OpenRead(directoryName + "\\" + fileName))
                    {
                        sr = new StreamReader(stream, oemEncoding);
                        xmlDictionary = Load(dictionaryName, sr, ref report);
                    }
                }
                else
                {                
                    string[] resNames = Assembly.GetAssembly(typeof(XmlDictionary)).GetManifestResourceNames();
                    // If the assembly has no resources at all, nothing is reported and null is
                    // returned.
                    if (resNames.GetLength(0) > 0)
                    {
                        // Resource names are matched exactly, so for the name "Regions" only
                        // "XmlProcessing.XmlDictionaries.Regions.txt" is accepted.
                        string resName = "XmlProcessing.XmlDictionaries." + dictionaryName + ".txt";
                        int i = 0;
                        for (; i < resNames.GetLength(0); i++)
                        {
                            if (resNames[i] == resName)
                            {
                                using (Stream stream = Assembly.GetAssembly(typeof(XmlDictionary)).GetManifestResourceStream(resNames[i]))
                                {
                                    sr = new StreamReader(stream, oemEncoding);
                                    xmlDictionary = Load(dictionaryName, sr, ref report);
                                    // Leaving the loop early keeps i below the array length, which
                                    // is how the check after the loop tells a found resource from
                                    // a missing one.
                                    break;
                                }
                            }
                        }
                        //resName не найден          
                        if (i == resNames.GetLength(0))
                        {
                            report.AppendLine(string.Format("Помилка завантаження xml словника: ресурс '{0}' не знайдено.", resName));
                        }
                    }
                }
				
			}
            catch (Exception ex)
            {
                for (Exception exLevel = ex; exLevel != null; exLevel = exLevel.InnerException)
                {
                    if (exLevel == ex)
                    {
                        report.AppendLine(string.Format("Exception: '{0}'", exLevel.Message));
                    }
                    else
                    {
                        report.AppendLine(string.Format("InnerException: '{0}'", exLevel.Message));
                    }
                }
            }
            finally
            {
                // sr stays null when no source was opened. Otherwise it is closed here after its
                // stream has already been disposed by the using block.
                if (sr != null) sr.Close();
            }
			return xmlDictionary;
        }
    }
}
