/*
 * Loads a named In4Dictionary by XML deserialization. It looks first for "<name>.xml" in the
 * directory of the assembly that defines In4Dictionary. If that file is absent, it falls back to a
 * manifest resource named "IN4Processing.In4Dictionaries.<name>.xml". Problems are appended to the
 * caller's report instead of being thrown. The method returns null when nothing was loaded.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;
using System.IO;
using System;
using System.Text;

namespace IN4Processing.In4Dictionaries
{
    public class XmlDictionaryLoader : IDictionaryLoader
    {
        /// <summary>
        /// The report is passed by ref so that a null argument can be replaced by a new builder the
        /// caller then receives.
        /// </summary>
        public In4Dictionary Load(string dictionaryName, ref StringBuilder report)
        {
            In4Dictionary dictionary = null;
            XmlReader xmlReader = null;
            if (report == null)
            {
                report = new StringBuilder();
            }
            try
            {
                Assembly executingAssembly = Assembly.GetAssembly(typeof(In4Dictionary));
                string fileName = dictionaryName + ".xml";
                // CodeBase is a URI. After GetDirectoryName the result may start with the file:\
                // prefix, which is stripped below so the text can be used as a file-system path.
                string executingPath = Path.GetDirectoryName(executingAssembly.CodeBase);
                string prefix = "file:\\";
                if (executingPath.Substring(0, prefix.Length) == prefix)
                {
                    executingPath = executingPath.Substring(prefix.Length);
                }
                if (File.Exists(executingPath + "\\" + fileName))
                {
                    using (Stream stream = File.OpenRead(executingPath + "\\" + fileName))
                    {
                        xmlReader = XmlReader.Create(stream);
                        XmlSerializer deserializer = new XmlSerializer(typeof(In4Dictionary));
                        dictionary = (In4Dictionary)deserializer.Deserialize(xmlReader);
                    }
                }
                else
                {
                    // Resource names are matched exactly against the expected path. When the
                    // assembly has no resources at all, nothing is reported and null is returned.
                    string[] array = Assembly.GetAssembly(typeof(In4Dictionary)).GetManifestResourceNames();
                    if (array.GetLength(0) > 0)
                    {
                        string inpPath = "IN4Processing.In4Dictionaries." + dictionaryName + ".xml";
                        int i;
                        for (i = 0; i < array.GetLength(0); i++)
                        {
                            if (array[i] == inpPath)
                            {
                                using (Stream stream = Assembly.GetAssembly(typeof(In4Dictionary)).
                                    GetManifestResourceStream(array[i]))
                                {
                                    xmlReader = XmlReader.Create(stream);
                                    XmlSerializer deserializer = new XmlSerializer(typeof(In4Dictionary));
                                    dictionary = (In4Dictionary)deserializer.Deserialize(xmlReader);
                                }
                                break;
                            }
                        }
                        // The loop ends with i equal to the array length only if no name matched,
                        // because a match exits with break.
                        if (i == array.GetLength(0))
                        {
                            report.AppendLine(string.Format("Помилка завантаження класифікатора in4: ресурс '{0}' не знайдено.",
                                inpPath));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Walks the InnerException chain. The outermost message is labelled Exception and
                // each nested one InnerException, so the report shows the whole cause chain in
                // order.
                for (Exception exception = e; exception != null; exception = exception.InnerException)
                {
                    if ((object)exception == (object)e)
                    {
                        report.AppendLine(string.Format("Exception: '{0}'", exception.Message));
                    }
                    else
                    {
                        report.AppendLine(string.Format("InnerException: '{0}'", exception.Message));
                    }
                }
            }
            finally
            {
                // The reader is closed here as well, because the using blocks dispose only the
                // stream.
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }
            return dictionary;
        }
    }
}
