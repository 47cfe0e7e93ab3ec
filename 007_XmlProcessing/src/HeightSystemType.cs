using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region HeightSystemType

    /// <summary>
    /// Базовий тип системи висоти.
    /// </summary>
    public abstract class HeightSystemType : BaseXmlExhangeClass
    {
        /// <summary>
        /// Конструктор класу
        /// </summary>
        protected HeightSystemType()
        {            
        }
    }
    #endregion

    #region HeightSystemOther

    /// <summary>
    /// Інша 
    /// </summary>
    public class HeightSystemOther : HeightSystemType
    {

        /// <summary>
        /// Назва системи висоти (якщо вибрано Інша). 
        /// </summary>
        private string _paymentValue;

        /// <summary>
        /// Назва системи висоти (якщо вибрано Інша).
        /// </summary>
        [XmlText(typeof(string))]
        public string PaymentValue
        {
            get
            {
                return _paymentValue;
            }
            set
            {
                _paymentValue = value;
            }
        }

        /// <summary>
        /// Отримати код системи висоти для IN4.
        /// </summary>
        /// <returns></returns>
        internal override string GetIn4()
        {
            // IN4 code for a user-defined height system. Codes 0, 1 and 2 must stay distinct
            // across the three subclasses.
            return "2";
        }
    }

    #endregion

    #region HeightSystemBaltic

    /// <summary>
    /// Балтійська система висот 
    /// </summary>
    public class HeightSystemBaltic : HeightSystemType
    {

        /// <summary>
        /// Значення вузла. 
        /// </summary>
        private string _paymentValue;

        /// <summary>
        /// Значення вузла.
        /// </summary>
        [XmlText(typeof(string))]
        public string PaymentValue
        {
            get
            {
                return _paymentValue;
            }
            set
            {
                _paymentValue = value;
            }
        }

        /// <summary>
        /// Отримати код системи висоти для IN4.
        /// </summary>
        /// <returns></returns>
        internal override string GetIn4()
        {
            // IN4 code for the Baltic height system.
            return "0";
        }



    }

    #endregion

    #region HeightSystemBaltic77

    /// <summary>
    /// Балтійська система висот 1977 року 
    /// </summary>
    public class HeightSystemBaltic77 : HeightSystemType
    {

        /// <summary>
        /// Значення вузла. 
        /// </summary>
        private string _paymentValue;

        /// <summary>
        /// Значення вузла.
        /// </summary>
        [XmlText(typeof(string))]
        public string PaymentValue
        {
            get
            {
                return _paymentValue;
            }
            set
            {
                _paymentValue = value;
            }
        }

        /// <summary>
        /// Отримати код системи висоти для IN4.
        /// </summary>
        /// <returns></returns>
        internal override string GetIn4()
        {
            // IN4 code for the 1977 Baltic height system.
            return "1";
        }



    }

    #endregion






}
