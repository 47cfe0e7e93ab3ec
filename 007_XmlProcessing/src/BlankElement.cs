/*
 * An empty public class with a parameterless constructor and no members.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class BlankElement
    {
        public BlankElement()
        {
        }
    }
}
