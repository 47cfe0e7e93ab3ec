/*
 * Describes a state act for XML exchange: its type code, resolved through a dictionary loaded on
 * first use, the form series and number, registration details, the delivery date and person, the
 * entitlement documents and marks. The delivery date is stored once as a nullable DateTime and
 * exposed both as XML text and, for In4 output, as a formatted string.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

namespace XmlProcessing
{
    /// <summary>
    /// Державний акт на право власности на землю, право постоянного пользовани€ землЄю
    /// </summary>
    public class StateActInfo : BaseXmlExhangeClass
    {
        private DateTime? _deliveryDate;

        /// <summary>
        /// Dictionary name shared by every instance; each instance caches the dictionary it
        /// resolves.
        /// </summary>
        private static readonly string _dictionaryOfStateActTypeName = "StateActTypeDictionary";
        private string _stateActType;

        private XmlDictionary _dictionaryOfStateActType = null;
        private XmlDictionaryItem _stateActTypeByDictionary = null;

        [XmlElement("StateActType")]
        public string StateActType
        {
            get { return _stateActType; }
            set { _stateActType = value; }
        }

        /// <summary>
        /// Loads StateActTypeDictionary on first use and keeps it for later calls; if none is found
        /// it returns null and tries again next time. Otherwise it returns the entry for the
        /// current StateActType.
        /// </summary>
        public XmlDictionaryItem GetStateActTypeInDictionary()
        {
            if (_dictionaryOfStateActType == null)
            {
                _dictionaryOfStateActType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfStateActTypeName);
            }

            if (_dictionaryOfStateActType != null)
            {
                return _dictionaryOfStateActType.GetItem(_stateActType);
            }

            return null;

        }

        private StateActForm _stateActForm;
        [XmlElement("StateActForm")]
        public StateActForm StateActForm
        {
            get { return _stateActForm; }
            set { _stateActForm = value; }
        }

        /// <summary>
        /// ƒосудрственный акт, свидетельство Ц регистраци€ записи о регистраци€ второй экземпл€р акта
        /// 
        /// ƒата регистраций
        /// </summary>
        private StateActRegistrationInfo _stateActRegistrationInfo = null;
        [XmlElement("StateActRegistrationInfo")]
        public StateActRegistrationInfo StateActRegistrationInfo
        {
            get { return _stateActRegistrationInfo; }
            set { _stateActRegistrationInfo = value; }
        }


        /// <summary>
        /// XML form of DeliveryDate; reading and writing go through ConvertDateToString and
        /// ConvertStringToDate over the same field.
        /// </summary>
        [XmlElement("DeliveryDate")]
        public string DeliveryDateString
        {
            get { return ConvertDateToString(_deliveryDate); }
            set { _deliveryDate = ConvertStringToDate(value); }
        }

        /// <summary>
        /// Not serialized; formatted by ConvertDateToIn4String for In4 output.
        /// </summary>
        [XmlIgnore]
        public string DeliveryDateIn4String
        {
            get
            {
                return ConvertDateToIn4String(_deliveryDate);
            }
        }

        [XmlIgnore]
        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set { _deliveryDate = value; }
        }



        private DeliveryPerson _deliveryPerson;

        /// <summary>
        /// кто выдал второй экземпл€р акта
        /// </summary>
        [XmlElement("DeliveryPerson")]
        public DeliveryPerson DeliveryPerson
        {
            get { return _deliveryPerson; }
            set { _deliveryPerson = value; }
        }


        /// <summary>
        /// документы, удостоверивающие вещное право
        /// </summary>
        private List<PropertyAcquisitionJustification> _entitlementDocument;
        /// <summary>
        /// Serialized as repeated EntitlementDocument elements directly inside the act, with no
        /// wrapping element.
        /// </summary>
        [XmlElement("EntitlementDocument")]
        public List<PropertyAcquisitionJustification> EntitlementDocument
        {
            get { return _entitlementDocument; }
            set { _entitlementDocument = value; }
        }

        private List<MarkInfo> _markInfo;
        /// <summary>
        /// Also flattened: each mark becomes a MarkInfo element at this level.
        /// </summary>
        [XmlElement("MarkInfo")]
        public List<MarkInfo> MarkInfo
        {
            get { return _markInfo; }
            set { _markInfo = value; }
        }
    }
}
