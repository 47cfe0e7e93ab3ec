using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;


namespace XmlProcessing.Rules
{
    /// <summary>
    /// Класс правила проверки соответствия адреса коду КОАТУУ
    /// </summary>
    public class CheckAddressCorrespondKoatuuRule : XmlRule
    {
        /// <summary>
        /// Backing fields are public, so they can be set without the XmlElement properties.
        /// </summary>
        public string _koatuuXmlPath = "";
        public string _regionXmlPath = "";
        public string _settlementXmlPath = "";
        public string _districtXmlPath = "";

        /// <summary>
        /// Инициализирует параметры правила по умолчанию
        /// </summary>
        public CheckAddressCorrespondKoatuuRule()
        {
            //устанавливаем параметры правила по умолчанию
            ErrCategory = RALTAZO.DataProcessing.ErrorCategory.AttributeError;
            ErrType     = RALTAZO.DataProcessing.ErrorType.Error;
        }

        /// <summary>
        /// Xml путь к данным о КОАТУУ 1-го разряда
        /// </summary>
        [XmlElement("KoatuuXmlPath")]
        public string KoatuuXmlPath
        {
            get { return this._koatuuXmlPath; }
            set { this._koatuuXmlPath = value; }
        }

        /// <summary>
        /// Xml путь к данным об областях
        /// </summary>
        [XmlElement("RegionXmlPath")]
        public string RegionXmlPath
        {
            get { return this._regionXmlPath; }
            set { this._regionXmlPath = value; }
        }

        /// <summary>
        /// Xml путь к данным о населенных пунктах
        /// </summary>
        [XmlElement("SettlementXmlPath")]
        public string SettlementXmlPath
        {
            get { return this._settlementXmlPath; }
            set { this._settlementXmlPath = value; }
        }

        /// <summary>
        /// Xml путь к данным о районах
        /// </summary>
        [XmlElement("DistrictXmlPath")]
        public string DistrictXmlPath
        {
            get { return this._districtXmlPath; }
            set { this._districtXmlPath = value; }
        }

        /// <summary>
        /// Временный код, для совместимости
        /// </summary>
        /// <param name="xmlDocument">Документ для проверки</param>
        /// <param name="listXmlErrors">Ошибки, найденные при проверке</param>
        /// <returns>Корректно ли отработало правило</returns>
        public override bool CheckXmlData(XDocument xmlDocument, List<XmlError> listXmlErrors)
        {
            // No check is made for any element; the rule always returns true.
            bool bCorrect = true;

            //выполянем проверку
            if (xmlDocument != null)
            {
                //перебираем все возможные элементы
                foreach (XElement xmlParrentElement in GetAllPossibleElements(xmlDocument))
                {
                }
            }

            return bCorrect;
        }
    }

}
