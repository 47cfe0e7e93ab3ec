/*
 * Picks a dictionary loader from TypeSource, ignoring case: XML gives an XmlDictionaryLoader, TXT
 * gives a TxtDictionaryLoader, and any other value, a null dictionary or a null TypeSource gives
 * null.
 */
using System;

namespace XmlProcessing.XmlDictionaries
{
    public class DictionaryFactory
    {
        public static IDictionaryLoader GetLoader(XmlDictionary dictionary)
        {
            if (dictionary != null && dictionary.TypeSource != null)
            {
				if (dictionary.TypeSource.ToUpper() == "XML")
                    return new XmlDictionaryLoader();
                else if (dictionary.TypeSource.ToUpper() == "TXT")
                    return new TxtDictionaryLoader();
            }
            return null;
        }
    }
}
