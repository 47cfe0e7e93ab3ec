/*
 * Holds a cadastral district number and writes it as an In4 CR field.
 */
using RALTAZO.DataProcessing;
using System;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Кадастровый округ
    /// </summary>
    public class CadastralUnit : BaseXmlExhangeClass
    {
        private string _cadastralZone;

        /// <summary>
        /// Номер кадастрового округа
        /// </summary>
        [XmlElement("CadastralZone")]
        public string CadastralZone
        {
            get { return _cadastralZone; }
            set { _cadastralZone = value; }
        }

        /// <summary>
        /// Example: zone 03 gives CR="03", followed by a newline; a null zone gives the empty
        /// string.
        /// </summary>
        internal override string GetIn4()
        {
            if (_cadastralZone != null)
            {
                return "CR=" + String.Format("\"{0}\",\n", _cadastralZone);
            }
            return "";
        }
    }
}
