/*
 * Builds a dictionary from plain text where each line holds a key and a title. The name-only
 * overload looks first for name.txt beside the assembly and then for a matching embedded resource.
 * It passes a windows-1251 reader to the stream overload, which parses the lines and adds the
 * items. Problems are written into the report builder instead of being thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace RALTAZO.DataProcessing.Dictionaries
{
	public class TxtDictionaryLoader: IDictionaryLoader
	{
		public CommonDictionary Load(string dictionaryName, StreamReader sr, ref StringBuilder report) {
			CommonDictionary dic = new CommonDictionary();
			dic.Name = dictionaryName;
			dic.TypeSource = "TXT";

			try
			{
				string sLine;
				while((sLine = sr.ReadLine()) != null) {
					sLine = sLine.Trim();
					// The key ends at the first tab, or at the first space if there is no tab.
					// After Trim a separator can't be at position 0, so lines without one,
					// including empty lines, are skipped. Example: 'A1  Some title' gives key 'A1'
					// and title 'Some title'.
					int i = sLine.IndexOf("\t");
					if(i==-1) i = sLine.IndexOf(" ");
					if(i > 0){
						string key = sLine.Substring(0,i);
						string title = sLine.Substring(i+1).Trim();
						// A repeated key keeps the first title and only adds a report entry.
						if(!dic.AddItem(key, title)){
							report.Append(string.Format("Помилка завантаження класифікатора '{0}': ключ '{1}' уже присутній в класифікаторі.", dictionaryName, key));
						}
					}
				};//while
			}//try
			catch(Exception ex) {
				// Writes the outer message, then each inner exception message; items added before
				// the failure stay in the returned dictionary.
				for(Exception curEx = ex; curEx != null; curEx = curEx.InnerException){
					if (curEx == ex)
						report.Append(string.Format("Exception: '{0}'", curEx.Message));
					else
						report.Append(string.Format("InnerException: '{0}'", curEx.Message));
				}//for
			}//catch

			return dic;
		}

		public CommonDictionary Load(string dictionaryName, ref StringBuilder report){
			CommonDictionary dic = null;
			StreamReader sr = null;
			// A null report is replaced here and, since it is passed by ref, handed back to the
			// caller.
			if(report == null) report = new StringBuilder();
			
			try
			{
				// Проверка есть ли файл вне Dll
				Assembly assemb = Assembly.GetAssembly(typeof(CommonDictionary)); 
				string sFile = dictionaryName + ".txt";
				string path = Path.GetDirectoryName(assemb.CodeBase);
				string prefix = "file:\\";
				// Cuts the leading file-scheme prefix from the CodeBase directory to get a plain
				// file-system path.
				if(path.Substring(0, prefix.Length) == prefix) path = path.Substring(prefix.Length);
				Encoding enc = Encoding.GetEncoding("windows-1251");
				
				if(File.Exists(path + @"\" + sFile)) {
					using(Stream stream = File.OpenRead(path + @"\" + sFile)) {
						sr = new StreamReader(stream, enc);
						dic = this.Load(dictionaryName, sr, ref report);
					}//using
				} else {
					// Проверка есть ли соответствующий ресурс
					string[] resNames = Assembly.GetAssembly(typeof(CommonDictionary)).GetManifestResourceNames(); 
					if(resNames.GetLength(0) > 0)
					{
						// Resource names are namespace-qualified: name 'X' is looked up as
						// 'RALTAZO.DataProcessing.Dictionaries.X.txt'.
						string sResourceName = "RALTAZO.DataProcessing.Dictionaries." + dictionaryName + ".txt";
						int iResIndex = 0;
						for(; iResIndex< resNames.GetLength(0); iResIndex++){
							if(resNames[iResIndex] == sResourceName)
							{//если нашли соответствующий ресурс, то грузим его через поток
								using(Stream stream = Assembly.GetAssembly(typeof(CommonDictionary)).GetManifestResourceStream(resNames[iResIndex]))
								{
									sr = new StreamReader(stream, enc);
									dic = this.Load(dictionaryName, sr, ref report);
									break;
								}//using
							}
						}
						// The loop only runs to the end when no name matched, because a match
						// breaks out early. If there are no resources at all, nothing is reported
						// and null is returned.
						if(iResIndex == resNames.GetLength(0)) {
							report.AppendLine (string.Format("Помилка завантаження класифікатора: ресурс '{0}' не знайдено.", sResourceName));
						}
					}
				}// <= Проверка есть ли файл вне Dll			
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
				if(sr != null) sr.Close();
			}//finally
			return dic;
		}
	}
}
