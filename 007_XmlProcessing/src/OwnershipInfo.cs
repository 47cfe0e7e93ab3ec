/*
 * Holds an ownership-form code read from the XML Code element and resolves it to a classifier item
 * through a dictionary fetched by name from XmlCheckingSet, cached after the first successful
 * fetch.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public class OwnershipInfo : BaseXmlExhangeClass
    {
        static readonly string _dictionaryOfOwnershipInfoName = "OwnershipInfoDictionary";

        string _code;
        XmlDictionaryItem _codeByDictionary;
        XmlDictionary _dictionaryOfOwnershipInfo;

        /// <summary> Код формы собственности </summary>
        [XmlElement("Code")]
        public string Code { get { return _code; } set { _code = value; } }

        /// <summary> Код формы собственности по классификатору </summary>
        public XmlDictionaryItem GetCodeInDictionary()
        {
            // A null result is not cached, so the fetch repeats on the next call.
            if (_dictionaryOfOwnershipInfo == null)
                _dictionaryOfOwnershipInfo = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfOwnershipInfoName);

            // Returns null when no dictionary was found.
            return _dictionaryOfOwnershipInfo == null ? null : _dictionaryOfOwnershipInfo.GetItem(_code);
        }

    }
}
