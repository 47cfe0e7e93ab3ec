using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region PaymentType

    /// <summary>
    /// Бесплатно
    /// </summary>
    public class FreePayment : PaymentType
    {
        /// <summary>
        /// Конструктор класу
        /// </summary>
        public FreePayment()
        {
        }
    }

    #endregion
}
