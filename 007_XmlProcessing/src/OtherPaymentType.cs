using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary> Оплаченные платежи - другие </summary>
    public class OtherPaymentType : PaidPaymentType
    {
        /// <summary>
        /// Stored as the element's text content, not as a child element, so OtherPayment appears as
        /// a single element holding the value.
        /// </summary>
        string _paymentValue;
        /// <summary> Значение другого типа платежа </summary>
        [XmlText(typeof(string))]
        public string PaymentValue { get { return _paymentValue; } set { _paymentValue = value; } }
    }
}
