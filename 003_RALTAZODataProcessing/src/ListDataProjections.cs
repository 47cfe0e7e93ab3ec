/*
 * Holds the projection list, loaded once from an embedded XML resource, and looks projections up
 * by type and zone. The static constructor fills the shared instance on first use of the type.
 * Because it throws on failure, a load error surfaces as a TypeInitializationException, and the
 * type stays unusable for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing
{
    public class ListDataProjections : IXmlLoading
    {

        #region Static constructor

        private static ListDataProjections dataProjections;
        public static ListDataProjections DataProjections
        {
            get { return dataProjections; }
        }

        static ListDataProjections()
        {
            try
            {
                StringBuilder strError = new StringBuilder();
                dataProjections = XmlLoader.LoadFromAssemblyObject<ListDataProjections>
                    ("RALTAZO.DataProcessing.DataProjections.xml", ref strError);

                // A null result becomes an exception carrying the collected error text; the catch
                // below wraps it once more, so that text ends up in the inner exception.
                if (dataProjections == null)
                    throw new Exception("Помилка завантаження списку проекцій." + (strError.Length > 0 ? " " + strError.ToString() : ""));
            }
            catch (Exception ex)
            {
                throw new Exception("Помилка завантаження списку проекцій.", ex);
            }
        }

        #endregion

        public ListDataProjections()
        {
            Projections = null;
        }

        /// <summary>
        /// Коллекция проекций
        /// </summary>
        [XmlArray("Projections"), XmlArrayItem("DataProjection")]
        public List<DataProjection> Projections { get; set; }

        /// <summary>
        /// Возвращает создающую регион проекцию по ее типу и номеру пояса (panel)
        /// </summary>
        /// <param name="coordinateSystemType">Тип системы координат</param>
        /// <param name="zoneNumber">Номер пояса</param>
        /// <returns>Возвращается первая найденная проекция соответствующего типа и соответствующей панели или null</returns>
        public DataProjection GetRegion(CoordinateSystemType coordinateSystemType, int zoneNumber)
        {
            // A linear scan that returns the first match; null when the list is missing or nothing
            // matches.
            if (Projections != null)
                foreach (DataProjection dataRegion in Projections)
                    if (dataRegion.CoordinateSystemType == coordinateSystemType && dataRegion.ZoneNumber == zoneNumber)
                        return dataRegion;
            return null;
        }
    }
}
