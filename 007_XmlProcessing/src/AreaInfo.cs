/*
 * Defines the XML-serializable data model for land parcel records: location, metric info, survey
 * points, boundary lines, passport data, ownership, registration marks, rent and right
 * restrictions. Every class derives from BaseXmlExhangeClass and is shaped by XmlSerializer
 * attributes. Nullable numbers and dates sit in one private field behind two properties: a string
 * twin that carries the XML element and a typed XmlIgnore property. Several classes lazily fetch a
 * named XmlDictionary from XmlCheckingSet and cache it per instance to resolve a stored code.
 * Point writes itself as one text line, numbered by a static counter shared by all points, and
 * converts coordinates through the root exchange file's projection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Text;
using RALTAZO.DataProcessing;

namespace XmlProcessing
{
    public class ParcelLocation : BaseXmlExhangeClass
    {
        //Адреса або місцезнаходження земельної ділянки	1..1
        [XmlElement(typeof(UrbanLocation), ElementName = "Urban")]
        [XmlElement(typeof(RuralLocation), ElementName = "Rural")]
        public Location Location
        {
            // The serializer picks the element name from the runtime type: an UrbanLocation is
            // written as "Urban" and a RuralLocation as "Rural". On read, that element name
            // decides which subclass is created. A Location subclass not listed in the attributes
            // cannot be serialized here.
            get { return _location; }
            set { _location = value; }
        }
        private Location _location = null;
    }

    
    /// <summary>
    /// Місце розташування земельної ділянки
    /// </summary>
    public class ParcelLocationInfo : BaseXmlExhangeClass
    {
              
        //Область
        [XmlElement("Region")]
        public string Region
        {
            // All members of this class are plain string or object holders. A null value is left
            // out of the output, and a missing element leaves the field null after reading.
            get { return _region; }
            set { _region = value; }
        }
        private string _region = null;

        //Населений пункт
        [XmlElement("Settlement")]
        public string Settlement
        {
            get { return _settlement; }
            set { _settlement = value; }
        }
        private string _settlement = null;

        //Район
        [XmlElement("District")]
        public string District
        {
            get { return _district; }
            set { _district = value; }
        }
        private string _district = null;


        //Місце розташування	1..1
        [XmlElement("ParcelLocation")]
        public ParcelLocation ParcelLocation
        {
            get { return _parcelLocation; }
            set { _parcelLocation = value; }
        }
        private ParcelLocation _parcelLocation = null;


        //Звичайна адреса розташування земельної ділянки у населеному пункті	0..1
        [XmlElement("ParcelAddress")]
        public ParcelAddress ParcelAddress
        {
            get { return _parcelAddress; }
            set { _parcelAddress = value; }
        }
        private ParcelAddress _parcelAddress = null;

        //Блок додаткової адресної інформації
        //Додаткова адресна інформація	0..∞ 
        [XmlArray("AdditionalInfoBlock")]
        [XmlArrayItem("AdditionalInfo")]
        public List<string> AdditionalInfoBlock
        {
            get { return _additionalInfoBlock; }
            set { _additionalInfoBlock = value; }
        }
        /// <summary>
        /// XmlArray plus XmlArrayItem writes one AdditionalInfoBlock wrapper holding an
        /// AdditionalInfo element per string. A null list writes no wrapper, while an empty list
        /// writes an empty wrapper. After reading a document that lacks the block, the list stays
        /// null rather than empty.
        /// </summary>
        private List<string> _additionalInfoBlock = null;
    }


    //Відомості про геометричні дані земельної ділянки
    //Allows to add manuals info about metric info of parcel
    public class ParcelMetricInfo : BaseXmlExhangeClass
    {
        //ID земельної ділянки Ідентифікатор формату "Без підрозділів – з програмним встановленням" або "Без підрозділів – вручну". Наприклад:
        [XmlElement("ParcelID")]
        public string ParcelID
        {
            get { return _parcelID; }
            set { _parcelID = value; }
        }
        private string _parcelID = null;


        //Description	Текст опису меж	земельної ділянки, що формується згідно з технічною документацією та зазначає обмеження до земельної ділянки у разі встановлення їх згідно з законом.
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _description = null;

        //Area	Площа земельної ділянки та її частин / Area of land parcel and its parts	0..10
        [XmlElement("Area")]
        public List<Area> Area
        {
            // XmlElement on a list gives repeated sibling "Area" elements with no wrapper element.
            // Code reading this must handle null, because the list stays null when no Area element
            // is present.
            get { return _area; }
            set { _area = value; }
        }
        private List<Area> _area = null;

        //Error	Похибка площі	0..1
        [XmlIgnore]
        public double? Error
        {
            // Typed view of the area error. It is excluded from XML and shares _error with
            // ErrorString, so setting either property changes what the other returns.
            get { return _error; }
            set { _error = value; }
        }
        private double? _error = null;

        //Error	Похибка площі	0..1
        [XmlElement("Error")]
        public string ErrorString
        {
            // This string property is the one the serializer actually reads and writes for
            // "Error". The conversion between text and double? is done by the base class helpers,
            // so parsing and formatting rules live there.
            get { return ConvertDoubleToString(_error); }
            set { _error = ConvertStringToDouble(value); }
        }
        
        //Розрахунок меж експлікованих частин земельної ділянки	O
        //Externals	1..10
        [XmlElement("Externals")]
        public Externals Externals
        {
            get { return _externals; }
            set { _externals = value; }
        }
        private Externals _externals = null;
    }


    /// <summary>
    /// Holds the part of a parcel as a polymorphic choice: a PartParcelPartType instance is written
    /// as "Part" and a PercentParcelPartType instance as "Percent". The element name read back
    /// decides the subclass.
    /// </summary>
    public class ParcelPart : BaseXmlExhangeClass
    {
        //Частина земельної ділянки щодо якої встановлюються обмеження	1..1
        [XmlElement(typeof(PartParcelPartType), ElementName = "Part")]
        [XmlElement(typeof(PercentParcelPartType), ElementName = "Percent")]
        public ParcelPartBase PartType
        {
            get { return _partType; }
            set { _partType = value; }
        }
        private ParcelPartBase _partType = null;
    }

    /// <summary>
    /// Паспортні дані фізичної особи
    /// </summary>
    public class Passport : BaseXmlExhangeClass
    {
        //Тип документа, що посвідчує особу
        [XmlElement("DocumentType")]
        public string DocumentType
        {
            get { return _documentType; }
            set { _documentType = value; }
        }
        private string _documentType = null;

        //Тип документа, що посвідчує особу
        [XmlIgnore]
        public XmlDictionaryItem DocumentTypeByDictionary
        {
            // Excluded from XML. GetDocumentTypeInDictionary returns its result directly and does
            // not store it in this property.
            get { return _documentTypeByDictionary; }
            set { _documentTypeByDictionary = value; }
        }
        private XmlDictionaryItem _documentTypeByDictionary = null;
        //Получает тип документа, что удостоверяет личность по словарю
        public XmlDictionaryItem GetDocumentTypeInDictionary()
        {
            // The dictionary is looked up once per Passport instance and then reused. If the
            // lookup finds nothing, the field stays null and the lookup is repeated on the next
            // call.
            if (_dictionaryOfDocumentTypes == null)
            {
                _dictionaryOfDocumentTypes = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfDocumentTypesName);
            }
            // The path mapping is fetched on every call, not cached, so a change in
            // XmlCheckingSet's mapping affects the next lookup even after the dictionary itself is
            // cached.
            XmlDictionaryToXmlPath dictionaryToPath = XmlCheckingSet.GetXmlDictionaryToXmlPathByXmlDictionaryName(_dictionaryOfDocumentTypesName);
            if (_dictionaryOfDocumentTypes != null)
            {
                // When the mapping marks this dictionary as title-only, _documentType is matched
                // against item titles. Otherwise, and also when no mapping exists, GetItem is used
                // on the same text.
                if (dictionaryToPath != null && dictionaryToPath.IsTitleViewOnly == true)
                {
                    return _dictionaryOfDocumentTypes.GetItemByTitle(_documentType);
                }
                else
                {
                    return _dictionaryOfDocumentTypes.GetItem(_documentType);
                }
            }

            // Reached only when no dictionary with this name could be found. A null result
            // therefore can mean a missing dictionary as well as an unmatched value.
            return null;
        }

        /// <summary>
        /// One dictionary name shared by every Passport. It must match the name registered in
        /// XmlCheckingSet for the lookup to succeed.
        /// </summary>
        private static readonly string _dictionaryOfDocumentTypesName = "DocumentTypeDictionary";
        private XmlDictionary _dictionaryOfDocumentTypes = null;

        //Номер паспорта
        [XmlElement("PassportNumber")]
        public string PassportNumber
        {
            get { return _passportNumber; }
            set { _passportNumber = value; }
        }
        private string _passportNumber = null;

        //Дата видачі, дата призначення паспорта
        [XmlElement("PassportIssuedDate")]
        public string PassportIssuedDate
        {
            get { return _passportIssuedDate; }
            set { _passportIssuedDate = value; }
        }
        private string _passportIssuedDate = null;

        //Орган (посадова особа), що видав паспорт
        [XmlElement("IssuanceAuthority")]
        public string IssuanceAuthority
        {
            get { return _issuanceAuthority; }
            set { _issuanceAuthority = value; }
        }
        private string _issuanceAuthority = null;


        //Серія паспорта
        [XmlElement("PassportSeries")]
        public string PassportSeries
        {
            get { return _passportSeries; }
            set { _passportSeries = value; }
        }
        private string _passportSeries = null;

    }

    public class Payment : BaseXmlExhangeClass
    {
        //Платна безоплатна форма
        [XmlElement(typeof(PaidPayment), ElementName = "Paid")]
        [XmlElement(typeof(FreePayment), ElementName = "Free")]
        public PaymentType PaymentType
        {
            // A PaidPayment instance is written as "Paid" and a FreePayment instance as "Free".
            // Only those two subclasses can be serialized through this property.
            get { return _paymentType; }
            set { _paymentType = value; }
        }
        private PaymentType _paymentType = null;
    }

    /// <summary>
    /// Base for term choices. It has no members, so each subclass is told apart only by its type.
    /// </summary>
    public abstract class Term : BaseXmlExhangeClass
    {
        //Строк дії	1..1
    }
    /// <summary>
    /// Has no members of its own; it carries meaning only through its type.
    /// </summary>
    public class PermanentTerm : Term
    {
        //Назавжди

    }
    //Полигональный обьект
    public class PL : BaseXmlExhangeClass
    {
        //УИДПГО - идентификатор полигонального обьекта № п.п. 
        [XmlElement("ULID")]
        public int ULID
        {
            // ULID is an int element, so it is always written. A PL that never had it set is
            // written with 0.
            get { return _ULID; }
            set { _ULID = value; }
        }
        private int _ULID = 0;

        //Point element string of PL
        [XmlArray("Points")]
        [XmlArrayItem("P")]
        public List<int> Points
        {
            // The points are plain integers wrapped in a "Points" element with one "P" child per
            // value, not Point objects. A null list omits the wrapper.
            get { return _points; }
            set { _points = value; }
        }
        private List<int> _points = null;

        //Длина границы
        [XmlElement("Length")]
        public string LengthString
        {
            // The serialized form of the boundary length. It shares _length with Length, so both
            // always show the same value.
            get { return ConvertDoubleToString(_length); }
            set { _length = ConvertStringToDouble(value); }
        }
        private double? _length = null;

        //Длина границы
        [XmlIgnore]
        public double? Length
        {
            get { return _length; }
            set { _length = value; }
        }
    }
    //Точечный обьект
    public class Point : BaseXmlExhangeClass, IXmlPoint, IXmlGeometry
    {
        //UIDP - идентификатор точечного обьекта № п.п. 
        [XmlElement("UIDP")]
        public int UIDP
        {
            // UIDP is written as an int element on every point. GetPoint and
            // GetPointWithoutTransform copy it into the XmlPoint they return.
            get { return _UIDP; }
            set { _UIDP = value; }
        }
        /// <summary>
        /// Defaults to -1 rather than 0, so a point read without a UIDP element keeps -1 and passes
        /// -1 on to XmlPoint.
        /// </summary>
        private int _UIDP = -1;

        //PN - номер точки
        [XmlElement("PN")]
        public string PN
        {
            get { return _PN; }
            set { _PN = value; }
        }
        private string _PN = null;

        //Метод определения точки в [м]
        [XmlElement("DeterminationMethod")]
        public PointDeterminationMethod DeterminationMethod
        {
            // Describes how the point was obtained; the method itself is encoded by which subclass
            // PointDeterminationMethod holds.
            get { return _determinationMethod; }
            set { _determinationMethod = value; }
        }
        private PointDeterminationMethod _determinationMethod = null;

        //Координата Х
        [XmlElement("X")]
        public double X
        {
            // X and Y are non-nullable doubles, so they are always written. A point without
            // coordinates in the source XML stays at 0.
            get { return _x; }
            set { _x = value; }
        }
        private double _x = 0;

        //Координата Y
        [XmlElement("Y")]
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }
        private double _y = 0;



        //Высота
        [XmlElement("H")]
        public string HString
        {
            // Height and the three error values below each follow the same pair pattern. The
            // string property is the XML element, the double? property is XmlIgnore, and both read
            // and write the same field.
            get { return ConvertDoubleToString(_h); }
            set { _h = ConvertStringToDouble(value); }
        }
        private double? _h = null;
        //Высота
        [XmlIgnore]
        public double? H
        {
            // Checked in ConverToIn4: a null height leaves the H key out of the output line.
            get { return _h; }
            set { _h = value; }
        }
        //Погрешность X
        [XmlElement("MX")]
        public string MXString
        {
            get { return ConvertDoubleToString(_mx); }
            set { _mx = ConvertStringToDouble(value); }
        }
        private double? _mx = null;
         //Погрешность X
        [XmlIgnore]
        public double? MX
        {
            get { return _mx; }
            set { _mx = value; }
        }

        //Погрешность Y
        [XmlElement("MY")]
        public string MYString
        {
            get { return ConvertDoubleToString(_my); }
            set { _my = ConvertStringToDouble(value); }
        }
        private double? _my = null;
        //Погрешность Y
        [XmlIgnore]
        public double? MY
        {
            get { return _my; }
            set { _my = value; }
        }


        //Погрешность Н
        [XmlElement("MH")]
        public string MHString
        {
            get { return ConvertDoubleToString(_mh); }
            set { _mh = ConvertStringToDouble(value); }
        }
        private double? _mh = null;

        //Погрешность Н
        [XmlIgnore]
        public double? MH
        {
            get { return _mh; }
            set { _mh = value; }
        }
        //Описание точки
        [XmlElement("Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _description = null;

        /// <summary>
        /// A static counter shared by every Point instance in the process, not stored per document.
        /// It is only advanced by ConverToIn4 and nothing here resets it, so numbering continues
        /// across documents unless a caller sets Number back.
        /// </summary>
        [XmlIgnore]
        public static SequenceNumber SequenceNumber = new SequenceNumber();

        /// <summary>
        /// Builds one text line for the point in key=value form, each pair ending with a comma and
        /// the line ending with "\n". Example: counter 5, X 1234.5, Y 678.25, no H, MX 0.05, no MY
        /// or MH gives N=5,NP="&lt;PN after GetIn4String&gt;",X=1234.500,Y=678.250,MX=0.05,
        /// followed by a newline.
        /// </summary>
        public override string ConverToIn4(IProgressBar progressBar, ref StringBuilder reportBuilder)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The N value comes from the shared counter, not from UIDP, so it reflects the order
            // in which points are written.
            stringBuilder.Append("N=" + Point.SequenceNumber.Number + ",");
            if (this.PN != null)
            {
                stringBuilder.Append("NP=\"" + GetIn4String(this.PN) + "\",");
            }
            else
            {
                // A missing PN still produces the NP key, with an empty quoted value, so N, NP, X
                // and Y are present on every line.
                stringBuilder.Append("NP=\"\",");
            }

            // A fixed en-US culture makes the decimal separator a dot regardless of the machine's
            // regional settings, which keeps the numbers parseable as written.
            System.Globalization.CultureInfo cultureinfo = new System.Globalization.CultureInfo("en-us");

            // Coordinates and height use three decimals ("F03"), while the error values use two
            // ("F02"). For example, X 1234.5 becomes 1234.500 and MX 0.05 stays 0.05.
            stringBuilder.Append("X=" + this.X.ToString("F03",cultureinfo) + ",");
            stringBuilder.Append("Y=" + this.Y.ToString("F03", cultureinfo) + ",");
            // For a double? the null comparison and HasValue test the same thing. A value that is
            // not set leaves its key out of the line entirely.
            if (this.H != null && this.H.HasValue == true)
            {
                stringBuilder.Append("H=" + this.H.Value.ToString("F03", cultureinfo) + ",");
            }
            if (this.MX != null && this.MX.HasValue == true)
            {
                stringBuilder.Append("MX=" + this.MX.Value.ToString("F02", cultureinfo) + ",");
            }
            if (this.MY != null && this.MY.HasValue == true)
            {
                stringBuilder.Append("MY=" + this.MY.Value.ToString("F02", cultureinfo) + ",");
            }
            if (this.MH != null && this.MH.HasValue == true)
            {
                stringBuilder.Append("MH=" + this.MH.Value.ToString("F02", cultureinfo) + ",");
            }
           
            stringBuilder.Append("\n");
            // Incremented after the number is written, so the next point gets the next number.
            // This happens before the progress and cancel checks, so a cancelled run has still
            // consumed the number.
            Point.SequenceNumber.Number++;  
            if (progressBar != null)
            {
                // Advances the progress bar once for this point and once for each descendant that
                // GetAllDescendantsAndSelfCount reports, so progress matches the object count used
                // elsewhere.
                int countP = this.GetAllDescendantsAndSelfCount();
                for (int i = 0; i < countP; i++)
                {
                    progressBar.ProcessStepIncrement();
                }

                // Spins with no delay while IsStopProcessing is true, holding the conversion at
                // this point until the flag is cleared from elsewhere.
                do
                {
                } while (progressBar.IsStopProcessing);

                // On cancel, the only extra effect is the message appended to reportBuilder. The
                // same point line is returned as in the normal path, so the caller has to check
                // the cancel state to stop.
                if (progressBar.IsCancelProcessing == true)
                {
                    reportBuilder.Append("Процес було зупинено.");
                    return stringBuilder.ToString();
                }
            }

            return stringBuilder.ToString();
        }


        [XmlIgnore]
        public string XmlPointPath
        { 
            get
            {
                // Returns the same empty string for every Point.
                return "";
            }
        }
        /// <summary>
        /// Walks up to the root object of the tree. Only when that root is an
        /// UkrainianCadastralExchangeFile does it return that file's projection; a detached point,
        /// or one under a different root, gets null.
        /// </summary>
        public RALTAZO.DataProcessing.DataProjection GetProjection()
        {
            UkrainianCadastralExchangeFile ukrainianCadastralExchangeFile = this.GetRootXmlExhangeClass() as UkrainianCadastralExchangeFile;
            if (ukrainianCadastralExchangeFile != null)
            {
                return ukrainianCadastralExchangeFile.GetProjection();
            }
            return null;
        }
        /// <summary>
        /// Returns the point projected through the document's projection. X and Y are swapped
        /// before the transform: the stored Y becomes the first coordinate and the stored X the
        /// second. Example: X=5400000, Y=300000 is passed to Transfor as (300000, 5400000). The
        /// projection may be null when the point has no suitable root, and that null is passed on
        /// unchanged.
        /// </summary>
        public XmlPoint GetPoint()
        {
            RALTAZO.DataProcessing.DataProjection curProjection = this.GetProjection();
            double x_coordinate = this._y;
            double y_coordinate = this._x;
            double x_result = 0d;
            double y_result = 0d;
            CoordinateTransformation.Transfor(x_coordinate, y_coordinate, null, ref x_result, ref y_result, curProjection);
            XmlPoint result = new XmlPoint(this._UIDP, x_result, y_result);
            return result;

        }
        public XmlPoint GetPointWithoutTransform()
        {
            // The same axis swap as GetPoint but with no projection applied. Example: X=5400000,
            // Y=300000 gives an XmlPoint with UIDP, 300000, 5400000.
            double x_coordinate = this._y;
            double y_coordinate = this._x;
            XmlPoint result = new XmlPoint(this._UIDP, x_coordinate, y_coordinate);
            
            return result;
         
        }
        /// <summary>
        /// Wraps the single transformed point in a one-element list, so a point can be handled
        /// through the same list-returning call as geometries with many points.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObject()
        {
            List<XmlPoint> result = new List<XmlPoint>();
            result.Add(this.GetPoint());
              
            return result;
        }
        /// <summary>
        /// The untransformed counterpart of GetListPointsOfObject, again always holding exactly one
        /// element.
        /// </summary>
        public List<XmlPoint> GetListPointsOfObjectWithoutTransform()
        {
            List<XmlPoint> result = new List<XmlPoint>();
            result.Add(this.GetPointWithoutTransform());
            return result;
        }
    }

    /// <summary>
    /// A reference type around the counter, so the static field on Point hands every caller the
    /// same mutable Number.
    /// </summary>
    public class SequenceNumber
    {
        /// <summary>
        /// Starts at 1, so the first point written by ConverToIn4 gets N=1.
        /// </summary>
        public int Number = 1;
    }

    //Point Determination Method
    public class PointDeterminationMethod : BaseXmlExhangeClass
    {

        /// <summary>
        /// The determination method is stored as one of four empty subclasses. The element name
        /// alone ("Photogrammetry", "GPS", "Survey" or "Digitization") records the method, and on
        /// read it selects the subclass.
        /// </summary>
        [XmlElement(typeof(PointDeterminationMethodPhotogrammetry), ElementName = "Photogrammetry")]
        [XmlElement(typeof(PointDeterminationMethodGPS), ElementName = "GPS")]
        [XmlElement(typeof(PointDeterminationMethodSurvey), ElementName = "Survey")]
        [XmlElement(typeof(PointDeterminationMethodDigitization), ElementName = "Digitization")]
        public PointDeterminationMethodType PointDeterminationMethodType
        {
            get { return _pointDeterminationMethodType; }
            set { _pointDeterminationMethodType = value; }
        }
        private PointDeterminationMethodType _pointDeterminationMethodType = null;
    }

    /// <summary>
    /// Has no members; subclasses differ only by type, which the attributes on
    /// PointDeterminationMethodType map to element names.
    /// </summary>
    public abstract class PointDeterminationMethodType : BaseXmlExhangeClass
    {
    }
    //Фотограмметрическим методом
    public class PointDeterminationMethodPhotogrammetry : PointDeterminationMethodType
    {
    }
    //GPS
    public class PointDeterminationMethodGPS : PointDeterminationMethodType
    {
    }
    //Полевым обмером
    public class PointDeterminationMethodSurvey : PointDeterminationMethodType
    {
    }
    //Картометрическим
    public class PointDeterminationMethodDigitization : PointDeterminationMethodType
    {
    }

    public class PointInfo : BaseXmlExhangeClass
    {
        //Точка
        [XmlElement("Point")]
        public List<Point> Points
        {
            // Repeated "Point" elements without a wrapper. The list is null, not empty, when no
            // Point element was read.
            get { return _points; }
            set { _points = value; }
        }
        private List<Point> _points = null;
    }



    /// <summary>
    /// Документ - подтверждение права собственности
    /// </summary>
    public class PropertyAcquisitionJustification : BaseXmlExhangeClass
    {
        //Документ - основание приобретения права собственности 0..1
        [XmlElement("Document")]
        public string Document
        {
            // Holds the raw document code that GetDocumentInDictionary resolves against the
            // PropertyAcquisitionJustificationTypeDictionary.
            get { return _document; }
            set { _document = value; }
        }
        private string _document = null;
        private static readonly string _dictionaryOfPropertyAcquisitionJustificationTypeName = "PropertyAcquisitionJustificationTypeDictionary";

        //Gets document type in dictionary Document
        public XmlDictionaryItem GetDocumentInDictionary()
        {
            // Same lazy per-instance cache as in Passport, but with no title-only check: the value
            // is always resolved with GetItem. It returns null when either the dictionary or the
            // item is missing.
            if (_dictionaryOfPropertyAcquisitionJustificationType == null)
            {
                _dictionaryOfPropertyAcquisitionJustificationType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfPropertyAcquisitionJustificationTypeName);
            }


            if (_dictionaryOfPropertyAcquisitionJustificationType != null)
            {
                return _dictionaryOfPropertyAcquisitionJustificationType.GetItem(_document);
            }

            return null;
        }


        private XmlDictionary _dictionaryOfPropertyAcquisitionJustificationType = null;
        private XmlDictionaryItem _documentByDictionary = null;


        //Date Документа
        [XmlElement("DocumentDate")]
        public string DocumentDateString
        {
            // The XML form of the document date; it shares _documentDate with DocumentDate and
            // DocumentDateIn4String. Parsing and formatting are done by the base class helpers.
            get { return ConvertDateToString(_documentDate); }
            set { _documentDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public string DocumentDateIn4String
        {
            // Read-only and excluded from XML; it formats the same date with
            // ConvertDateToIn4String for the text output instead of the XML format.
            get { return ConvertDateToIn4String(_documentDate); }
        }
        [XmlIgnore]
        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { _documentDate = value; }
        }
        private DateTime? _documentDate = null;

        //Номер документа
        [XmlElement("DocumentNumber")]
        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { _documentNumber = value; }
        }
        private string _documentNumber = null;

        //Орган
        [XmlElement("ApprovalAuthority")]
        public string ApprovalAuthority
        {
            get { return _approvalAuthority; }
            set { _approvalAuthority = value; }
        }
        private string _approvalAuthority = null;

    }

    //Блок данных о правообладателе
    public class ProprietorInfo : BaseXmlExhangeClass
    {
        //Фамилия Имя Отчество
        //Правообладатель - физическое или юридическое лицо
        // Если указан (Атрибут LocCode) 0 - заповідних 0..0 , 1..1 - у населених пунктах, 2..1 - у водних об'єктах, 3..1 - за межами населених пунктів
        [XmlElement("Authentication")]
        public LegalOrNaturalPerson Authentication
        {
            // The comment above describes a LocCode attribute, but this property only maps the
            // "Authentication" element to a LegalOrNaturalPerson.
            get { return _authentication; }
            set { _authentication = value; }
        }
        private LegalOrNaturalPerson _authentication = null;

        //Часть которая принадлежит собственнику
        [XmlElement("ParcelPart")]
        public ParcelPart ParcelPart
        {
            get { return _parcelPart; }
            set { _parcelPart = value; }
        }
        private ParcelPart _parcelPart = null;

        //Код правообладателя О
        //Код правообладателя по КОАТУУ/КОТТУУ 1..1
        [XmlElement("ProprietorCode")]
        public string ProprietorCode
        {
            get { return _proprietorCode; }
            set { _proprietorCode = value; }
        }
        private string _proprietorCode = null;

        /// <summary>
        /// Dictionary name for proprietor codes. No method of this class reads it, so
        /// ProprietorCode is stored as plain text only.
        /// </summary>
        private static readonly string _dictionaryOfProprietorCodeName = "ProprietorCodeDictionary";
        private XmlDictionary _dictionaryOfProprietorCode = null;
        private XmlDictionaryItem _proprietorCodeByDictionary = null;

        //Privilege
        [XmlArray("Privilege")]
        public List<RegistrationInfo> Privilege
        {
            // XmlArray without XmlArrayItem wraps the entries in a "Privilege" element, and each
            // entry takes the default item name of its type, RegistrationInfo.
            get { return _privilege; }
            set { _privilege = value; }
        }
        private List<RegistrationInfo> _privilege = null;



        //Документ, що надав право власності О
        [XmlElement("PropertyAcquisitionJustification")]
        public PropertyAcquisitionJustification PropertyAcquisitionJustification
        {
            get { return _propertyAcquisitionJustification; }
            set { _propertyAcquisitionJustification = value; }
        }
        private PropertyAcquisitionJustification _propertyAcquisitionJustification = null;

        //Блок додаткової адресної інформації
        //Додаткова адресна інформація	0..∞ 
        [XmlArray("AdditionalInfoBlock")]
        [XmlArrayItem("AdditionalInfo")]
        public List<string> AdditionalInfoBlock
        {
            // Same wrapper and item layout as ParcelLocationInfo.AdditionalInfoBlock, with the
            // same null-versus-empty behaviour.
            get { return _additionalInfoBlock; }
            set { _additionalInfoBlock = value; }
        }
        private List<string> _additionalInfoBlock = null;
    }

    //Сведения об участниках согласования
    /// <summary>
    /// Сведения об участниках согласования прав
    /// </summary>
    public class RegionalContacts : BaseXmlExhangeClass
    {
        //Глава ДКЗР
        //DKZRHead	Глава ДКЗР	0..1
        [XmlElement("DKZRHead")]
        public FullNameType DKZRHead
        {
            // The element object that is serialized. DKZRHeadName below is only an XmlIgnore
            // shortcut to its FullName.
            get { return _DKZRHead; }
            set { _DKZRHead = value; }
        }
        private FullNameType _DKZRHead = null;


        //Глава ДКЗР
        //DKZRHead	Глава ДКЗР	0..1
        [XmlIgnore]
        public string DKZRHeadName
        {
            get 
            {
                // Returns null when no DKZRHead object exists, so callers cannot tell a missing
                // head from a head whose FullName is null.
                if (this._DKZRHead == null)
                {
                    return null;
                }
                else
                {
                    return this._DKZRHead.FullName; 
                }
            }
            set 
            {
                // Creates the FullNameType on first assignment, even when the assigned value is
                // null. After that the DKZRHead element object exists and is serialized with
                // whatever FullName holds.
                if (this._DKZRHead == null)
                {
                    this._DKZRHead = new FullNameType();
                }
                this._DKZRHead.FullName = value;
            }
        }

        //Глава органа официального представительства
        //LocalAuthorityHead	Глава органа официального представительства	0..1
        [XmlElement("LocalAuthorityHead")]
        public FullNameType LocalAuthorityHead
        {
            get { return _localAuthorityHead; }
            set { _localAuthorityHead = value; }
        }
        private FullNameType _localAuthorityHead = null;

        //Глава органа официального представительства
        //LocalAuthorityHead	Глава органа официального представительства	0..1
        [XmlIgnore]
        public string LocalAuthorityHeadName
        {
            get
            {
                // Same null-returning pattern as DKZRHeadName, here for the local authority head.
                if (this._localAuthorityHead == null)
                {
                    return null;
                }
                else
                {
                    return this._localAuthorityHead.FullName;
                }
            }
            set
            {
                // Creating the holder on demand means that setting LocalAuthorityHeadName to null
                // still leaves a non-null LocalAuthorityHead.
                if (this._localAuthorityHead == null)
                {
                    this._localAuthorityHead = new FullNameType();
                }
                this._localAuthorityHead.FullName = value;
            }
        }

      
    }
    //Регион	1..1
    //
    //регион может принимать значения: регион "X", регион "C", регион "T", регион "P"
    // (файл формата (TypeLand="X"))      Example: <RegionX TypeDB="262">Українська</RegionX>
    public abstract class RegionXCPT : BaseXmlExhangeClass
    {
    }

    /// <summary>
    /// RegionX, RegionC, RegionT and RegionP have no members; each one differs from the others only
    /// by its type.
    /// </summary>
    public class RegionX : RegionXCPT
    {
    }
    public class RegionC : RegionXCPT
    {
    }
    public class RegionT : RegionXCPT
    {
       
    }
    public class RegionP : RegionXCPT
    {
    }
    /// <summary>
    ///Отметка о регистрации в территориальном органе
    /// </summary>
    public class RegistrationAuthorityMark : BaseXmlExhangeClass
    {
        /// <summary>
        ///Наименование учреждения, осуществляющего регистрацию
        /// </summary>
        [XmlElement("RegistrationAuthorityName")]
        public string RegistrationAuthorityName
        {
            // RegistrationAuthorityMark stores its date through the string/DateTime? pair, unlike
            // RegistrationCard and RegistrationData, which keep their dates as raw text.
            get { return _registrationAuthorityName; }
            set { _registrationAuthorityName = value; }
        }
        private string _registrationAuthorityName = null;

        /// <summary>
        ///Дата выдачи
        /// </summary>
        [XmlElement("RegistrationAuthorityDate")]
        public string RegistrationAuthorityDateString
        {
            // The XML form of the registration date; it shares _registrationAuthorityDate with the
            // XmlIgnore typed property below.
            get { return ConvertDateToString(_registrationAuthorityDate); }
            set { _registrationAuthorityDate = ConvertStringToDate(value); }
        }
        /// <summary>
        ///Дата выдачи
        /// </summary>
        [XmlIgnore]
        public DateTime? RegistrationAuthorityDate
        {
            get { return _registrationAuthorityDate; }
            set { _registrationAuthorityDate = value; }
        }
        private DateTime? _registrationAuthorityDate = null;

        /// <summary>
        ///	Порядковый регистрационный номер из Журнала регистраций учреждения
        /// </summary>
        [XmlElement("RegistrationAuthorityNumber")]
        public string RegistrationAuthorityNumber
        {
            get { return _registrationAuthorityNumber; }
            set { _registrationAuthorityNumber = value; }
        }
        private string _registrationAuthorityNumber = null;

        
        
        /// <summary>
        ///Фамилия, имя и отчество лица с правами собственности / землепользования
        /// </summary>
        [XmlElement("OwnerName")]
        public List<LegalOrNaturalPerson> OwnerName
        {
            // Despite the singular name, this is a list written as repeated "OwnerName" elements,
            // each holding a LegalOrNaturalPerson.
            get { return _ownerName; }
            set { _ownerName = value; }
        }
        private List<LegalOrNaturalPerson> _ownerName = null;
    }

    /// <summary>
    /// Отметка о регистрации в нотариальном порядке
    /// </summary>
    public class RegistrationCard : BaseXmlExhangeClass
    {
        /// <summary>
        ///Книга
        /// </summary>
        [XmlElement("BookNumber")]
        public string BookNumber
        {
            get { return _bookNumber; }
            set { _bookNumber = value; }
        }
        private string _bookNumber = null;
        /// <summary>
        ///Дата выдачи
        /// </summary>
        [XmlElement("IssuanceDate")]
        public string IssuanceDate
        {
            // The issuance date is kept as raw text with no conversion, so it is written back
            // exactly as it was read.
            get { return _issuanceDate; }
            set { _issuanceDate = value; }
        }
        private string _issuanceDate = null;
    }

    /// <summary>
    /// Отметка о регистрации в нотариальном порядке
    /// </summary>
    public class RegistrationData : BaseXmlExhangeClass
    {
        /// <summary>
        ///Учреждение, осуществляющее регистрацию
        /// </summary>
        [XmlElement("RegistrationAuthority")]
        public string RegistrationAuthority
        {
            get { return _registrationAuthority; }
            set { _registrationAuthority = value; }
        }
        private string _registrationAuthority = null;
        /// <summary>
        ///Книга
        /// </summary>
        [XmlElement("BookNumber")]
        public string BookNumber
        {
            get { return _bookNumber; }
            set { _bookNumber = value; }
        }
        private string _bookNumber = null;
        /// <summary>
        ///Дата регистрации
        /// </summary>
        [XmlElement("RegistrationDate")]
        public string RegistrationDate
        {
            // Like RegistrationCard, this date is a plain string with no conversion and no typed
            // DateTime? twin.
            get { return _registrationDate; }
            set { _registrationDate = value; }
        }
        private string _registrationDate = null;
    }

    //Блок информации о переходе прав
    public class RegistrationInfo : BaseXmlExhangeClass
    {
        //Значение:
        //Аренда
        //Сервитут
        //Строительство
        //Суперфиций
        //ФО
        //Доверительное управление
        //Управление погашено
        //Суперфиций (учреждение)
        // The field is very important for calculating areas of property (for land)

        //Название и код организации
        //Example:<PrivilegeName Name="Суперфіцій" Code="04.01">Строительство</PrivilegeName>
        [XmlElement("RegName")]
        public string RegName
        {
            // Holds the right type as free text; nothing in this class checks it against a list of
            // allowed values.
            get { return _regName; }
            set { _regName = value; }
        }
        private string _regName = null;

        //Дата получения
        [XmlElement("RegistrationDate")]
        public string RegistrationDateString
        {
            // The XML form of the date, shared with RegistrationDate and RegistrationDateIn4String
            // through _registrationDate.
            get { return ConvertDateToString(_registrationDate); }
            set { _registrationDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public string RegistrationDateIn4String
        {
            // Read-only text-output form of the same date. Assigning RegistrationDate or
            // RegistrationDateString changes what it returns.
            get { return ConvertDateToIn4String(_registrationDate); }
        }
        [XmlIgnore]
        public DateTime? RegistrationDate
        {
            get { return _registrationDate; }
            set { _registrationDate = value; }
        }
        private DateTime? _registrationDate = null;
    }


    public class RegistrationPersonInfo : BaseXmlExhangeClass
    {
        [XmlElement("SignedByName")]
        public List<FullNameType> SignedByName
        {
            // Repeated "SignedByName" elements without a wrapper. This list is the only source for
            // SignedByFullName.
            get { return _signedByName; }
            set { _signedByName = value; }
        }
        private List<FullNameType> _signedByName = null;
        [XmlIgnore]
        public string SignedByFullName
        {
            get
            {
                // Joins the FullName of each signer with "|" between them. Example: "A B" and "C
                // D" give "A B|C D". A null or empty list gives an empty string.
                string result = "";
                if (_signedByName != null)
                {
                    foreach (FullNameType name in _signedByName)
                    {
                        // The separator depends on the text built so far, not on the position in
                        // the list. An empty or null FullName in first place therefore adds no
                        // separator: "" followed by "C" gives "C". A null entry in the list itself
                        // throws a NullReferenceException at name.FullName.
                        if (result.Length > 0)
                        {
                            result += "|";
                        }
                        
                        result += name.FullName;
                    }
                }
                return result; 
            }
            // Any assigned value is discarded, so the property always reflects SignedByName.
            set
            {
            }
        }


        [XmlElement("SignedByPosition")]
        public List<string> SignedByPosition
        {
            get { return _signedByPosition; }
            set { _signedByPosition = value; }
        }
        private List<string> _signedByPosition = null;



        [XmlElement("RegisteredBy")]
        public FullNameType RegisteredBy
        {
            get { return _registeredBy; }
            set { _registeredBy = value; }
        }
        private FullNameType _registeredBy = null;


        [XmlIgnore]
        public string RegisteredByName
        {
            get
            { 
                // Returns null when no RegisteredBy object exists, the same pattern as
                // RegionalContacts.
                if (this._registeredBy == null)
                {
                    return null;
                }
                else
                {
                    return this._registeredBy.FullName;
                }
            }
            set
            {
                // Creates the FullNameType on first assignment, even for a null value, so
                // RegisteredBy becomes non-null afterwards.
                if (this._registeredBy == null)
                {
                    this._registeredBy = new FullNameType();
                }
                this._registeredBy.FullName = value;
            }
        }

        [XmlElement("RegisteredByPosition")]
        public string RegisteredByPosition
        {
            get { return _registeredByPosition; }
            set { _registeredByPosition = value; }
        }
        private string _registeredByPosition = null;

    }



    public class Rent : BaseXmlExhangeClass
    {
        //Кошти
        [XmlElement("MoneyRent", typeof(MoneyPaymentType))]
        public MoneyPaymentType MoneyRent
        {
            // MoneyRent and OtherRent are independent properties. Nothing here forces exactly one
            // to be set, and a null property is left out of the output.
            get { return _moneyRent; }
            set { _moneyRent = value; }
        }
        private MoneyPaymentType _moneyRent = null;

        //Иное
        [XmlElement("OtherRent", typeof(OtherPaymentType))]
        public OtherPaymentType OtherRent
        {
            get { return _otherRent; }
            set { _otherRent = value; }
        }
        private OtherPaymentType _otherRent = null;

    }

    /// Report
    public class Report : BaseXmlExhangeClass
    {
        [XmlElement("Number")]
        public string Number
        {
            // Number and Year are kept as plain strings, so any text read from the XML is accepted
            // and written back unchanged.
            get { return _number; }
            set { _number = value; }
        }
        private string _number = null;
        [XmlElement("Year")]
        public string Year
        {
            get { return _year; }
            set { _year = value; }
        }
        private string _year = null;

    }

    /// <summary>
    /// Ограничения прав
    /// </summary>
    public class RestrictionEntitlement : BaseXmlExhangeClass
    {
        //Тип документа, в соответствии с которым установлено обмеження прав
        [XmlElement("DocumentType")]
        public string DocumentType
        {
            // The raw code that GetDocumentTypeInDictionary looks up in the
            // RestrictionEntitlementTypeDictionary.
            get { return _documentType; }
            set { _documentType = value; }
        }
        private string _documentType = null;
        //Возвращает тип документа, в соответствии с которым установлено обмеження прав
        public XmlDictionaryItem GetDocumentTypeInDictionary()
        {
            // Loads the dictionary once per instance and retries on the next call while it is not
            // found. The lookup always uses GetItem, with no title-only check as in Passport.
            if (_dictionaryOfRestrictionEntitlementType == null)
            {
                _dictionaryOfRestrictionEntitlementType = XmlCheckingSet.GetXmlDictionaryByName(_dictionaryOfRestrictionEntitlementTypeName);
            }

            if (_dictionaryOfRestrictionEntitlementType != null)
            {
                return _dictionaryOfRestrictionEntitlementType.GetItem(_documentType);
            }

            return null;
        }

        private static readonly string _dictionaryOfRestrictionEntitlementTypeName = "RestrictionEntitlementTypeDictionary";
        private XmlDictionary _dictionaryOfRestrictionEntitlementType = null;
        private XmlDictionaryItem _documentTypeByDictionary = null;

        //Название документа, в соответствии с которым установлено обмеження прав	1 ... 1
        //Назва документа, відповідно до якого встановлено обмеження
        [XmlElement("DocumentName")]
        public string DocumentName
        {
            get { return _documentName; }
            set { _documentName = value; }
        }
        private string _documentName = null;

        //Дата документа, в соответствии с которым установлено обмеження прав
        [XmlElement("DocumentDate")]
        public string DocumentDateString
        {
            // The XML form of the document date. It shares _documentDate with the typed and
            // text-output properties that follow.
            get { return ConvertDateToString(_documentDate); }
            set { _documentDate = ConvertStringToDate(value); }
        }
        [XmlIgnore]
        public string DocumentDateIn4String
        {
            get { return ConvertDateToIn4String(_documentDate); }
        }
        [XmlIgnore]
        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { _documentDate = value; }
        }
        private DateTime? _documentDate = null;

        //Инфрмация о субьекте ограничевающем права (Фіз. особа)
        [XmlElement("NaturalPerson")]
        public NaturalPersonInfo NaturalPerson
        {
            // NaturalPerson and LegalEntity are separate elements; nothing in this class ensures
            // that only one of them is filled.
            get { return _naturalPerson; }
            set { _naturalPerson = value; }
        }
        private NaturalPersonInfo _naturalPerson = null;

        //Инфрмация о субьекте ограничевающем права (орган выдавший документ, в соответствии с которым установлено обмеження права)
        [XmlElement("LegalEntity")]
        public LegalEntityInfo LegalEntity
        {
            get { return _legalEntity; }
            set { _legalEntity = value; }
        }
        private LegalEntityInfo _legalEntity = null;
    }

}
