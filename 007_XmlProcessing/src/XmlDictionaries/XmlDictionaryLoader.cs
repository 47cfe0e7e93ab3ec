/*
 * Loads an XmlDictionary by deserializing XML with XmlSerializer. It reads '<name>.xml' from the
 * directory of the assembly that defines XmlDictionary if that file exists, and otherwise the
 * embedded resource 'XmlProcessing.XmlDictionaries.<name>.xml'. Errors, including a missing
 * resource and any exception with its inner exceptions, are appended to the report builder, and
 * the result is null in those cases.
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
	/// Follows the same lookup order and reporting as the text loader, but the whole dictionary,
	/// including its name and type source, comes from the XML content rather than from the
	/// arguments.
	/// </summary>
	public class XmlDictionaryLoader: IDictionaryLoader
	{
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
            // The result stays null unless a file or a matching resource is found and
            // deserialized.
            XmlDictionary xmlDictionary = null;
            XmlReader reader            = null;            

            // report is passed by ref so that a null builder can be replaced here and the caller
            // receives it.
            if (report == null)
            {
                report                  = new StringBuilder();
            }   

			try
			{
                Assembly assembly        = Assembly.GetAssembly(typeof(XmlDictionary));
                string   fileName        = dictionaryName + ".xml";
                // The 'file:\' prefix left by GetDirectoryName on the CodeBase string is stripped
                // to get a plain directory. A shorter string makes Substring throw, and that is
                // recorded by the catch.
                string   directoryName   = Path.GetDirectoryName(assembly.CodeBase);
                string   firstPartName   = @"file:\";
                if (directoryName.Substring(0, firstPartName.Length) == firstPartName)
                {
                    directoryName = directoryName.Substring(firstPartName.Length);
                }

                // A file beside the assembly wins over the embedded resource of the same name.
                if (File.Exists(directoryName + "\\" + fileName))
                {
                    using (Stream stream = File.OpenRead(directoryName + "\\" + fileName))
                    {
                        reader                   = XmlReader.Create(stream);
                        // Deserialize throws on XML that does not match XmlDictionary, and the
                        // catch turns that into report lines.
                        XmlSerializer serializer = new XmlSerializer(typeof(XmlDictionary));

                        xmlDictionary = (XmlDictionary)serializer.Deserialize(reader);
                    }
                }
                else
                {                
                    string[] resNames = Assembly.GetAssembly(typeof(XmlDictionary)).GetManifestResourceNames();
                    // An assembly with no resources at all yields null with nothing reported.
                    if (resNames.GetLength(0) > 0)
                    {
                        string resName    = "XmlProcessing.XmlDictionaries." + dictionaryName + ".xml";
                        int i = 0;
                        for (; i < resNames.GetLength(0); i++)
                        {
                            if (resNames[i] == resName)
                            {
                                using (Stream stream = Assembly.GetAssembly(typeof(XmlDictionary)).GetManifestResourceStream(resNames[i]))
                                {
                                    reader                   = XmlReader.Create(stream);
                                    XmlSerializer serializer = new XmlSerializer(typeof(XmlDictionary));
                                    xmlDictionary            = (XmlDictionary)serializer.Deserialize(reader);
                                    // Breaking out keeps i below the length, so the not-found
                                    // message after the loop is skipped.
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
                // Each level of the InnerException chain gets its own report line, with the
                // outermost labelled "Exception".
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
                // reader is null when nothing was opened. Otherwise it is closed after the using
                // block has already disposed its stream.
                if (reader != null) reader.Close();
            }
			return xmlDictionary;
        }
    }
}
