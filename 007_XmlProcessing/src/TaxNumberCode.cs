/*
 * A TaxNumberBase whose tax number is read and written as the element's text content.
 */
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class TaxNumberCode : TaxNumberBase
    {
        private string _taxNumber;
        [XmlText(typeof(String))]
        public string TaxNumber
        {
            get { return _taxNumber; }
            set { _taxNumber = value; }
        }
    }
}
