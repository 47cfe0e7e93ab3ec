using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region PaymentType

    /// <summary>
    /// Базовий тип оплати.
    /// </summary>
    public abstract class PaymentType : BaseXmlExhangeClass
    {
        /// <summary>
        /// Конструктор класу
        /// </summary>
        protected PaymentType()
        {
        }
    }

    #endregion
}
