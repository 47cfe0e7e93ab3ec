/*
 * Chooses a dictionary loader from a dictionary's source type and caches one shared dictionary,
 * loaded by name on first use.
 */
using System;
using System.Text;
using System.Xml.Serialization;


namespace RALTAZO.DataProcessing.Dictionaries
{
    public class DictionaryFactory
    {
        private static CommonDictionary _KOATUUDictionary;
        public static IDictionaryLoader GetLoader(CommonDictionary dictionary)
        {
            if (dictionary != null)
            {
                // Matching ignores case, so "xml" and "Xml" both pick the XML loader; any other
                // type, or a null dictionary, gives null.
                if (dictionary.TypeSource.ToUpper() == "XML")
                    return new XmlDictionaryLoader();
                if (dictionary.TypeSource.ToUpper() == "TXT")
                    return new TxtDictionaryLoader();
            }
            return null;
        }
        public static CommonDictionary KOATUUDictionary
        {
            get 
            {
                // Loaded lazily on first read. Errors collected in strError are discarded, and a
                // null result causes another load attempt on the next read.
                if (_KOATUUDictionary == null)
                {
                    var loader = new TxtDictionaryLoader();
                    var strError = new StringBuilder();
                    _KOATUUDictionary = loader.Load("KOATUUDictionary", ref strError);
                }
                return _KOATUUDictionary;
                
            }
        }
    }
}
