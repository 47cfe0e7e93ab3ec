using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region Expert
    
    /// <summary>
    /// Дані про експерта, залученого у якості судового експерта або іншого спеціаліста для складання
    /// документа і його реєстраційний номер
    /// </summary>
    public class Expert : BaseXmlExhangeClass
    {
       /// <summary>
       /// Дата проведення оцінки. 
       /// </summary>
        private string _valuationDate;

       /// <summary>
       /// Дані по експерту-спеціалісту з оцінки 
       /// </summary>
        private ExecutorInfo _executor;

       /// <summary>
       /// Дані виконавця.
       /// </summary>
        private Report _report;

       /// <summary>
       /// Вартість (грош. од).
       /// </summary>
        private Double? _value;

       /// <summary>
       /// Дата проведення оцінки .
       /// </summary>
        [XmlElement("ValuationDate")]
        public string ValuationDate
        {
            get
            {
                // The valuation date stays a raw string and is not parsed into a date.
                return _valuationDate;
            }
            set
            {
                _valuationDate = value;
            }
        }

        /// <summary>
        /// Вартість (грош. од).
        /// </summary>
        [XmlElement("Value")]
        public string ValueString
        {
            get
            {
                // Only this string form is serialized; Value is the XmlIgnore numeric view of the
                // same field.
                return  ConvertDoubleToString(_value);
             }
            set
            {
                // A string that cannot be converted is stored however ConvertStringToDouble
                // returns it, and that replaces any earlier value.
                _value =  ConvertStringToDouble(value);
            }
        }

        /// <summary>
        /// Вартість (грош. од).
        /// </summary>
        [XmlIgnore]
        public Double? Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
             
        /// <summary>
        /// Дані по експерту-спеціалісту 
        /// </summary>
        [XmlElement("Executor")]
        public ExecutorInfo Executor
        {
            get
            {
                return _executor;
            }
            set
            {
                _executor = value;
            }
        }


        /// <summary>
        /// Дані виконавця.
        /// </summary>
        [XmlElement("Report")]
        public Report Report
        {
            get
            {
                return _report;
            }
            set
            {
                _report = value;
            }
        }
        
        /// <summary>
        /// Конструктор класу
        /// </summary>
        public Expert()
        {
        }

    }
   
   #endregion
}
