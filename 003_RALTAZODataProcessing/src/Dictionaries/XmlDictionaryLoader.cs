/*
 * Loads a dictionary stored as XML, looking first for name.xml beside the assembly and then for an
 * embedded resource, in the same order and with the same reporting as the text loader.
 * XmlSerializer fills Name, Description, TypeSource and Items from the matching elements. The
 * constructor leaves the sorted flag false, so the first lookup sorts the items.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing.Dictionaries
{
	public class XmlDictionaryLoader: IDictionaryLoader
	{
		public CommonDictionary Load(string dictionaryName, ref StringBuilder report){
			CommonDictionary dic = null;
			XmlReader xmlReader = null;
			if(report == null) report = new StringBuilder();
			try
			{
				// Проверка есть ли файл вне Dll
				Assembly assemb = Assembly.GetAssembly(typeof(CommonDictionary)); 
				string sFile = dictionaryName + ".xml";
				string path = Path.GetDirectoryName(assemb.CodeBase);
				string prefix = "file:\\";
				if(path.Substring(0, prefix.Length) == prefix) path = path.Substring(prefix.Length);
				if(File.Exists(path + @"\" + sFile)) {
					using(Stream stream = File.OpenRead(path + @"\" + sFile)) {
						xmlReader = XmlReader.Create(stream);
						XmlSerializer serializer = new XmlSerializer(typeof(CommonDictionary));
						// No encoding is forced here; the XML reader takes it from the document
						// itself.
						dic = (CommonDictionary)serializer.Deserialize(xmlReader);
					}//using
				} else {

					// Проверка есть ли соответсвующий ресурс
					string[] resNames = Assembly.GetAssembly(typeof(CommonDictionary)).GetManifestResourceNames(); 

					if(resNames.GetLength(0) > 0)
					{
						string sResourceName = "RALTAZO.DataProcessing.Dictionaries." + dictionaryName + ".xml";
						int iResIndex = 0;
						for(; iResIndex< resNames.GetLength(0); iResIndex++){
							if(resNames[iResIndex] == sResourceName)
							{//если нашли соответсвующий ресурс, то грузим его через поток
								using(Stream stream = Assembly.GetAssembly(typeof(CommonDictionary)).GetManifestResourceStream(resNames[iResIndex]))
								{
									xmlReader = XmlReader.Create(stream);
									XmlSerializer serializer = new XmlSerializer(typeof(CommonDictionary));
									dic = (CommonDictionary)serializer.Deserialize(xmlReader);
									break;
								}//using
							}
						}
						// Reached only when no resource matched; dic stays null, as it also does
						// when the assembly has no resources.
						if(iResIndex == resNames.GetLength(0)) {
							report.AppendLine(string.Format("Помилка завантаження класифікатора: ресурс '{0}' не знайдено.", sResourceName));
						}
					}
				}
				
				// <= Проверка есть ли файл вне Dll			
			}//try
			catch(Exception ex) {
				for(Exception curEx = ex; curEx != null; curEx = curEx.InnerException){
					if (curEx == ex)
						report.AppendLine(string.Format("Exception: '{0}'",curEx.Message));
					else
						report.AppendLine(string.Format("InnerException: '{0}'",curEx.Message));
				}//for
			}//catch
			finally
			{
				// Runs even when deserialization throws; by then the caught messages are already
				// in the report.
				if(xmlReader != null) xmlReader.Close();
			}//finally
			return dic;
		}
	}
}
