/*
 * Describes one projection as a serializable record: name, description, coordinate system type,
 * zone number and WKT definition, plus a Guid that is excluded from XML. Numeric projection
 * parameters are read on demand by a text search in the WKT string, with shortcuts for three
 * common parameters.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing
{
    public class DataProjection : ICoordinateSystem
    {
        public DataProjection() 
        {
            // The defaults mark the record as unset: empty strings, type None, zone -1 and an
            // empty Guid.
            Name = "";
            Description = "";

            CoordinateSystemType = CoordinateSystemType.None;
            ZoneNumber = -1;

            WKT = "";
            GlabalID = Guid.Empty;
        }

        

        public DataProjection(DataProjection source) 
        {
            // Copies each field in turn; source must not be null.
            this.Name = source.Name;
            this.Description = source.Description;

            this.CoordinateSystemType = source.CoordinateSystemType;
            this.ZoneNumber = source.ZoneNumber;

            this.WKT = source.WKT;
            this.GlabalID = source.GlabalID;
        }

        
        [XmlElement("Name")]
        public string Name { get; set; }

        
        [XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Тип координатной системы
        /// </summary>
        [XmlElement("CoordinateSystemType")]
        public CoordinateSystemType CoordinateSystemType { get; set; }

        [XmlElement("ZoneNumber")]
        public int ZoneNumber { get; set; }

        /// <summary>
        /// Строка определения проекции
        /// </summary>
        [XmlElement("WKT")]
        public string WKT { get; set; }

        /// <summary>
        /// GlabelID in base
        /// </summary>
        [XmlIgnore]
        public Guid GlabalID { get; set; }

        /// <summary>
        /// Возвращает параметр по его названию из WKT строки
        /// </summary>
        /// <param name="param">Название искомого параметра</param>
        /// <returns></returns>
        public double? GetWKTparam(string param)
        {
            double? result = null;

            if (this.WKT != null)
            {
                // Searches for the quoted name followed by a comma and takes the text up to the
                // next ']'. Example: in PARAMETER["False_Easting",500000.0], the name
                // False_Easting yields "500000.0". The search is case-sensitive and uses the first
                // occurrence.
                string strToFind = "\"" + param + "\",";

                int pos1 = this.WKT.IndexOf(strToFind);

                if (pos1 >= 0)
                {
                    int pos2 = this.WKT.IndexOf("]", pos1 + strToFind.Length);

                    // An empty value, or no closing bracket after the name, leaves the result
                    // null.
                    if (pos1 + strToFind.Length < pos2)
                    {
                        string strDoubleIn = this.WKT.Substring(pos1 + strToFind.Length, pos2 - pos1 - strToFind.Length);

                        try
                        {
                            // The invariant culture makes the decimal separator always a period;
                            // text that fails to parse is swallowed and null is returned.
                            result = Convert.ToDouble(strDoubleIn, System.Globalization.CultureInfo.InvariantCulture);
                            return result; 
                        }
                        catch { }
                    }
                }
            }
            return result;
        }

        public double? GetCentralMeridian()
        {
            return GetWKTparam("Central_Meridian");
        }

        public double? GetFalseEasting()
        {
            return GetWKTparam("False_Easting");
        }

        public double? GetFalseNorthing()
        {
            return GetWKTparam("False_Northing");
        }
    }
}
