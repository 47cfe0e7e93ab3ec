/*
 * Wraps the data of the natural person who acts as representative or applicant, read from a
 * NaturalPerson element.
 */
using RALTAZO.DataProcessing;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Представитель
    /// </summary>
    public class DeliveryPerson : BaseXmlExhangeClass
    {
        private NaturalPersonInfo _naturalPerson;

        /// <summary>
        /// Данные физического лица - представителя, заявителя
        /// </summary>
        [XmlElement("NaturalPerson")]
        public NaturalPersonInfo NaturalPerson
        {
            get { return _naturalPerson; }
            set { _naturalPerson = value; }
        }
    }
}
