namespace XmlProcessing
{
    /// <summary> Сведения о нотариусе </summary>
    public class NotaryName : BaseXmlExhangeClass
    {
        FullNameType _fullName;
        /// <summary> Фамилия, имя, отчество </summary>
        [System.Xml.Serialization.XmlElement("FullName")]
        public FullNameType FullName { get { return _fullName; } set { _fullName = value; } }

        /// <summary> Фамилия, имя, отчество (только полная версия) </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FullFullName
        {
            // Yields null when no FullName element exists, without creating one.
            get
            {
                return _fullName == null ? null : _fullName.FullName;
            }
            set
            {
                // Created lazily so that assigning the full name alone builds the FullName
                // element.
                if (_fullName == null) _fullName = new FullNameType();
                _fullName.FullName = value;
            }
        }

        /// <summary>
        /// A notary record can carry either a person's name or a legal entity; both elements are
        /// optional and serialized independently.
        /// </summary>
        LegalEntityInfo _legalEntity;
        /// <summary> Юр. лицо </summary>
        [System.Xml.Serialization.XmlElement("LegalEntity")]
        public LegalEntityInfo LegalEntity { get { return _legalEntity; } set { _legalEntity = value; } }

    }
}
