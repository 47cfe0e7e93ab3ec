/*
 * Wraps one height-system choice for XML exchange and passes on its IN4 code. The XML element name
 * decides which HeightSystemType subclass fills the single property.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region HeightSystem

    /// <summary>
    /// Система висоти 
    /// </summary>
    public class HeightSystem : BaseXmlExhangeClass
    {
        #region Поля

        /// <summary>
        /// Тип висоти 
        /// </summary>
        private HeightSystemType _heightSystemType;

        #endregion

        #region Властивості

        /// <summary>
        /// Тип висоти 
        /// </summary>
        [XmlElement("MeasurementUnitOther", typeof(HeightSystemOther))]
        [XmlElement("Baltic", typeof(HeightSystemBaltic))]
        [XmlElement("Baltic77", typeof(HeightSystemBaltic77))]
        public HeightSystemType HeightSystemType
        {
            // MeasurementUnitOther, Baltic and Baltic77 elements map to HeightSystemOther,
            // HeightSystemBaltic and HeightSystemBaltic77, and only one of them can be present.
            get
            {
                return _heightSystemType;
            }
            set
            {
                _heightSystemType = value;
            }
        }

        #endregion

        /// <summary>
        /// Отримати код системи висоти для IN4.
        /// </summary>
        /// <returns></returns>
        internal override string GetIn4()
        {
            // Delegates to the chosen subclass, which returns 0 for Baltic, 1 for Baltic77 and 2
            // for the other system; with none set the code is an empty string.
            if (this.HeightSystemType != null )
            {
                return this.HeightSystemType.GetIn4();
            }
            return "";
        }

        /// <summary>
        /// Конструктор класу
        /// </summary>
        public HeightSystem()
        {
        }
    }

    #endregion
}
