/*
 * Empty abstract base shared by the Km, M and Other unit classes.
 */
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public abstract class MeasurementUnitType : BaseXmlExhangeClass
    {

    }
}
