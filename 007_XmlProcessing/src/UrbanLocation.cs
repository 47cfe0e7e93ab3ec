/*
 * A Location subtype that adds no members of its own.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class UrbanLocation : Location
    {
    }
}
