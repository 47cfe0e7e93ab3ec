/*
 * XSDLocation tells LoadSchemaSet where a schema is read from; XSDType names the schema kinds
 * XSDList looks up.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public enum XSDLocation
    {
        Internal,
        External,
    }
    public enum XSDType
    {
        Coomon_XSD,
        NotRegisteredParcel_XSD,
        RegisteredParcel_XSD,
        NotRegisteredMultipleParcel_XSD,
        RegisteredMultipleParcel_XSD,
        ParcelWithoutGeometry_XSD,
        IKK_XSD,
        ValuationInfo_XSD,
        SoilInfo_XSD,
    }
}
