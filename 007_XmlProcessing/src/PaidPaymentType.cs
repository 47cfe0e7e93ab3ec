/*
 * Empty abstract base for payment types such as MoneyPaymentType.
 */
using System.Xml.Serialization;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public abstract class PaidPaymentType : BaseXmlExhangeClass
    {
    }
}
