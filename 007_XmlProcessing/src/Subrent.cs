/*
 * Holds the two kinds of subrent, money and other, each an optional element with its own payment
 * type.
 */
using System.Xml.Serialization;


namespace XmlProcessing
{
    public class Subrent : BaseXmlExhangeClass
    {
        #region M
        private MoneyPaymentType _moneySubrent;
        private OtherPaymentType _otherSubrent;
        #endregion

        #region P
        /// <summary>
        /// Read by SubleaseInfo.GetIn4, which takes only a non-empty PaymentValue from either
        /// element.
        /// </summary>
        [XmlElement("MoneySubrent", typeof(MoneyPaymentType))]
        public MoneyPaymentType MoneySubrent
        {
            get { return _moneySubrent; }
            set { _moneySubrent = value; }
        }
        [XmlElement("OtherSubrent", typeof(OtherPaymentType))]
        public OtherPaymentType OtherSubrent
        {
            get { return _otherSubrent; }
            set { _otherSubrent = value; }
        }

        #endregion
    }
}
