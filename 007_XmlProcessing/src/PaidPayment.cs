using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary> Оплаченные платежи </summary>
    public class PaidPayment : PaymentType
    {
        /// <summary>
        /// The typeof argument fixes the element type, so MoneyPayment and OtherPayment map to
        /// distinct element names; both may be present or absent independently.
        /// </summary>
        MoneyPaymentType _moneyPayment;
        /// <summary> Платежи денежными средствами </summary>
        [XmlElement("MoneyPayment", typeof(MoneyPaymentType))]
        public MoneyPaymentType MoneyPayment { get { return _moneyPayment; } set { _moneyPayment = value; } }

        OtherPaymentType _otherPayment;
        /// <summary> Платежи - другие </summary>
        [XmlElement("OtherPayment", typeof(OtherPaymentType))]
        public OtherPaymentType OtherPayment { get { return _otherPayment; } set { _otherPayment = value; } }

    }
}
