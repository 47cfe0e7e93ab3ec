/*
 * Abstract base for the parcel-part types; it adds nothing to BaseXmlExhangeClass.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public abstract class ParcelPartBase : BaseXmlExhangeClass
    {
    }
}
