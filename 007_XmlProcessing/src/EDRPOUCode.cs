/*
 * Two code types share the abstract TaxNumberBase, so one member can hold either.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    [XmlInclude(typeof(TaxNumberCode))]
    [XmlInclude(typeof(EDRPOUCode))]
    public abstract class TaxNumberBase : BaseXmlExhangeClass
    {
        protected TaxNumberBase()
        {
        }
    }

    public class EDRPOUCode : TaxNumberBase
    {
        private string _EDRPOU;

        #region Properties

        /// <summary>
        /// XmlText makes the code the element's own text content rather than a child element.
        /// </summary>
        [XmlText(typeof(string))]
        public string EDRPOU
        {
            get { return _EDRPOU; }
            set { _EDRPOU = value; }
        }
        #endregion
    }
}
