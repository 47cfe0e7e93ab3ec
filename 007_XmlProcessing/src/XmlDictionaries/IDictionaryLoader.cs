/*
 * Contract for loading an XmlDictionary by name, with a report builder passed by reference.
 */
using System.Text;

namespace XmlProcessing.XmlDictionaries
{
    public interface IDictionaryLoader
    {
        XmlDictionary Load(string dictionaryName, ref StringBuilder report);
    }
}
