using System.Xml.Serialization;
using RALTAZO.DataProcessing;
using GeometryProcessing.NatsBuilder;

namespace XmlProcessing
{
    /// <summary>
    /// Abstract base for payment kinds.
    /// </summary>
    public abstract class PaidPaymentType : BaseXmlExhangeClass
    {
    }
}
