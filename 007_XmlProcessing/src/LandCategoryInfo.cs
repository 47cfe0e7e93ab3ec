using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    #region LandCategoryInfo

    /// <summary>
    /// Призначення ( категорія/ категорія та цільове призначення ) 
    /// </summary>
    public class LandCategoryInfo : BaseXmlExhangeClass
    {
        #region Поля

        /// <summary>
        /// Категорія земель(за Додатком K): 8.13.1 (3.6.8.13.1) 
        /// </summary>
        private string _landCategoryCode;

        /// <summary>
        /// Цільове призначення(за Додатком P):
        /// Результати виконаних робіт із землеустрою (8.15.1) (3.6.8.5.8)
        /// </summary>
        private string _landPurposeCode;

        #endregion 

        #region Властивості

        /// <summary>
        /// Категорія земель(за Додатком K): 8.13.1 (3.6.8.13.1) 
        /// </summary>
        [XmlElement("LandCategoryCode")]
        public string LandCategoryCode
        {
            get
            {
                return _landCategoryCode;
            }
            set
            {
                _landCategoryCode = value;
            }
        }

        /// <summary>
        /// Цільове призначення(за Додатком P):
        /// Результати виконаних робіт із землеустрою (8.15.1) (3.6.8.5.8)
        /// </summary>
        [XmlElement("LandPurposeCode")]
        public string LandPurposeCode
        {
            get
            {
                return _landPurposeCode;
            }
            set
            {
                _landPurposeCode = value;
            }
        }

        #endregion 

        /// <summary>
        /// Конструктор класу.
        /// </summary>
        public LandCategoryInfo()
        {
        }
    }
    #endregion
}
