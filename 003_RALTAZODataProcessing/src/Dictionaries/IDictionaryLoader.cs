/*
 * Loads a named CommonDictionary, writing messages into a shared report.
 */
using System.Text;

namespace RALTAZO.DataProcessing.Dictionaries
{
  public interface IDictionaryLoader
  {
    CommonDictionary Load(string dictionaryName, ref StringBuilder report);
  }
}
