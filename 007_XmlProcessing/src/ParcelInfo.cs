/*
 * Converts one land parcel, filled by XmlSerializer from the mapped elements below, into a flat
 * text record for In4 output. ConverToIn4 first builds one owner list, taken either from the
 * proprietors or from the first legal-mode entry's grantors or grantees. It then walks the
 * parcel's sub-objects in a fixed order and appends lines of the form TAG="value",\n, where values
 * for several owners are joined with "|" and sub-fields with ",". Next it appends the text
 * produced by the contour, the land parcels and the adjacent units, and last it drives an optional
 * progress bar. The geometry methods at the end all delegate to ParcelMetricInfo.Externals.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RALTAZO.DataProcessing;
using System.Globalization;

namespace XmlProcessing
{
    /// <summary>
    /// Parcel node of the exchange tree: a container of optional sub-records, plus conversion to
    /// tagged text and geometry access for polygon consumers. Any sub-record may be absent, so most
    /// uses in ConverToIn4 check for null before reading it.
    /// </summary>
    public class ParcelInfo: BaseXmlExhangeClass, IXmlPolygon, IXmlGeometry
    {
        /// <summary>
        /// Backing fields for the serialized properties. A field stays null until something is
        /// assigned to it, and ConverToIn4 mostly answers a null by writing "-" or by skipping the
        /// tag.
        /// </summary>
        private List<AdjacentUnitInfo> _adjacentUnits;
        private List<LandParcelInfo> _landsParcel;
        private List<RestrictionInfo> _restrictions;		
        private List<SubleaseInfo> _subleases;
        private List<LeaseInfo> _leases;
        private ValuationInfo _valuationInfo;
        private StateActInfo _stateActInfo;
        private TechnicalDocumentationInfo _technicalDocumentationInfo;
        private List<LegalModeInfo> _legalModeInfo;
        private List<ProprietorInfo> _proprietors;

        private ParcelMetricInfo _parcelMetricInfo;

        private OwnershipInfo _ownershipInfo;

        private CategoryPurposeInfo _categoryPurposeInfo;

        private ParcelLocationInfo _parcelLocationInfo;

        /// <summary>
        /// Where the parcel lies; ConverToIn4 reads Settlement and ParcelAddress from it to build
        /// the AD tag.
        /// </summary>
        [XmlElement("ParcelLocationInfo")]
        public ParcelLocationInfo ParcelLocationInfo
        {
            get
            {
                return _parcelLocationInfo;
            }
            set
            {
                _parcelLocationInfo = value;
            }
        }

        /// <summary>
        /// Source of the TX value (Use, taken verbatim) and of the CV value (Purpose, mapped
        /// through the dictionary lookup).
        /// </summary>
        [XmlElement("CategoryPurposeInfo")]
        public CategoryPurposeInfo CategoryPurposeInfo
        {
            get
            {
                return _categoryPurposeInfo;
            }
            set
            {
                _categoryPurposeInfo = value;
            }
        }

        /// <summary>
        /// Source of the PF tag: Code, replaced by its dictionary In4Value or Key when the lookup
        /// finds an entry.
        /// </summary>
        [XmlElement("OwnershipInfo")]
        public OwnershipInfo OwnershipInfo
        {
            get
            {
                return _ownershipInfo;
            }
            set
            {
                _ownershipInfo = value;
            }
        }

        /// <summary>
        /// Central geometry record. ParcelID feeds SC, and Area and Error feed AS and MS. Externals
        /// is the contour that restrictions, leases and subleases are compared against, and every
        /// geometry method below reads it.
        /// </summary>
        [XmlElement("ParcelMetricInfo")]
        public ParcelMetricInfo ParcelMetricInfo
        {
            get
            {
                return _parcelMetricInfo;
            }
            set
            {
                _parcelMetricInfo = value;
            }
        }

        /// <summary>
        /// XmlArray makes the serializer expect a Proprietors wrapper element around the items.
        /// Item order matters: the per-proprietor tags VP, KZ, CM, EV and PZ list one entry per
        /// item in this order.
        /// </summary>
        [XmlArray("Proprietors")]
        public List<ProprietorInfo> Proprietors
        {
            get
            {
                return _proprietors;
            }
            set
            {
                _proprietors = value;
            }
        }

        /// <summary>
        /// Mapped with XmlElement rather than XmlArray, so the items appear as repeated
        /// LegalModeInfo elements directly under the parcel, with no wrapper. Only the first item
        /// decides whose names are output, while PV lists every item.
        /// </summary>
        [XmlElement("LegalModeInfo")]
        public List<LegalModeInfo> LegalModeInfo
        {
            get
            {
                return _legalModeInfo;
            }
            set
            {
                _legalModeInfo = value;
            }
        }

        /// <summary>
        /// Feeds FL (the first registration book number) and TD (document type and drafting date).
        /// </summary>
        [XmlElement("TechnicalDocumentationInfo")]
        public TechnicalDocumentationInfo TechnicalDocumentationInfo
        {
            get
            {
                return _technicalDocumentationInfo;
            }
            set
            {
                _technicalDocumentationInfo = value;
            }
        }

        /// <summary>
        /// Feeds the five-part GA tag; when it is absent, no GA line is written.
        /// </summary>
        [XmlElement("StateActInfo")]
        public StateActInfo StateActInfo
        {
            get
            {
                return _stateActInfo;
            }
            set
            {
                _stateActInfo = value;
            }
        }

        /// <summary>
        /// Only Normative is read, to build TM.
        /// </summary>
        [XmlElement("ValuationInfo")]
        public ValuationInfo ValuationInfo
        {
            get
            {
                return _valuationInfo;
            }
            set
            {
                _valuationInfo = value;
            }
        }

        /// <summary>
        /// Only a lease whose contour equals the parcel's contour is converted, and at most one of
        /// them.
        /// </summary>
        [XmlArray("Leases")]
        public List<LeaseInfo> Leases
        {
            get
            {
                return _leases;
            }
            set
            {
                _leases = value;
            }
        }

        /// <summary>
        /// Same rule as Leases: the first sublease whose contour equals the parcel's is converted
        /// and the rest are skipped.
        /// </summary>
        [XmlArray("Subleases")]
        public List<SubleaseInfo> Subleases
        {
            get
            {
                return _subleases;
            }
            set
            {
                _subleases = value;
            }
        }

        /// <summary>
        /// A restriction with exactly the parcel's contour goes into LM or LS, depending on the
        /// code it reports.
        /// </summary>
        [XmlArray("Restrictions")]
        public List<RestrictionInfo> Restrictions
        {
            get
            {
                return _restrictions;
            }
            set
            {
                _restrictions = value;
            }
        }

        /// <summary>
        /// Converted one by one near the end of ConverToIn4, after
        /// LandParcelInfo.SequenceNumber.Number has been set to 1 at the start of that method.
        /// </summary>
        [XmlArray("LandsParcel")]
        public List<LandParcelInfo> LandsParcel
        {
            get
            {
                return _landsParcel;
            }
            set
            {
                _landsParcel = value;
            }
        }

        /// <summary>
        /// Converted last in ConverToIn4, after the land parcels, with each item appending its own
        /// text.
        /// </summary>
        [XmlArray("AdjacentUnits")]
        public List<AdjacentUnitInfo> AdjacentUnits
        {
            get
            {
                return _adjacentUnits;
            }
            set
            {
                _adjacentUnits = value;
            }
        }

        /// <summary>
        /// Builds the parcel's text record. The SR header comes first, then the tags in a fixed
        /// order: SC, AD, NM, TX, PF, VP, AU, KZ, FL, CM, TM, EV, KF, KU, PV, PZ, CV, TD, PP and
        /// GA. When the parcel has a contour, LM, LS and the lease and sublease text follow. MP,
        /// AS, MS and the children's text come last. TX, PF, FL and CV are always written, with "-"
        /// as their default; the other tags appear only when their source data exists.
        /// reportBuilder is passed by ref to each child conversion, so all of them write to one
        /// report.
        /// </summary>
        override public string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder result = new StringBuilder();
            // Record header; every later tag line ends with a comma and a newline.
            result.Append("SR,\n");
            // The en-US culture fixes the decimal separator to a point for every number formatted
            // below. For example, 12.5 with F02 gives "12.50" whatever the machine's culture is.
            CultureInfo cult = new CultureInfo("en-us");
            // Fetched once up front; it is needed only later, for the MP lookup of a polyline and
            // a point by identifier.
            MetricInfo mInfo = this.GetMetricInfo();

            // Resets shared static state reached through LandParcelInfo before this parcel's land
            // parcels are converted near the end of the method; converting another parcel resets
            // it again.
            LandParcelInfo.SequenceNumber.Number = 1;


            if (this.ParcelMetricInfo != null && this.ParcelMetricInfo.ParcelID != null)
            {
                // Область.Район.Ідентифікатор кадастрового кварталу.КатастровийНомерКадастровогоКварталу

                string parcelCadastralNumber = "";
                // The cadastral quarter number comes from the parent node, not from this parcel.
                // If the parent is another type, or has no number, only the parcel ID is used.
                object cq = this.Parent;
                if (cq is CadastralQuarterInfo && ((CadastralQuarterInfo)cq).CadastralQuarterNumber != null)
                {
                    parcelCadastralNumber = ((CadastralQuarterInfo)cq).CadastralQuarterNumber;                    
                }
                // The two parts are joined with no separator: quarter "Q1" and parcel ID "0042"
                // give "Q10042".
                parcelCadastralNumber += this.ParcelMetricInfo.ParcelID;
                result.Append("SC=\"" + GetIn4String(parcelCadastralNumber) + "\",\n");
            }

            // AD always has four comma-separated parts, settlement, street, building and block,
            // with "-" for each missing one. For example, settlement "S" and building "7" with
            // nothing else give "S,-,7,-".
            if (this.ParcelLocationInfo != null)
            {                
                // Населений пкт + вулиця + номер будунка + блок

                string parcelAddress = "";
                if (this.ParcelLocationInfo.Settlement != null)
                {
                    parcelAddress = this.ParcelLocationInfo.Settlement + ",";
                }
                else
                {
                    parcelAddress = "-,";
                }

                if (this.ParcelLocationInfo.ParcelAddress != null)
                {
                    if (this.ParcelLocationInfo.ParcelAddress.StreetName != null)
                    {
                        parcelAddress += this.ParcelLocationInfo.ParcelAddress.StreetName + ",";
                    }
                    else
                    {
                        parcelAddress += "-,";
                    }

                    if (this.ParcelLocationInfo.ParcelAddress.Building != null)
                    {
                        parcelAddress += this.ParcelLocationInfo.ParcelAddress.Building + ",";
                    }
                    else
                    {
                        parcelAddress += "-,";
                    }

                    if (this.ParcelLocationInfo.ParcelAddress.Block != null)
                    {
                        parcelAddress += this.ParcelLocationInfo.ParcelAddress.Block;
                    }
                    else
                    {
                        parcelAddress += "-";
                    }
                }
                else
                {
                    // Without a ParcelAddress, the last three parts are all "-", which keeps the
                    // four-part shape.
                    parcelAddress += "-,-,-";
                }

                result.Append("AD=\"" + GetIn4String(parcelAddress) + "\",\n");
            }

            //обробка правовласників
            List<LegalOrNaturalPerson> allProprietors = new List<LegalOrNaturalPerson>();

            //Індикатор у вигляді об'єкта, що дозволить виводити ПІБ (повна назва організації) правовласників.
            XmlDictionaryItem actualLegalMode = null;

            //Визначаємо чи можливо відкидати дані в Співвласника/Довіритель.Ідентпдентифікаційні дані.ПІБфо,
            //та залишити лише Грантоз/Довіритель

            if(this.LegalModeInfo != null && this.LegalModeInfo.Count>0 && this.LegalModeInfo[0]!=null)
            {
                // actualLegalMode is set only when the first legal-mode entry names at least one
                // grantee or grantor; otherwise it stays null and the proprietors are used. When
                // set, its Key chooses the owner source. Keys "2" and "3" always switch to the
                // grantors. Any other key switches to the grantees, but only when there are no
                // proprietors to use.
                if ((this.LegalModeInfo[0].Grantee != null && this.LegalModeInfo[0].Grantee.Count > 0) || (this.LegalModeInfo[0].Grantor != null && this.LegalModeInfo[0].Grantor.Count > 0))
                {
                    //В Довірчому/Окремому документі є необхідні дані та існують дані в Співвласниках
                    actualLegalMode = this.LegalModeInfo[0].GetLegalModeTypeInDictionary();
                }
            }

            //Заповнюємо масив, який показує перелік власників (дійсних)
            if (this.Proprietors != null && this.Proprietors.Count > 0 && (actualLegalMode == null || (actualLegalMode.Key != "2" && actualLegalMode.Key != "3")))
            {
                // This branch runs when proprietors exist and the legal mode is either absent or
                // has a key other than "2" or "3". Proprietors lacking Authentication are left
                // out, so allProprietors can be shorter than Proprietors.
                for (int i = 0; i < Proprietors.Count; i++)
                {
                    if (Proprietors[i] != null && Proprietors[i].Authentication != null)
                    {
                        //Списку дійсний фізичних або юридичних осіб повертаємо по 1 ПІБ
                        allProprietors.Add(Proprietors[i].Authentication);
                    }
                }
            }
            else
            {
                // Reached when there are no proprietors, or when the legal-mode key is "2" or "3".
                // If actualLegalMode is null here, because there are no grantees or grantors or
                // the dictionary lookup found nothing, allProprietors stays empty. NM, AU, KF, KU
                // and PP are then not written.
                if (this.LegalModeInfo != null && this.LegalModeInfo.Count > 0 && this.LegalModeInfo[0] != null)
                {
                    if((this.LegalModeInfo[0].Grantee != null && this.LegalModeInfo[0].Grantee.Count > 0) ||  (this.LegalModeInfo[0].Grantor != null && this.LegalModeInfo[0].Grantor.Count > 0))
                    {
                        //В Довірчому/Окремому документі є необхідні дані
                        //Тоді призначаємо усіх вірителів або довірителів, залежно від документу
                        if (actualLegalMode != null)
                        {
                            //Прапорець чи для формування показника ПІБ правовласника використовувати законного представника або довірителя
                            if (actualLegalMode.Key == "2" || actualLegalMode.Key == "3")
                            {
                                //Для формування ПІБ правовласників використавуємо Довірителя (представника), якщо він є
                                if (this.LegalModeInfo[0].Grantor != null && this.LegalModeInfo[0].Grantor.Count > 0)
                                {
                                    // Null grantors are skipped, so allProprietors holds no null
                                    // items.
                                    for (int i = 0; i < this.LegalModeInfo[0].Grantor.Count; i++)
                                    {
                                        if (this.LegalModeInfo[0].Grantor[i] != null)
                                        {
                                            allProprietors.Add(this.LegalModeInfo[0].Grantor[i]);
                                        }
                                    }
                                }
                                
                            }
                            else
                            {
                                if (this.LegalModeInfo[0].Grantee != null && this.LegalModeInfo[0].Grantee.Count > 0)
                                {
                                    // With no proprietors and a key other than "2" or "3", the
                                    // grantees become the owners.
                                    for (int i = 0; i < this.LegalModeInfo[0].Grantee.Count; i++)
                                    {
                                        if (this.LegalModeInfo[0].Grantee[i] != null)
                                        {
                                            allProprietors.Add(this.LegalModeInfo[0].Grantee[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            //сгенерувати Н_ПРАВОВЛАСНИК.NM ПІБ(перелік назв) собственников через символ "|"
            if (allProprietors != null && allProprietors.Count > 0)
            {
                // NM lists one name per owner, in allProprietors order, joined by "|". An owner
                // without a usable full name contributes "-", which keeps positions aligned with
                // AU, KF, KU and PP, the other tags built from allProprietors. For example, names
                // "A", empty and "B" give "A|-|B".
                string NM_VALUE = "";
                for (int i = 0; i < allProprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (allProprietors[i] != null)
                    {
                        string owner = allProprietors[i].GetFullName();
                        if (owner != null && owner.Length > 0)
                        {
                            if (NM_VALUE.Length > 0)
                            {
                                NM_VALUE += "|";
                            }
                            NM_VALUE += owner;
                            IsFillInfo = true;
                        }
                    }
                    // The separator check works because each earlier position appended non-empty
                    // text, so a length of zero can only mean this is the first entry.
                    if (!IsFillInfo)
                    {
                        if (NM_VALUE.Length > 0)
                        {
                            NM_VALUE += "|";
                        }
                        NM_VALUE += "-";
                    }
                }
                if (NM_VALUE.Length > 0)
                {
                    result.Append("NM=\"" + GetIn4String(NM_VALUE) + "\",\n");
                }
                else
                {
                    result.Append("NM=\"-\",\n");
                }
            }

            //В.ЦільовеПризначенняЗемель.Вид
            string tx_type = "-";//Значення за замовчуванням
            // TX takes Use verbatim when it is non-empty; otherwise the default "-" is written, so
            // TX is present in every record.
            if(this.CategoryPurposeInfo != null && this.CategoryPurposeInfo.Use != null && this.CategoryPurposeInfo.Use.Length > 0)
            {
                tx_type = this.CategoryPurposeInfo.Use;
            }
            result.Append("TX=\"" + GetIn4String(tx_type) + "\",\n");

                
            //В.ПравовийРежим.Код, відповідно до довідників
            string PF_value = "-";
            // PF falls back in three steps: "-" without a code, the raw Code when the dictionary
            // has no entry for it, and otherwise the entry's In4Value, or its Key when In4Value is
            // empty. Every later dictionary lookup in this method also prefers In4Value and falls
            // back to Key.
            if ( this.OwnershipInfo != null && this.OwnershipInfo.Code!=null)
            {
                PF_value = OwnershipInfo.Code;

                XmlDictionaryItem dictItem = OwnershipInfo.GetCodeInDictionary();
                if (dictItem != null)
                {
                    if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                    {
                        PF_value = dictItem.In4Value;
                    }
                    else
                    {
                        PF_value = dictItem.Key;
                    }
                }
            }            
            result.Append("PF=\"" + GetIn4String(PF_value) + "\",\n");

            //В.КількістьПредметівВласності.Дріб
            if (this.Proprietors != null)
            {
                //генерується поле Н_ПРАВОВЛАСНИК.VP
                string VP_VALUE = "";
                // VP iterates Proprietors, not allProprietors, so its entries follow the
                // proprietor list even when grantors or grantees supplied the names. Each entry is
                // a share written one of three ways. A percent gets one decimal, so 50 gives
                // "50.0". A fraction is numerator/denominator with no decimals, so 1 and 3 give
                // "1/3". Missing shares or values give "-".
                for (int i = 0; i < this.Proprietors.Count; i++)
                {
                    bool IsFillInfo = false;                    
                    if (this.Proprietors[i].ParcelPart != null)
                    {
                        string temp = "";
                        // If the part type is neither a percent nor a fraction, temp stays empty
                        // and the entry becomes "-".
                        if (this.Proprietors[i].ParcelPart.PartType is PercentParcelPartType)
                        {
                            if (((PercentParcelPartType)this.Proprietors[i].ParcelPart.PartType).Percent != null)
                            {
                                if (((PercentParcelPartType)this.Proprietors[i].ParcelPart.PartType).Percent != null)
                                {
                                    if (((PercentParcelPartType)this.Proprietors[i].ParcelPart.PartType).Percent != null)
                                    {
                                        temp = ((PercentParcelPartType)this.Proprietors[i].ParcelPart.PartType).Percent.Value.ToString("F01", cult);
                                    }
                                }
                            }
                        }
                        if (this.Proprietors[i].ParcelPart.PartType is PartParcelPartType)
                        {
                            if (((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Numerator != null)
                            {
                                if (((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Denominator != null)
                                {
                                    if (((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Numerator != null)
                                    {
                                        if (((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Denominator != null)
                                        {
                                            temp = ((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Numerator.Value.ToString("F00", cult) + "/" + ((PartParcelPartType)this.Proprietors[i].ParcelPart.PartType).Denominator.Value.ToString("F00", cult);
                                        }
                                    }
                                }
                            }
                        }
                        if (temp.Length > 0)
                        {
                            if (VP_VALUE.Length > 0)
                            {
                                VP_VALUE += "|";
                            }
                            VP_VALUE += temp;
                            IsFillInfo = true;
                        }
                    }
                    if (!IsFillInfo)
                    {
                        if (VP_VALUE.Length > 0)
                        {
                            VP_VALUE += "|";
                        }
                        VP_VALUE += "-";
                    }
                }
                // With an empty proprietor list, VP_VALUE stays empty and no VP line is written.
                if (VP_VALUE.Length > 0)
                {
                    result.Append("VP=\"" + GetIn4String(VP_VALUE) + "\",\n");
                }
            }

            //В.ІдентифікаційніДані.AdressWithoutCosntryPost: Н_ПРАВОВЛАСНИК.AU
            if (allProprietors != null && allProprietors.Count > 0)
            {
                // AU holds nine address columns: country, postcode, region, district, settlement,
                // street, building, block and unit. Each column lists one value per owner,
                // separated by "|", and the columns are then joined by ",". Example: two owners,
                // the first with only country "C" and the second with no address, give
                // "C|-,-|-,-|-,-|-,-|-,-|-,-|-,-|-,-|-".
                string result_AU = "";
                string
                    result_AU_Country = "",
                    result_AU_PostCode = "",
                    result_AU_Oblast = "",
                    result_AU_Raion = "",
                    result_AU_City = "",
                    result_AU_StreetName = "",
                    result_AU_Building = "",
                    result_AU_Block = "",
                    result_AU_ApprtNumber = "";
                for (int i = 0; i < allProprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (allProprietors[i] != null)
                    {
                        Address par = allProprietors[i].GetAddress();
                        if (par != null)
                        {
                            // The country column stands in for all nine. Every column receives a
                            // value for each owner at the same time, so all columns have the same
                            // number of entries and one length check decides the separator for all
                            // of them.
                            if (result_AU_Country.Length > 0)
                            {
                                result_AU_Country += "|";
                                result_AU_PostCode += "|";
                                result_AU_Oblast += "|";
                                result_AU_Raion += "|";
                                result_AU_City += "|";
                                result_AU_StreetName += "|";
                                result_AU_Building += "|";
                                result_AU_Block += "|";
                                result_AU_ApprtNumber += "|";
                            }
                            if (par.Country != null && par.Country.Length > 0)
                            {
                                result_AU_Country += par.Country;
                            }
                            else
                            {
                                result_AU_Country += "-";
                            }

                            if (par.ZIP != null && par.ZIP.Length > 0)
                            {
                                result_AU_PostCode += par.ZIP;
                            }
                            else
                            {
                                result_AU_PostCode += "-";
                            }

                            if (par.Region != null && par.Region.Length > 0)
                            {
                                result_AU_Oblast += par.Region;
                            }
                            else
                            {
                                result_AU_Oblast += "-";
                            }

                            if (par.District != null && par.District.Length > 0)
                            {
                                result_AU_Raion += par.District;
                            }
                            else
                            {
                                result_AU_Raion += "-";
                            }

                            if (par.Settlement != null && par.Settlement.Length > 0)
                            {
                                result_AU_City += par.Settlement;
                            }
                            else
                            {
                                result_AU_City += "-";
                            }

                            if (par.Street != null && par.Street.Length > 0)
                            {
                                result_AU_StreetName += par.Street;
                            }
                            else
                            {
                                result_AU_StreetName += "-";
                            }

                            if (par.Building != null && par.Building.Length > 0)
                            {
                                result_AU_Building += par.Building;
                            }
                            else
                            {
                                result_AU_Building += "-";
                            }

                            if (par.Block != null && par.Block.Length > 0)
                            {
                                result_AU_Block += par.Block;
                            }
                            else
                            {
                                result_AU_Block += "-";
                            }

                            if (par.BuildingUnit != null && par.BuildingUnit.Length > 0)
                            {
                                result_AU_ApprtNumber += par.BuildingUnit;
                            }
                            else
                            {
                                result_AU_ApprtNumber += "-";
                            }
                            IsFillInfo = true;
                        }
                    }
                    // An owner with no address still gets "-" in every column, which keeps each
                    // column as long as the owner list.
                    if (!IsFillInfo)
                    {
                        if (result_AU_Country.Length > 0)
                        {
                            result_AU_Country += "|";
                            result_AU_PostCode += "|";
                            result_AU_Oblast += "|";
                            result_AU_Raion += "|";
                            result_AU_City += "|";
                            result_AU_StreetName += "|";
                            result_AU_Building += "|";
                            result_AU_Block += "|";
                            result_AU_ApprtNumber += "|";
                        }
                        result_AU_Country += "-";
                        result_AU_PostCode += "-";
                        result_AU_Oblast += "-";
                        result_AU_Raion += "-";
                        result_AU_City += "-";
                        result_AU_StreetName += "-";
                        result_AU_Building += "-";
                        result_AU_Block += "-";
                        result_AU_ApprtNumber += "-";
                    }
                }
                if (result_AU_Country.Length == 0)
                {
                    result_AU_Country += "-";
                    result_AU_PostCode += "-";
                    result_AU_Oblast += "-";
                    result_AU_Raion += "-";
                    result_AU_City += "-";
                    result_AU_StreetName += "-";
                    result_AU_Building += "-";
                    result_AU_Block += "-";
                    result_AU_ApprtNumber += "-";
                }

                result_AU = result_AU_Country + "," + result_AU_PostCode + "," + result_AU_Oblast + "," + result_AU_Raion + "," + result_AU_City + "," + result_AU_StreetName + "," + result_AU_Building + "," + result_AU_Block + "," + result_AU_ApprtNumber;

                if (result_AU.Length > 0)
                {
                    result.Append("AU=\"" + GetIn4String(result_AU) + "\",\n");
                }
            }

            //В.КодПравовласника: Н_ПРАВОВЛАСНИК.KZ
            if (this.Proprietors != null)
            {
                //генерується поле Н_ПРАВОВЛАСНИК.KZ
                string KZ_VALUE = "";
                // KZ also follows Proprietors: one ProprietorCode per item, or "-" when the code
                // is null.
                for (int i = 0; i < this.Proprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (this.Proprietors[i].ProprietorCode != null)
                    {
                        if (KZ_VALUE.Length > 0)
                        {
                            KZ_VALUE += "|";
                        }
                        KZ_VALUE += this.Proprietors[i].ProprietorCode;
                        IsFillInfo = true;
                    }
                    if (!IsFillInfo)
                    {
                        if (KZ_VALUE.Length > 0)
                        {
                            KZ_VALUE += "|";
                        }
                        KZ_VALUE += "-";
                    }
                }
                if (KZ_VALUE.Length > 0)
                {
                    result.Append("KZ=\"" + GetIn4String(KZ_VALUE) + "\",\n");
                }
                else
                {
                    result.Append("KZ=\"-\",\n");
                }
            }

            //В.НомерКнигиРегистрацииПрав
            //В.ТехническаяДокументация.ДанныеОрегистрации.НомерКнигиРегистрации
            string FL_value = "-";
            // FL uses only the first registration-data item's book number and ignores any later
            // items; "-" is written when that number is missing.
            if (this.TechnicalDocumentationInfo != null && this.TechnicalDocumentationInfo.RegistrationData != null && this.TechnicalDocumentationInfo.RegistrationData.Count > 0 && this.TechnicalDocumentationInfo.RegistrationData[0].BookNumber!=null && this.TechnicalDocumentationInfo.RegistrationData[0].BookNumber.Length > 0)
            {
                FL_value = this.TechnicalDocumentationInfo.RegistrationData[0].BookNumber;
            }
            result.Append("FL=\"" + GetIn4String(FL_value) + "\",\n");


            //Cведения об особых условиях обслуживания и использования: Н_ПРАВОВЛАСНИК.CM
            if (this.Proprietors != null)
            {
                //Документальна форма особливої умови, дата і вхідний номер реєстрації документа, найменування організації, що видала документ, номер запису про реєстрацію в реєстрі обмежень
                string CM_value = "";
                // CM gives one entry per proprietor. Each non-empty additional-info string is
                // followed by ";", so ["a","b"] becomes "a;b;". A block whose strings are all
                // empty becomes "-", and so does a proprietor with no block. Two proprietors, the
                // first with ["a","b"] and the second with none, give "a;b;|-".
                for (int i = 0; i < this.Proprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (this.Proprietors[i].AdditionalInfoBlock != null && this.Proprietors[i].AdditionalInfoBlock.Count > 0)
                    {
                        if (CM_value.Length > 0)
                        {
                            CM_value += "|";
                        }
                        for (int j = 0; j < this.Proprietors[i].AdditionalInfoBlock.Count; j++)
                        {
                            if (this.Proprietors[i].AdditionalInfoBlock[j] != null && this.Proprietors[i].AdditionalInfoBlock[j].Length > 0)
                            {
                                CM_value += this.Proprietors[i].AdditionalInfoBlock[j];
                                CM_value += ";";
                                IsFillInfo = true;
                            }
                        }
                        if (!IsFillInfo)
                        {
                            CM_value += "-";
                        }
                        // Set unconditionally, so the fallback below does not add a second entry
                        // for a proprietor whose block was present.
                        IsFillInfo = true;
                    }
                    if (!IsFillInfo)
                    {
                        if (CM_value.Length > 0)
                        {
                            CM_value += "|";
                        }
                        CM_value += "-";
                    }
                }
                if (CM_value.Length > 0)
                {
                    result.Append("CM=\"" + GetIn4String(CM_value) + "\",\n");
                }
            }

            //В.Оцінка.Нормативна
            string TM_value = "";
            // TM is written only when a normative valuation exists. It has four comma-separated
            // parts: the fixed type letter, the valuation date, the value and the executors.
            // Example: date text D, value 1234.5 and no executor name give "Н,D,1234.50,-".
            if (this.ValuationInfo != null && this.ValuationInfo.Normative != null)
            {
                //генерується поле Н_ОЦІНЮВАЧ (перелік поміж комами)

                //4.	Тип оценки – здесь указывается тип оценки, по умолчанию будет значение «Н», обозначающее нормативную оценку.
                TM_value = "Н,";


                //5.	Дата последней оценки – значение в формате ГГГГММДД;
                string TM_ValuationDate = this.ValuationInfo.Normative.ValuationDateIn4String;
                if (TM_ValuationDate != null && TM_ValuationDate.Length > 0)
                {
                    TM_value = TM_value + TM_ValuationDate + ",";
                }
                else
                {
                    TM_value += "-,";
                }

                //6.	Стоимость – вставляется значение (от нуля до числе с точностью в два знака после запятой);
                string TM_ValuationValue = "-";
                // A value of zero or below is treated like a missing one and written as "-";
                // positive values get exactly two decimals.
                if (this.ValuationInfo.Normative.Value != null && this.ValuationInfo.Normative.Value != null && this.ValuationInfo.Normative.Value!=null && this.ValuationInfo.Normative.Value.Value>0)
                {
                    TM_ValuationValue = this.ValuationInfo.Normative.Value.Value.ToString("F02", cult);
                }
                TM_value = TM_value + TM_ValuationValue + ",";


                //7.	Оценщик – все указывается в одно текстовое поле, как есть, без дополнительной детализации
                string TM_Executor = "-";
                // The loop runs only when the first executor has a company name. Inside it, each
                // executor with a non-empty name is joined by "|", and the first such name
                // replaces the "-" default.
                if (this.ValuationInfo.Normative.Executor != null && this.ValuationInfo.Normative.Executor.Count > 0 && this.ValuationInfo.Normative.Executor[0].CompanyName != null)
                {
                    for (int i = 0; i < this.ValuationInfo.Normative.Executor.Count; i++)
                    {
                        if (this.ValuationInfo.Normative.Executor[i].CompanyName != null && this.ValuationInfo.Normative.Executor[i].CompanyName.Length > 0)
                        {
                            if (TM_Executor == "-")
                            {
                                TM_Executor = this.ValuationInfo.Normative.Executor[i].CompanyName;
                            }
                            else
                            {
                                TM_Executor = TM_Executor + "|" + this.ValuationInfo.Normative.Executor[i].CompanyName;
                            }
                        }
                    }
                }
                TM_value += TM_Executor;
            }

            if (TM_value.Length > 0)
            {
                result.Append("TM=\"" + GetIn4String(TM_value) + "\",\n");
            }

            //Формируем показатель Н_ПРАВОВЛАСНИК.EV
            if (this.Proprietors != null)
            {
                // EV is built as seven comma-separated columns, each with one "|"-separated entry
                // per proprietor. Only the second column carries data, the registration dates; the
                // other six repeat EV_Lines, which holds "-" for each proprietor. Example: two
                // proprietors, the first with privilege dates d1 and d2 and the second with none,
                // give "-|-,d1;d2|-,-|-,-|-,-|-,-|-,-|-".
                string
                    EV_Lines = "",
                    EV_RegName = "",
                    EV_Prawo = "";
                for (int i = 0; i < this.Proprietors.Count; i++)
                {
                    string
                        Date_Temp = "-",
                        RegName_Temp = "-";
                    // Several privileges of one proprietor are joined by ";" inside that
                    // proprietor's entry, and the first one replaces the "-" default.
                    if (this.Proprietors[i].Privilege != null && this.Proprietors[i].Privilege.Count > 0)
                    {
                        for (int j = 0; j < this.Proprietors[i].Privilege.Count; j++)
                        {
                            if (this.Proprietors[i].Privilege[j].RegistrationDateIn4String != null && this.Proprietors[i].Privilege[j].RegistrationDateIn4String.Length > 0)
                            {
                                if (Date_Temp == "-")
                                {
                                    Date_Temp = this.Proprietors[i].Privilege[j].RegistrationDateIn4String;
                                }
                                else
                                {
                                    Date_Temp = Date_Temp + ";" + this.Proprietors[i].Privilege[j].RegistrationDateIn4String;
                                }
                            }

                            if (this.Proprietors[i].Privilege[j].RegName != null && this.Proprietors[i].Privilege[j].RegName.Length > 0)
                            {
                                if (RegName_Temp == "-")
                                {
                                    RegName_Temp = this.Proprietors[i].Privilege[j].RegName;
                                }
                                else
                                {
                                    RegName_Temp = RegName_Temp + ";" + this.Proprietors[i].Privilege[j].RegName;
                                }
                            }
                        }
                    }
                    if (EV_Lines.Length > 0)
                    {
                        EV_Lines += "|";
                        EV_RegName += "|";
                        EV_Prawo += "|";
                    }
                    //Іметеріалів про право власності тобто відсутні Правоустанавливающий документ/регистрационный номер правоустанавливающего документа/ дата регистрации правоустанавливающего документа/кем зарегистрировано (регистратор)/состав зарегистрированных прав/основания возникновения права
                    EV_Lines += "-";
                    EV_RegName += RegName_Temp;
                    EV_Prawo += Date_Temp;
                }

                if (EV_Lines.Length > 0)
                {
                    string result_EV = EV_Lines + "," + EV_Prawo + "," + EV_Lines + "," + EV_Lines + "," + EV_Lines + "," + EV_Lines + "," + EV_Lines;
                    result.Append("EV=\"" + GetIn4String(result_EV) + "\",\n");
                }
            }

            //В.КодЄдРНОКПП:Н_ПРАВОВЛАСНИК.KF
            if (allProprietors != null && allProprietors.Count > 0)
            {
                // KF and KU split the owners by person type. A natural person puts its tax number
                // in KF and a legal entity puts its EDRPOU in KU, while the other tag gets "-" at
                // that position, so both stay aligned with NM. For example, owners [natural with
                // tax number T, legal with code E] give KF "T|-" and KU "-|E".
                string KF_value = "";
                for (int i = 0; i < allProprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (allProprietors[i] != null && allProprietors[i].Person is NaturalPersonInfo)
                    {
                        string temp = ((NaturalPersonInfo)allProprietors[i].Person).TaxNumber;
                        if (temp != null && temp.Length > 0)
                        {
                            if (KF_value.Length > 0)
                            {
                                KF_value += "|";
                            }
                            KF_value += temp;
                            IsFillInfo = true;
                        }
                    }
                    if (!IsFillInfo)
                    {
                        if (KF_value.Length > 0)
                        {
                            KF_value += "|";
                        }
                        KF_value += "-";
                    }
                }
                if (KF_value.Length > 0)
                {
                    result.Append("KF=\"" + GetIn4String(KF_value) + "\",\n");
                }
                else
                {
                    result.Append("KF=\"-\",\n");
                }
            }

            //В.ЄДРПОУОрганізації:Н_ПРАВОВЛАСНИК.KU
            if (allProprietors != null && allProprietors.Count > 0)
            {
                string KU_value = "";
                for (int i = 0; i < allProprietors.Count; i++)
                {
                    bool IsFillInfo = false;
                    if (allProprietors[i] != null && allProprietors[i].Person is LegalEntityInfo)
                    {
                        string temp = ((LegalEntityInfo)allProprietors[i].Person).EDRPOU;
                        if (temp != null && temp.Length > 0)
                        {
                            if (KU_value.Length > 0)
                            {
                                KU_value += "|";
                            }
                            KU_value += temp;
                            IsFillInfo = true;
                        }
                    }
                    if (!IsFillInfo)
                    {
                        if (KU_value.Length > 0)
                        {
                            KU_value += "|";
                        }
                        KU_value += "-";
                    }
                }
                if (KU_value.Length > 0)
                {
                    result.Append("KU=\"" + GetIn4String(KU_value) + "\",\n");
                }
                else
                {
                    result.Append("KU=\"-\",\n");
                }
            }

            //В.ВидДокументу.Код.
            //В.ВидДокументу.ДатаВипискиДокумента
            string
                VK_value = "",
                VK_Kod = "",
                VK_VipDate = "";
            // The PV tag, built in the VK_ variables, covers every legal-mode entry, not only the
            // first. It has a code column and a start-date column, each separated by "|", joined
            // by ",". An entry with no dictionary match contributes "-" as its code. An entry
            // without Duration or a start date contributes "-" as its date. Two entries give, for
            // example, "k1|k2,d1|-".
            if (this.LegalModeInfo != null && this.LegalModeInfo.Count > 0)
            {
                for (int i = 0; i < this.LegalModeInfo.Count; i++)
                {
                    // Separators are added before each further entry's values. Each entry appends
                    // non-empty text to both columns, so the first entry never gets a leading "|".
                    if (VK_Kod.Length > 0)
                    {
                        VK_Kod += "|";
                    }
                    if (VK_VipDate.Length > 0)
                    {
                        VK_VipDate += "|";
                    }

                    XmlDictionaryItem dictItem = this.LegalModeInfo[i].GetLegalModeTypeInDictionary();
                    if (dictItem != null)
                    {
                        if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                        {
                            VK_Kod += dictItem.In4Value;
                        }
                        else
                        {
                            VK_Kod += dictItem.Key;
                        }
                    }
                    else
                    {
                        VK_Kod += "-";
                    }

                    if (this.LegalModeInfo[i].Duration != null)
                    {
                        //Дата у форматі РРРРММДД.
                        string VK_Kod_VipDate = this.LegalModeInfo[i].Duration.StartDateIn4String;
                        if (VK_Kod_VipDate != null && VK_Kod_VipDate.Length > 0)
                        {
                            VK_VipDate += VK_Kod_VipDate;
                        }
                        else
                        {                            
                            VK_VipDate += "-";
                        }
                    }
                    else
                    {                        
                        VK_VipDate += "-";
                    }
                }

                if (VK_Kod.Length > 0)
                {
                    VK_value = VK_Kod + "," + VK_VipDate;
                }
                
            }

            if (VK_value.Length > 0)
            {
                result.Append("PV=\"" + GetIn4String(VK_value) + "\",\n");
            }
            
            //В.ПодтверждающийДокумент.Вид
            //В.ПодтверждающийДокумент.Дата
            //В.ПодтверждающийДокумент.Номер

            if (this.Proprietors != null)
            {
                //Документальное основания для возникновения права
                string
                    DO_Result = "",
                    DO_Prawo = "",
                    DO_Data = "",
                    DO_Nomer = "",
                    DO_Kod = "";

                // PZ gives four columns per proprietor. The first three are the document type,
                // date and number of the acquisition justification; the fourth column is always
                // "-". Without a justification, all four entries for that proprietor are "-". A
                // single proprietor with type code k, date d and no number gives "k,d,-,-".
                for (int i = 0; i < this.Proprietors.Count; i++)
                {
                    string
                        DO_Prawo_Temp = "-",
                        DO_Data_Temp = "-",
                        DO_Nomer_Temp = "-",
                        DO_Kod_Temp = "-";

                    if (this.Proprietors[i].PropertyAcquisitionJustification != null)
                    {
                        // Unlike PF and CV, the type here stays "-" when the dictionary has no
                        // entry; the raw document value is not used.
                        XmlDictionaryItem dictItem = this.Proprietors[i].PropertyAcquisitionJustification.GetDocumentInDictionary();
                        if(dictItem != null)
                        {
                            if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                            {
                                DO_Prawo_Temp = dictItem.In4Value;
                            }
                            else
                            {
                                DO_Prawo_Temp = dictItem.Key;
                            }
                        }
                        

                        if (this.Proprietors[i].PropertyAcquisitionJustification.DocumentDateIn4String != null && this.Proprietors[i].PropertyAcquisitionJustification.DocumentDateIn4String.Length > 0)
                        {
                            DO_Data_Temp = this.Proprietors[i].PropertyAcquisitionJustification.DocumentDateIn4String;
                        }

                        if (this.Proprietors[i].PropertyAcquisitionJustification.DocumentNumber != null && this.Proprietors[i].PropertyAcquisitionJustification.DocumentNumber.Length > 0)
                        {
                            DO_Nomer_Temp = this.Proprietors[i].PropertyAcquisitionJustification.DocumentNumber;
                        }
                    }

                    if (DO_Prawo.Length > 0)
                    {
                        DO_Prawo += "|";
                        DO_Data += "|";
                        DO_Nomer += "|";
                        DO_Kod += "|";
                    }

                    DO_Prawo += DO_Prawo_Temp;
                    DO_Data += DO_Data_Temp;
                    DO_Nomer += DO_Nomer_Temp;
                    DO_Kod += DO_Kod_Temp;
                }

                if (DO_Prawo.Length > 0)
                {
                    DO_Result = DO_Prawo + "," + DO_Data + "," + DO_Nomer + "," + DO_Kod;
                }

                if (DO_Result.Length > 0)
                {
                    result.Append("PZ=\"" + GetIn4String(DO_Result) + "\",\n");
                }
            }
            

            //Целевое назначение обьекта недвижимости
            //В.ЦільовеПризначенняЗемель.Код
            string result_CV = "-";
            // CV follows the PF pattern: raw Purpose, replaced by the dictionary's In4Value or Key
            // when an entry is found, and "-" when Purpose is empty. CV is always written.
            if (this.CategoryPurposeInfo != null && this.CategoryPurposeInfo.Purpose!=null && this.CategoryPurposeInfo.Purpose.Length > 0)
            {
                result_CV = this.CategoryPurposeInfo.Purpose;
                XmlDictionaryItem dictItem = this.CategoryPurposeInfo.GetPurposeInDictionary();
                if (dictItem != null)
                {
                    if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                    {
                        result_CV = dictItem.In4Value;
                    }
                    else
                    {
                        result_CV = dictItem.Key;
                    }
                }
            }            
            result.Append("CV=\"" + GetIn4String(result_CV) + "\",\n");

            //Формируем поле Н_ТЕХДОКУМЕНТ
            if (this.TechnicalDocumentationInfo != null)
            {
                //Вид документа
                string 
                    TD_value = "-";
                // TD has four comma-separated parts: document type ("-" without a dictionary
                // entry), drafting date, the executing company's name and the first individual
                // executor's full name.
                XmlDictionaryItem dictItem = this.TechnicalDocumentationInfo.GetDocumentationTypeInDictionary();
                if(dictItem != null)
                {
                    if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                    {
                        TD_value = dictItem.In4Value;
                    }
                    else
                    {
                        TD_value = dictItem.Key;
                    }
                }
                TD_value += ",";



                //Дата составления
                if (this.TechnicalDocumentationInfo.DraftingDateIn4String != null && this.TechnicalDocumentationInfo.DraftingDateIn4String.Length > 0)
                {
                    TD_value += this.TechnicalDocumentationInfo.DraftingDateIn4String;
                }
                else
                {
                    TD_value += "-";
                }

                //«Наименование юр.лица, выполнившего работу»+«ФИО должностного лица»
                UkrainianCadastralExchangeFile root = this.GetRootXmlExhangeClass() as UkrainianCadastralExchangeFile;
                // The executor data does not live on the parcel. It is read from the root of the
                // exchange tree, and only when that root is a UkrainianCadastralExchangeFile. Each
                // missing name becomes "-", so TD always ends up with four parts.
                if (root != null && root.AdditionalPart != null && root.AdditionalPart != null && root.AdditionalPart.InfoLandWork != null && root.AdditionalPart.InfoLandWork.Executor != null)
                {
                    if (root.AdditionalPart.InfoLandWork.Executor.CompanyName != null || (root.AdditionalPart.InfoLandWork.Executor.Executor!=null && root.AdditionalPart.InfoLandWork.Executor.Executor.Count>0 && root.AdditionalPart.InfoLandWork.Executor.Executor[0] != null && root.AdditionalPart.InfoLandWork.Executor.Executor[0].ExecutorFullName != null))
                    {
                        if (root.AdditionalPart.InfoLandWork.Executor.CompanyName != null)
                        {
                            TD_value = TD_value + "," + root.AdditionalPart.InfoLandWork.Executor.CompanyName;
                        }
                        else
                        {
                            TD_value = TD_value + ",-";
                        }

                        if (root.AdditionalPart.InfoLandWork.Executor.Executor != null && root.AdditionalPart.InfoLandWork.Executor.Executor.Count > 0 && root.AdditionalPart.InfoLandWork.Executor.Executor[0] != null && root.AdditionalPart.InfoLandWork.Executor.Executor[0].ExecutorFullName != null)
                        {
                            TD_value = TD_value + "," + root.AdditionalPart.InfoLandWork.Executor.Executor[0].ExecutorFullName;
                        }
                        else
                        {
                            TD_value = TD_value + ",-";
                        }
                    }
                    else
                    {
                        TD_value = TD_value + ",-,-";
                    }
                }
                else
                {
                    TD_value = TD_value + ",-,-";
                }
                result.Append("TD=\"" + GetIn4String(TD_value) + "\",\n");
            }

            //Формируем поле Н_ПРАВОВЛАСНИК.PP
            if (allProprietors != null && allProprietors.Count > 0)
            {
                // PP gives three columns per owner: first citizenship, document type and document
                // number. An owner that is not a natural person, or lacks passport data, gets "-"
                // in each column.
                string PP_value = "";
                string
                    PP_Citizenship = "",
                    PP_DocType = "",
                    PP_Number = "";

                for (int i = 0; i < allProprietors.Count; i++)
                {
                    string
                        PP_Citizenship_temp = "-",
                        PP_DocType_temp = "-",
                        PP_Number_temp = "-";

                    if (allProprietors[i] != null && allProprietors[i].Person is NaturalPersonInfo)
                    {
                        //Гражданство
                        NaturalPersonInfo culVlasnyk = allProprietors[i].Person as NaturalPersonInfo;

                        // Only the first listed citizenship is used.
                        if (culVlasnyk.Citizenship != null && culVlasnyk.Citizenship.Count > 0 && culVlasnyk.Citizenship[0] != null && culVlasnyk.Citizenship[0].Length > 0)
                        {
                            PP_Citizenship_temp = culVlasnyk.Citizenship[0];
                        }

                        //Тип документа
                        if (culVlasnyk.Passport != null)
                        {
                            if (culVlasnyk.Passport.DocumentType != null && culVlasnyk.Passport.DocumentType.Length > 0)
                            {
                                PP_DocType_temp = culVlasnyk.Passport.DocumentType;
                                XmlDictionaryItem dictItem = culVlasnyk.Passport.GetDocumentTypeInDictionary();
                                if(dictItem != null)
                                {
                                    if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                                    {
                                        PP_DocType_temp = dictItem.In4Value;
                                    }
                                    else
                                    {
                                        PP_DocType_temp = dictItem.Key;
                                    }
                                }
                            }                            

                            //Номер документа
                            if (culVlasnyk.Passport.PassportSeries != null && culVlasnyk.Passport.PassportSeries.Length > 0)
                            {
                                // Series and number are joined by a space when both exist, so
                                // series "AB" and number "123" give "AB 123"; when only one
                                // exists, it is used alone.
                                PP_Number_temp = culVlasnyk.Passport.PassportSeries;
                            }

                            if (culVlasnyk.Passport.PassportNumber != null && culVlasnyk.Passport.PassportNumber.Length > 0)
                            {
                                // The "-" check tells the default apart from a real series, so a
                                // missing series does not produce "- 123".
                                if (PP_Number_temp.Length > 0 && PP_Number_temp != "-")
                                {
                                    PP_Number_temp = PP_Number_temp + " " + culVlasnyk.Passport.PassportNumber;
                                }
                                else
                                {
                                    PP_Number_temp = culVlasnyk.Passport.PassportNumber;
                                }
                            }
                        }
                    }

                    if (PP_Citizenship.Length > 0)
                    {
                        PP_Citizenship += "|";
                        PP_DocType += "|";
                        PP_Number += "|";
                    }

                    PP_Citizenship += PP_Citizenship_temp;
                    PP_DocType += PP_DocType_temp;
                    PP_Number += PP_Number_temp;
                }

                if (PP_Citizenship.Length > 0)
                {
                    PP_value = PP_Citizenship + "," + PP_DocType + "," + PP_Number;
                }

                if (PP_value.Length > 0)
                {
                    result.Append("PP=\"" + GetIn4String(PP_value) + "\",\n");
                }
            }

            //Формируем поле Н_ГОСАКТ
            if (this.StateActInfo != null)
            {
                //Тип государственного акта
                string GA_value = "-";
                // GA has five comma-separated parts: act type, series and number, registration
                // book number, record number in the book and delivery date, each "-" when absent.
                XmlDictionaryItem dictItem = this.StateActInfo.GetStateActTypeInDictionary();
                if (dictItem != null)
                {
                    if (dictItem.In4Value != null && dictItem.In4Value.Length > 0)
                    {
                        GA_value = dictItem.In4Value;
                    }
                    else
                    {
                        GA_value = dictItem.Key;
                    }
                }
                GA_value += ",";


                //Серия и номер свидетельства
                if (this.StateActInfo.StateActForm != null && (this.StateActInfo.StateActForm.Series != null && this.StateActInfo.StateActForm.Series.Length > 0 || this.StateActInfo.StateActForm.Number != null && this.StateActInfo.StateActForm.Number.Length > 0))
                {
                    // Series and number are joined by a space when both are non-empty. When only
                    // one is, the outer condition guarantees that the one appended is the
                    // non-empty one.
                    if (this.StateActInfo.StateActForm.Series != null && this.StateActInfo.StateActForm.Series.Length > 0 && this.StateActInfo.StateActForm.Number != null && this.StateActInfo.StateActForm.Number.Length > 0)
                    {
                        GA_value += this.StateActInfo.StateActForm.Series + " " + this.StateActInfo.StateActForm.Number;
                    }
                    else
                    {
                        if (this.StateActInfo.StateActForm.Series != null && this.StateActInfo.StateActForm.Series.Length > 0)
                        {
                            GA_value += this.StateActInfo.StateActForm.Series;
                        }
                        else
                        {
                            GA_value += this.StateActInfo.StateActForm.Number;
                        }
                    }
                }
                else
                {
                    GA_value += "-";
                }
                GA_value += ",";



                //В.Реєстраційнінформація.Номеркнигирегистрації
                if (this.StateActInfo.StateActRegistrationInfo != null && this.StateActInfo.StateActRegistrationInfo.RegistrationBookNumber != null && this.StateActInfo.StateActRegistrationInfo.RegistrationBookNumber.Length > 0)
                {
                    GA_value += this.StateActInfo.StateActRegistrationInfo.RegistrationBookNumber;
                }
                else
                {
                    GA_value += "-";
                }
                GA_value += ",";



                //В.Реєстраційнінформація.НомерЗаписаКнизі
                if (this.StateActInfo.StateActRegistrationInfo != null && this.StateActInfo.StateActRegistrationInfo.RegistrationNumber != null && this.StateActInfo.StateActRegistrationInfo.RegistrationNumber.Length > 0)
                {
                    GA_value += this.StateActInfo.StateActRegistrationInfo.RegistrationNumber;
                }
                else
                {
                    GA_value += "-";
                }
                GA_value += ",";

                //В.ДатаВидачи
                if (this.StateActInfo.DeliveryDateIn4String != null && this.StateActInfo.DeliveryDateIn4String.Length > 0)
                {
                    GA_value += this.StateActInfo.DeliveryDateIn4String;
                }
                else
                {
                    GA_value += "-";
                }

                result.Append("GA=\"" + GetIn4String(GA_value) + "\",\n");
            }

            //Формируем поле Н_ОБМЕЖЕННЯ для обмежень, контур яких збігається з контуром ділянки
            if (this.ParcelMetricInfo != null && this.ParcelMetricInfo.Externals != null)
            {
                // LM and LS are built only from restrictions whose contour IsEquals the parcel's
                // contour. GetAllStringsForIn4 fills eight strings by ref, and its Kod output
                // decides the group. "LM" entries go here and "LS" entries go in the second pass
                // below; any other code is dropped. Each group forms seven columns, with one
                // "|"-separated entry per matching restriction.
                if (this.Restrictions != null)
                {
                    string
                       LM_Kodu_Obmejenna = "",
                       LM_Doc_Name = "",
                       LM_Doc_Number = "",
                       LM_Doc_Provider = "",
                       LM_Doc_Date = "",
                       LM_Doc_RecNomer = "",
                       LM_Doc_RecOrgName = "";

                    // Counts the restrictions added to the group; it drives the separators and
                    // decides whether the tag is written at all.
                    int LM_Count_Obj = 0;

                    for (int i = 0; i < this.Restrictions.Count; i++)
                    {
                        if (this.Restrictions[i].Externals != null && this.Restrictions[i].Externals.IsEquals(this.ParcelMetricInfo.Externals))
                        {
                            string Kod = "",
                                RestrictionCode = "",
                                RestrictionDevelopmDocTitle = "",
                                RestrictionDevelopmDocNumber = "",
                                DevelopmDocProviderName = "",
                                RestrictionDevelopmDocDate = "",
                                RestrictionRegRecID = "",
                                RestrictionRegRecOrgName = "";

                            this.Restrictions[i].GetAllStringsForIn4(ref Kod, ref RestrictionCode, ref RestrictionDevelopmDocTitle, ref RestrictionDevelopmDocNumber, ref DevelopmDocProviderName, ref RestrictionDevelopmDocDate, ref RestrictionRegRecID, ref RestrictionRegRecOrgName);

                            if (Kod == "LM")
                            {
                                if (LM_Count_Obj > 0)
                                {
                                    LM_Kodu_Obmejenna += "|";
                                    LM_Doc_Name += "|";
                                    LM_Doc_Number += "|";
                                    LM_Doc_Provider += "|";
                                    LM_Doc_Date += "|";
                                    LM_Doc_RecNomer += "|";
                                    LM_Doc_RecOrgName += "|";
                                }
                                LM_Kodu_Obmejenna += RestrictionCode;
                                LM_Doc_Name += RestrictionDevelopmDocTitle;
                                LM_Doc_Number += RestrictionDevelopmDocNumber;
                                LM_Doc_Provider += DevelopmDocProviderName;
                                LM_Doc_Date += RestrictionDevelopmDocDate;
                                LM_Doc_RecNomer += RestrictionRegRecID;
                                LM_Doc_RecOrgName += RestrictionRegRecOrgName;

                                LM_Count_Obj++;
                            }
                        }
                    }

                    if (LM_Count_Obj > 0)
                    {
                        // LM writes the document number before the document title, while LS below
                        // writes the title first.
                        string result_LM = LM_Kodu_Obmejenna + "," + LM_Doc_Number + "," + LM_Doc_Name + "," + LM_Doc_Provider + "," + LM_Doc_Date + "," + LM_Doc_RecNomer + "," + LM_Doc_RecOrgName;
                        result.Append("LM=\"" + GetIn4String(result_LM) + "\",\n");
                    }
                }

                if (this.Restrictions != null)
                {
                    string
                       LS_Kodu_Obmejenna = "",
                       LS_Doc_Name = "",
                       LS_Doc_Number = "",
                       LS_Doc_Provider = "",
                       LS_Doc_Date = "",
                       LS_Doc_RecNomer = "",
                       LS_Doc_RecOrgName = "";

                    int LS_Count_Obj = 0;

                    // A second full pass over the restrictions. It calls GetAllStringsForIn4 again
                    // on each matching one and keeps only those whose code is "LS".
                    for (int i = 0; i < this.Restrictions.Count; i++)
                    {
                        if (this.Restrictions[i].Externals != null && this.Restrictions[i].Externals.IsEquals(this.ParcelMetricInfo.Externals))
                        {
                            string Kod = "",
                                RestrictionCode = "",
                                RestrictionDevelopmDocTitle = "",
                                RestrictionDevelopmDocNumber = "",
                                DevelopmDocProviderName = "",
                                RestrictionDevelopmDocDate = "",
                                RestrictionRegRecID = "",
                                RestrictionRegRecOrgName = "";

                            this.Restrictions[i].GetAllStringsForIn4(ref Kod, ref RestrictionCode, ref RestrictionDevelopmDocTitle, ref RestrictionDevelopmDocNumber, ref DevelopmDocProviderName, ref RestrictionDevelopmDocDate, ref RestrictionRegRecID, ref RestrictionRegRecOrgName);

                            if (Kod == "LS")
                            {
                                if (LS_Count_Obj > 0)
                                {
                                    LS_Kodu_Obmejenna += "|";
                                    LS_Doc_Name += "|";
                                    LS_Doc_Number += "|";
                                    LS_Doc_Provider += "|";
                                    LS_Doc_Date += "|";
                                    LS_Doc_RecNomer += "|";
                                    LS_Doc_RecOrgName += "|";
                                }
                                LS_Kodu_Obmejenna += RestrictionCode;
                                LS_Doc_Name += RestrictionDevelopmDocTitle;
                                LS_Doc_Number += RestrictionDevelopmDocNumber;
                                LS_Doc_Provider += DevelopmDocProviderName;
                                LS_Doc_Date += RestrictionDevelopmDocDate;
                                LS_Doc_RecNomer += RestrictionRegRecID;
                                LS_Doc_RecOrgName += RestrictionRegRecOrgName;
                                LS_Count_Obj++;
                            }
                        }
                    }

                    if (LS_Count_Obj > 0)
                    {
                        string result_LS = LS_Kodu_Obmejenna + "," + LS_Doc_Name + "," + LS_Doc_Number + "," + LS_Doc_Provider + "," + LS_Doc_Date + "," + LS_Doc_RecNomer + "," + LS_Doc_RecOrgName;
                        result.Append("LS=\"" + GetIn4String(result_LS) + "\",\n");
                    }
                }

                //Формируем поле Н_ОБТЯЖЕНИЕ
                if (this.Leases != null)
                {
                    for (int i = 0; i < this.Leases.Count; i++)
                    {
                        // Only the first lease with the parcel's contour is converted; break ends
                        // the search even when that lease's text is empty.
                        if (this.Leases[i].Externals != null && this.Leases[i].Externals.IsEquals(this.ParcelMetricInfo.Externals))
                        {
                            List<LegalOrNaturalPerson> tempLeasees = null;
                            bool leaseesSwapped = false;

                            // The swap happens only when the first agreement and the first
                            // legal-mode entry exist and the key is "2" or "3", the case where
                            // grantors became the owners. The agreement then carries the grantees
                            // while GetIn4 runs, and its own list is put back right after GetIn4
                            // returns.
                            if (this.Leases[i].LeaseAgreement != null && this.Leases[i].LeaseAgreement.Count > 0 && this.Leases[i].LeaseAgreement[0] != null && this.LegalModeInfo != null && this.LegalModeInfo.Count > 0 && this.LegalModeInfo[0] != null && actualLegalMode != null)
                            {
                                //Временно подменяем список арендаторов получателями из правового режима,
                                //иначе в ЗСОР попадут сведения о Правовласнике как об арендаторе
                                 if (actualLegalMode.Key == "2" || actualLegalMode.Key == "3")
                                {
                                    tempLeasees = this.Leases[i].LeaseAgreement[0].Leasees;
                                    this.Leases[i].LeaseAgreement[0].Leasees = this.LegalModeInfo[0].Grantee;
                                    leaseesSwapped = true;
                                }

                            }
                            // The result is appended unchanged, not wrapped in a TAG="..." line as
                            // the parcel's own values are.
                            string result_L = this.Leases[i].GetIn4();
                            if (leaseesSwapped)
                            {
                                this.Leases[i].LeaseAgreement[0].Leasees = tempLeasees;
                            }
                            if (result_L != null && result_L.Length > 0)
                            {
                                result.Append(result_L);
                            }
                            break;
                        }
                    }
                }

                //Формируем поле Н_ПІДРЕНДА
                if (this.Subleases != null)
                {
                    for (int i = 0; i < this.Subleases.Count; i++)
                    {
                        // Same first-match rule as for leases, but without the grantee swap.
                        if (this.Subleases[i].Externals != null && this.Subleases[i].Externals.IsEquals(this.ParcelMetricInfo.Externals))
                        {
                            string result_L = this.Subleases[i].GetIn4();
                            if (result_L != null && result_L.Length > 0)
                            {
                                result.Append(result_L);
                            }
                            break;
                        }
                    }
                }
            }

            //Формируем показатель MP – метод определения координат
            if (mInfo != null && this.ParcelMetricInfo != null && this.ParcelMetricInfo.Externals != null && this.ParcelMetricInfo.Externals.Boundary != null && this.ParcelMetricInfo.Externals.Boundary.Count>0 && this.ParcelMetricInfo.Externals.Boundary[0]!=null && this.ParcelMetricInfo.Externals.Boundary[0].Lines!=null && this.ParcelMetricInfo.Externals.Boundary[0].Lines.Count>0 && this.ParcelMetricInfo.Externals.Boundary[0].Lines[0]!=null)
            {
                // MP records how the parcel's start point was determined. The start point comes
                // from the first line of the first boundary: its ULID gives a polyline, and the
                // first entry of that polyline's Points is looked up as a point. An entry of zero
                // or less is treated as missing.
                string MP = "";

                Point startPoint = null;
                PL p1 = mInfo.GetPolylineByULID(this.ParcelMetricInfo.Externals.Boundary[0].Lines[0].ULID);
                if (p1 != null)
                {
                    if (p1.Points != null && p1.Points.Count > 0)
                    {
                        if (p1.Points[0] > 0)
                        {
                            startPoint = mInfo.GetPointByUIDP(p1.Points[0]);
                            
                        }
                    }
                }

                if (startPoint != null && startPoint.DeterminationMethod != null)
                {
                    // Each method class maps to its own digit: survey "0", GPS "1", digitization
                    // "2" and photogrammetry "3". Any other type leaves MP empty, and then no MP
                    // line is written.
                    if (startPoint.DeterminationMethod.PointDeterminationMethodType is PointDeterminationMethodSurvey)
                    {
                        MP = "0";
                    }
                    if (startPoint.DeterminationMethod.PointDeterminationMethodType is PointDeterminationMethodGPS)
                    {
                        MP = "1";
                    }
                    if (startPoint.DeterminationMethod.PointDeterminationMethodType is PointDeterminationMethodDigitization)
                    {
                        MP = "2";
                    }
                    if (startPoint.DeterminationMethod.PointDeterminationMethodType is PointDeterminationMethodPhotogrammetry)
                    {
                        MP = "3";
                    }
                }

                if (MP != null && MP.Length > 0)
                {
                    result.Append("MP=\"" + GetIn4String(MP) + "\",\n");
                }
            }            

            //обработкаплощади
            if (this.ParcelMetricInfo != null && this.ParcelMetricInfo.Area != null && this.ParcelMetricInfo.Area.Count > 0 && this.ParcelMetricInfo.Area[0].Size != null && this.ParcelMetricInfo.Area[0].Size != null && this.ParcelMetricInfo.Area[0].Size != null && this.ParcelMetricInfo.Area[0].Size.Value > 0 && this.ParcelMetricInfo.Area[0].Size != null)
            {
                // AS uses only the first area item, and only a positive size. It is written with
                // four decimals, without quotes and without GetIn4String, so a size of 2.5 gives
                // AS=2.5000.
                string AS_value = "";
                AS_value = this.ParcelMetricInfo.Area[0].Size.Value.ToString("F04", cult);
                if (AS_value != null)
                {
                    result.Append("AS=" + AS_value + ",\n");
                }
            }

            //обработка абсолютной точности
            if (this.ParcelMetricInfo != null && this.ParcelMetricInfo.Error != null && this.ParcelMetricInfo.Error != null)
            {
                // MS writes the error with two decimals, also unquoted, so 0.1 gives MS=0.10.
                string MS_value = "";
                MS_value = this.ParcelMetricInfo.Error.Value.ToString("F02", cult);
                if (MS_value != null)
                {

                    result.Append("MS=" + MS_value + ",\n");
                }
            }

            // Child conversions get a null progress bar but share reportBuilder, and their text
            // follows all of the parcel's own tags.
            if (this.ParcelMetricInfo != null && this.ParcelMetricInfo.Externals != null)
            {
                result.Append(this.ParcelMetricInfo.Externals.ConverToIn4(null, ref reportBuilder));
            }

            if (this.LandsParcel != null)
            {
                for (int i = 0; i < this.LandsParcel.Count; i++)
                {
                    result.Append(LandsParcel[i].ConverToIn4(null, ref reportBuilder));
                }
            }

            if (this.AdjacentUnits != null)
            {
                for (int i = 0; i < this.AdjacentUnits.Count; i++)
                {
                    result.Append(AdjacentUnits[i].ConverToIn4(null, ref reportBuilder));
                }
            }

            // Progress is reported only after all conversion work is done: one step per node in
            // this subtree, as counted by GetAllDescendantsAndSelfCount. The loop then spins while
            // IsStopProcessing is set, so the call does not return until that flag is cleared.
            if (progressBar != null)
            {
                // Вычисляем максимум шагов для индикатора
                int maxStep = this.GetAllDescendantsAndSelfCount();

                // Прорабатываем все процессы
                for (int i = 0; i < maxStep; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                // Ждём завершения
                do
                {
                    // Приостанавливаем процесс пока пользователь не отменит или не продолжит
                } while (progressBar.IsStopProcessing);

                // A cancel only adds a message to the report; the returned text is the same full
                // record as on the normal path.
                if (progressBar.IsCancelProcessing)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return result.ToString();
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Excluded from serialization; returns the name of the property under which this class
        /// keeps its geometry.
        /// </summary>
        [XmlIgnore]
        public string XmlPolygonPath
        {
            get
            {
                return @"ParcelMetricInfo";
            }
        }

        /// <summary>
        /// Returns null when there is no metric info or no contour; otherwise the contour builds
        /// the polygon.
        /// </summary>
        public XmlPolygon GetPolygon()
        {
            XmlPolygon result = null;
            if (ParcelMetricInfo != null && ParcelMetricInfo.Externals != null)
            {
                result = ParcelMetricInfo.Externals.GetPolygon();
            }
            return result;
        }

        /// <summary>
        /// Same delegation as GetPolygon, returning null when the contour is missing.
        /// </summary>
        public DataProjection GetProjection()
        {
            if (ParcelMetricInfo != null && ParcelMetricInfo.Externals != null)
            {
                return ParcelMetricInfo.Externals.GetProjection();
            }
            return null;
        }

        /// <summary>
        /// Delegates to the contour's point list; the WithoutTransform variant below differs only
        /// in the contour method it calls.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject()
        {
            if (ParcelMetricInfo != null && ParcelMetricInfo.Externals != null)
            {
                return ParcelMetricInfo.Externals.GetListPointsOfObject();
            }
            return null;
        }

        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            if (ParcelMetricInfo != null && ParcelMetricInfo.Externals != null)
            {
                return ParcelMetricInfo.Externals.GetListPointsOfObjectWithoutTransform();
            }
            return null;
        }
    }
}
