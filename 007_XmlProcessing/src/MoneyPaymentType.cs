using System.Xml;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;


/// <summary>
/// Этот файл предназначен для обработки SI_LandParcelInfo_v1.01.xml 
/// Он содержит классы где разобраны узлы и атрибуты xml файла.
/// Каждый класс содержит свойства с именем соответствующие узлу xml файла.
/// </summary>
namespace XmlProcessing
{
    /// <summary>
    /// Класс предназначен для разбора данных о денежной форме арендной платы (элемент ParcelInfo/aggregateLand/lease/leasees/rent/moneyRent)
    ///  Атрибуты:
    ///  Элементы:
    ///  PaymentValue - (элемент ParcelInfo/aggregateLand/lease/leasees/rent/moneyRent/paymentValue) (элемент ParcelInfo/aggregateLand/lease/leasees/rent/otherRent/paymentValue)
    /// </summary>
    public class MoneyPaymentType : PaidPaymentType
    {
        private string _paymentValue = null;

        /// <summary>
        /// Сумма арендной платы, включая единицу измерения.
        /// Например, «5000грн», «0,05% нормативно-грошової оцінки землі» или «до 5грн/м2»
        /// </summary>
        /// <remarks>
        /// ParcelInfo/aggregateLand/lease/leasees/rent/moneyRent/paymentValue
        /// </remarks>
        [XmlText(typeof(string))]
        public string PaymentValue
        {
            get { return _paymentValue; }
            set { _paymentValue = value; }
        }
    }

}
