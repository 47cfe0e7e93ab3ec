/*
 * Keeps the first and/or last characters of a string, with both counts read from XML. A count of
 * zero or less, or one longer than the string, disables that side. Example: "ABCDEFG" with First 2
 * and Last 3 gives "AB" + "EFG" = "ABEFG".
 */
using System.Linq;
using System.Xml.Serialization;

namespace In4ToXmlProcessing
{
    public class SubString
    {
        /// <summary>
        /// Both counts default to -1, which leaves the string unchanged.
        /// </summary>
        private int _last = -1;
        private int _first = -1;

        public SubString()
        { 
        }
        /// <summary>
        /// Количество знаков справа
        /// </summary>
        [XmlElement("Last")]
        public int Last
        {
            get { return this._last; }
            set { this._last = value; }
        }
        [XmlElement("First")]
        public int First
        {
            get { return this._first; }
            set { this._first = value; }
        }
        /// <summary>
        /// A null input is returned as null.
        /// </summary>
        public string GetSubString(string val)
        {
            string str = val;
            if (val != null)
            {
                int len = val.Length;
                // Both parts are taken from the full string, so they may overlap: "ABC" with First
                // 2 and Last 2 gives "AB" + "BC" = "ABBC".
                if ((this.Last > 0) && (this.First > 0) && this.Last <= len && this.First <= len)
                {
                    str = val.Substring(0, this.First) + val.Substring(len - this.Last, this.Last);
                }
                else if (this.Last > 0 && this.Last <= len)
                {
                    // Reached also when First is too long; "ABCDE" with First 10 and Last 2 gives
                    // "DE".
                    str = val.Substring(len - this.Last, this.Last);
                }
                else if (this.First > 0 && this.First <= len)
                {
                    str = val.Substring(0, this.First);
                }
            }
            return str;
        }
    }
}
