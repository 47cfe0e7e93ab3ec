/*
 * Holds a legal entity's name, EDRPOU code, address and a list of extra text lines, each exposed
 * through a property that reads or writes its backing field directly with no checks. The
 * XmlElement, XmlArray and XmlArrayItem attributes map these properties to named XML elements when
 * the type goes through XmlSerializer, with the extra lines written as AdditionalInfo items inside
 * an AdditionalInfoBlock element. It derives from Person and implements ILegalPerson.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace XmlProcessing
{
    /// <summary>
    /// Информация о юридическом лице.
    /// </summary>
    public class LegalEntityInfo : Person, ILegalPerson
    {
        #region Private Data

        /// <summary>
        /// Название организации.
        /// </summary>
        private string                      _name;
        
        /// <summary>
        /// Код ЕДРПОУ.
        /// </summary>
        private string                      _EDRPOU;
        
        /// <summary>
        /// Адрес
        /// </summary>
        private Address                     _address;
        
        /// <summary>
        /// Дополнительная информация об организации.
        /// </summary>
        private List<string>                _additionalInfoBlock;
        
        #endregion Private Data

        #region Constructors

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create the object. Every field starts
        /// as null, so AdditionalInfoBlock stays null until it is assigned or filled by
        /// deserialization.
        /// </summary>
        public LegalEntityInfo(): base()
        {
        }

        #endregion Constructors

        #region Property

        /// <summary>
        /// Название организации.
        /// </summary>
        [XmlElement("Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        /// <summary>
        /// Код ЕДРПОУ
        /// </summary>
        [XmlElement("EDRPOU")]
        public string EDRPOU
        {
            get
            {
                return _EDRPOU;
            }
            set
            {
                _EDRPOU = value;
            }
        }
        
        /// <summary>
        /// Адрес.
        /// </summary>
        [XmlElement("Address")]
        public Address Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }
        
        /// <summary>
        /// Дополнительная информация об организации.
        /// </summary>
        [XmlArray("AdditionalInfoBlock")]
        [XmlArrayItem("AdditionalInfo")]
        public List<string> AdditionalInfoBlock
        {
            get
            {
                // Returns the stored list itself, not a copy, so a caller that changes it changes
                // this object's data; it is null when nothing was assigned.
                return _additionalInfoBlock;
            }
            set
            {
                _additionalInfoBlock = value;
            }
        }
        
		#endregion Property
	}
}
