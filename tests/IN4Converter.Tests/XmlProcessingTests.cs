/*
 * Each test loads the valid exchange file, edits it in memory with LINQ to XML and XPath, and
 * checks it with XmlData the way the program does. That means LoadData on a reader, then
 * CheckData, which returns a ListError. Check turns an edited XDocument into UTF-8 bytes behind a
 * StreamReader, so edited documents go through the same loading path as the file on disk. At fails
 * the test when an XPath matches nothing, and Describe flattens the errors into assertion
 * messages. Every test reloads the file, so one case's edits never reach another.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using RALTAZO.DataProcessing;
using Xunit;
using XmlProcessing;

namespace IN4Converter.Tests
{
    /// <summary>
    /// 007 XmlProcessing: checking a cadastral exchange XML file through XmlData, as the program does
    /// (LoadData, then CheckData), against the embedded XSD, XmlProcessingConfig, XmlCheckingSet and
    /// dictionaries. Data/Xml/valid_exchange.xml is a complete file in SC63 region X: quarter 001 of
    /// zone 79 (Kyiv), parcel 0012 of 0.2 ha with one land, its points and polylines, two co-owners.
    /// Every other case is that file with one fault put in.
    /// </summary>
    public class XmlProcessingTests
    {
        /// <summary>
        /// XPathSelectElement returns the first match, so every edit built on this path hits the
        /// first ParcelInfo. Expected error locations are compared with strings built from it,
        /// which assumes the checker reports paths without positional indexes, such as
        /// ProprietorInfo and not ProprietorInfo[2].
        /// </summary>
        const string Parcel = "//UkrainianCadastralExchangeFile/InfoPart/CadastralZoneInfo/CadastralQuarters/CadastralQuarterInfo/Parcels/ParcelInfo";

        /// <summary>
        /// The path is resolved against the test assembly's base directory, so the data file must
        /// be copied to the output folder under Data/Xml.
        /// </summary>
        static string ValidPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Xml", "valid_exchange.xml"); }
        }

        /// <summary>
        /// The edited document is re-serialised and re-read rather than handed over as an
        /// XDocument, so it is checked from a reader just like a file.
        /// </summary>
        internal static ListError Check(XDocument document)
        {
            XmlData data = new XmlData();
            using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(document.ToString()))))
            {
                // A false result from LoadData fails here with the loading report as the message,
                // which keeps load failures apart from check findings.
                Assert.True(data.LoadData(reader, null), data.ReportDataLoading);
            }
            return data.CheckData(null);
        }

        /// <summary>
        /// Failing on a missing element stops an outdated XPath from silently leaving the file
        /// unchanged, which would make a fault case test nothing.
        /// </summary>
        static XElement At(XDocument document, string xpath)
        {
            XElement element = document.XPathSelectElement(xpath);
            Assert.NotNull(element);
            return element;
        }

        /// <summary>
        /// Produces one line per error, giving category, location, description and full
        /// description; it is used only as assertion text.
        /// </summary>
        static string Describe(ListError errors)
        {
            return string.Join("\n", errors.Errors.Select(e => e.Category + " " + e.Location + ": " + e.Description + " " + e.FullDescription));
        }

        [Fact]
        public void ValidFile_ChecksWithoutErrors()
        {
            // This case reads the file straight from disk instead of through Check, so the
            // untouched bytes are loaded too.
            XmlData data = new XmlData();
            using (StreamReader reader = new StreamReader(ValidPath))
            {
                Assert.True(data.LoadData(reader, null), data.ReportDataLoading);
            }
            ListError errors = data.CheckData(null);

            // Asserting the count with Describe as the message lists every unexpected error when
            // this fails.
            Assert.True(errors.Errors.Count == 0, Describe(errors));

            // co-owners' shares given as a percent and as a fraction that make one whole
            XDocument document = XDocument.Load(ValidPath);
            // The first owner's part becomes 4.35 percent and the second's becomes 9565/10000,
            // which is 95.65 percent. Since 4.35 + 95.65 = 100, the share check must accept a
            // percent and a fraction together when they make one whole.
            At(document, Parcel + "/Proprietors/ProprietorInfo[1]/ParcelPart").ReplaceNodes(new XElement("Percent", "4.35"));
            At(document, Parcel + "/Proprietors/ProprietorInfo[2]/ParcelPart/Part/Numerator").Value = "9565";
            At(document, Parcel + "/Proprietors/ProprietorInfo[2]/ParcelPart/Part/Denominator").Value = "10000";
            errors = Check(document);
            Assert.True(errors.Errors.Count == 0, Describe(errors));
        }

        [Fact]
        public void FileWithFaults_GetsExactlyThoseErrors()
        {
            // The four faults target different checks, so asserting exactly four errors also
            // proves that none of them causes extra errors elsewhere.
            XDocument document = XDocument.Load(ValidPath);
            // schema: an element the XSD does not declare
            At(document, Parcel + "/ParcelLocationInfo/Region").AddAfterSelf(new XElement("Area", "2"));
            // a control point referring to a point that is not in PointInfo
            At(document, "//UkrainianCadastralExchangeFile/InfoPart/MetricInfo/Polyline").AddAfterSelf(
                new XElement("ControlPoint", new XElement("P", "99")));
            // a purpose code missing from PurposeDictionary
            At(document, Parcel + "/CategoryPurposeInfo/Purpose").Value = "02.99";
            // a quarter number longer than its 3 digits
            At(document, "//CadastralQuarterInfo/CadastralQuarterNumber").Value = "0001";

            ListError errors = Check(document);

            Assert.True(errors.Errors.Count == 4, Describe(errors));
            // The schema error is located at the inserted element itself, i.e. the Parcel path
            // plus the new Area element.
            Assert.Single(errors.Errors, e => e.Category == ErrorCategory.FileStructureError && e.Location == Parcel + "/ParcelLocationInfo/Area");
            // Matching on the path ending and on "99" in the description ties this error to the
            // added control point and not to an existing one.
            Assert.Single(errors.Errors, e => e.Category == ErrorCategory.GeometryError && e.Location.EndsWith("/MetricInfo/ControlPoint/P") && e.Description.Contains("99"));
            // Only the location and the dictionary's name are required here; the category of this
            // error is not asserted.
            Assert.Single(errors.Errors, e => e.Location == Parcel + "/CategoryPurposeInfo/Purpose" && e.Description.Contains("PurposeDictionary"));
            Assert.Single(errors.Errors, e => e.Category == ErrorCategory.CadastralNumberError && e.Location.EndsWith("/CadastralQuarterNumber"));
        }

        /// <summary>
        /// One fault for each rule of XmlCheckingSet.xml: the fault is reported by that rule, at the
        /// element it names.
        /// </summary>
        [Theory]
        [InlineData("CheckPolylineAndPointGeometryRule")]
        [InlineData("CheckAttributeLengthRule")]
        [InlineData("CheckAlphabetRule")]
        [InlineData("CheckObjectRequiredRule")]
        [InlineData("CheckGeometryCorrectnessRule")]
        [InlineData("CheckObjectAreaRule")]
        [InlineData("CheckObjectPerimeterRule")]
        [InlineData("CheckObjectAreaBalanceRule")]
        [InlineData("CheckProprietorPartRule")]
        [InlineData("ConditionElementValue+ConditionElementMandatory")]
        [InlineData("ConditionOr")]
        [InlineData("ConditionAnd")]
        [InlineData("ConditionEqualElements")]
        [InlineData("ConditionGeometry")]
        public void Rule_ReportsItsFault(string rule)
        {
            XDocument document = XDocument.Load(ValidPath);
            string location;
            string text;
            // Each case sets the location and the text that some reported error must carry. An
            // empty text matches any message, because Contains("") is true, so only the location
            // counts there.
            switch (rule)
            {
                case "CheckPolylineAndPointGeometryRule":
                    // point 6 twice in a row in the quarter's polyline
                    At(document, "//PL[ULID='5']/Points/P[2]").AddAfterSelf(new XElement("P", "6"));
                    // The expected location has no PL index, in line with the index-free paths
                    // used elsewhere.
                    location = "//UkrainianCadastralExchangeFile/InfoPart/MetricInfo/Polyline/PL/Points/P";
                    text = "UIDP = 6 дублюється";
                    break;
                case "CheckAttributeLengthRule":
                    // "12" has two characters; the expected message quotes the required length of
                    // 4.
                    At(document, Parcel + "/ParcelMetricInfo/ParcelID").Value = "12";
                    location = Parcel + "/ParcelMetricInfo/ParcelID";
                    text = "4 знаків";
                    break;
                case "CheckAlphabetRule":
                    // Latin letters in a name field. The message is expected to quote the first
                    // offending letter; the // axis finds LastName at any depth under the second
                    // owner.
                    At(document, Parcel + "/Proprietors/ProprietorInfo[2]//LastName").Value = "Shevchenko";
                    location = Parcel + "/Proprietors/ProprietorInfo/Authentication/NaturalPerson/FullName/LastName";
                    text = "\"S\"";
                    break;
                case "CheckObjectRequiredRule":
                    // Removing the parcel's boundary is reported at the parcel element itself.
                    At(document, Parcel + "/ParcelMetricInfo/Externals").Remove();
                    location = Parcel;
                    text = "Не вказано межу земельної ділянки";
                    break;
                case "CheckGeometryCorrectnessRule":
                    // points 2 and 3 swapped: the parcel's ring crosses itself
                    At(document, "//Point[UIDP='2']/Y").Value = "4312050.00";
                    At(document, "//Point[UIDP='3']/Y").Value = "4312000.00";
                    location = Parcel + "/ParcelMetricInfo/Externals";
                    text = "";
                    break;
                case "CheckObjectAreaRule":
                    // The declared size no longer matches the 0.2 ha parcel, and the message must
                    // quote that area as 0.2000 with its unit.
                    At(document, Parcel + "/ParcelMetricInfo/Area/Size").Value = "0.2500";
                    location = Parcel + "/ParcelMetricInfo/Area/Size";
                    text = "0.2000га";
                    break;
                case "CheckObjectPerimeterRule":
                    // The declared 170.00 m no longer matches the land's perimeter, and the
                    // message is expected to quote 180.00 m.
                    At(document, Parcel + "/LandsParcel/LandParcelInfo/MetricInfo/Perimeter").Value = "170.00";
                    location = Parcel + "/LandsParcel/LandParcelInfo/MetricInfo/Perimeter";
                    text = "180.00м";
                    break;
                case "CheckObjectAreaBalanceRule":
                    // the land takes the quarter's boundary, 6 ha, in a parcel of 0.2 ha
                    At(document, Parcel + "/LandsParcel/LandParcelInfo/MetricInfo/Externals").ReplaceWith(
                        new XElement(At(document, "//CadastralQuarterInfo/Externals")));
                    location = Parcel + "/ParcelMetricInfo/Area/Size";
                    text = "Сума площ угідь більша";
                    break;
                case "CheckProprietorPartRule":
                    // Changing the denominator makes the owners' parts no longer sum to one; the
                    // message is expected to give their sum as 5/6.
                    At(document, Parcel + "/Proprietors/ProprietorInfo[2]/ParcelPart/Part/Denominator").Value = "3";
                    location = Parcel;
                    text = "5/6";
                    break;
                case "ConditionElementValue+ConditionElementMandatory":
                    // private ownership (code 100) with no owners
                    At(document, Parcel + "/Proprietors").Remove();
                    location = Parcel;
                    text = "не вказано власників";
                    break;
                case "ConditionOr":
                    // Authentication is left with no person of either kind, which is what the OR
                    // condition rejects.
                    At(document, Parcel + "/Proprietors/ProprietorInfo[1]/Authentication/NaturalPerson").Remove();
                    location = Parcel + "/Proprietors/ProprietorInfo/Authentication";
                    text = "фізичну або юридичну особу";
                    break;
                case "ConditionAnd":
                    At(document, Parcel + "/CategoryPurposeInfo/Category").Remove();
                    location = Parcel + "/CategoryPurposeInfo";
                    text = "категорію земель";
                    break;
                case "ConditionEqualElements":
                    // The land's unit of area is changed so that it differs, and the error is
                    // expected at LandParcelInfo.
                    At(document, Parcel + "/LandsParcel/LandParcelInfo/MetricInfo/Area/MeasurementUnit").Value = "кв.м";
                    location = Parcel + "/LandsParcel/LandParcelInfo";
                    text = "Одиниці виміру площі угіддя";
                    break;
                case "ConditionGeometry":
                    // the quarter's corner 7 moved onto the parcel: the parcel now crosses its border
                    At(document, "//Point[UIDP='7']/X").Value = "5455020.00";
                    At(document, "//Point[UIDP='7']/Y").Value = "4312025.00";
                    location = Parcel;
                    text = "виходить за межі кадастрового кварталу";
                    break;
                default:
                    // An InlineData value with no case here throws instead of passing without
                    // checking anything.
                    throw new ArgumentException(rule);
            }

            ListError errors = Check(document);

            // Any is used rather than Single because other checks may also react to the fault. The
            // text is searched in both descriptions joined together, so the phrase may sit in
            // either.
            Assert.True(errors.Errors.Any(e => e.Location == location && (e.Description + " " + e.FullDescription).Contains(text)),
                rule + ": no error at " + location + " with \"" + text + "\" among:\n" + Describe(errors));
        }
    }
}
