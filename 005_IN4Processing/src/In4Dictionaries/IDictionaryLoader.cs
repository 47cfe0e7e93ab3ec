/*
 * Declares a loader contract that builds an In4Dictionary by name and appends its diagnostics to a
 * shared report.
 */
using System.Text;



namespace IN4Processing.In4Dictionaries
{
    public interface IDictionaryLoader
    {
        In4Dictionary Load(string dictionaryName, ref StringBuilder report);
    }
}
