/*
 * Empty abstract base for location types, built on BaseXmlExhangeClass.
 */
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public abstract class Location : BaseXmlExhangeClass
    {
    }
}
