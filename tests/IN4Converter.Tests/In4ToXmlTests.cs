/*
 * End-to-end tests of IN4-to-XML and XML-to-IN4 conversion. ConvertIn4 loads and checks IN4 text,
 * then fills a new exchange document through the mapping model. ConvertXmlToIn4 deserializes an
 * exchange document and writes it out as IN4 text. The tests convert the bundled samples each way
 * and back, swap the coordinate system field, repeat a ring's first point, and probe mapping
 * branches by XPath. WalkBoundary and PointNames turn a boundary's line references into ordered
 * point names, so rings can be compared as plain sequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using In4ToXmlProcessing;
using IN4Processing;
using RALTAZO.DataProcessing;
using Xunit;
using XmlProcessing;

namespace IN4Converter.Tests
{
    /// <summary>
    /// 006 In4ToXmlProcessing: IN4 to XML through In4ToXmlModel.BaseIn4ToXmlModel.LoadIn4DataToXmlDocument
    /// (as Element.ConvertIn4ToXml does it), XML to IN4 through UkrainianCadastralExchangeFile.ConverToIn4
    /// and In4Data.LoadData (as Element.ConvertXmlToIn4 does it), on Data/In4/sample.in4 and
    /// Data/Xml/valid_exchange.xml, then the branches of the embedded In4ToXmlModel.xml mapping.
    /// </summary>
    public class In4ToXmlTests
    {
        /// <summary>
        /// XPath to the parcel elements. At and XPathSelectElement take the first match.
        /// </summary>
        const string Parcel = "//UkrainianCadastralExchangeFile/InfoPart/CadastralZoneInfo/CadastralQuarters/CadastralQuarterInfo/Parcels/ParcelInfo";

        static string In4SampleText
        {
            // The file is re-read on every access and decoded with code page 1251. Tests edit the
            // returned string with Replace, never the file itself.
            get { return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "In4", "sample.in4"), Encoding.GetEncoding(1251)); }
        }

        static string XmlSamplePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Xml", "valid_exchange.xml"); }
        }

        // Element.ConvertIn4ToXml: a loaded In4Data, 007's CreateNewXML(false), then LoadIn4DataToXmlDocument.
        static XDocument ConvertIn4(string in4Text, string allowedErrorCategory = null)
        {
            In4Data in4Data = new In4Data();
            // LoadData returns false on failure, and the loading report then becomes the assertion
            // message.
            Assert.True(in4Data.LoadData(in4Text, false, null), in4Data.ReportIn4DataLoading);
            // Only errors of the named category are let through, compared by the category's name.
            // With null, the comparison never matches, so every check error fails the test.
            List<In4Error> errors = in4Data.CheckData(null).Errors.Cast<In4Error>().Where(e => e.Category.ToString() != allowedErrorCategory).ToList();
            Assert.True(errors.Count == 0, in4Text + "\n" + string.Join("\n", errors.Select(e => e.Type + " " + e.Category + " L" + e.LineNumber + ":" + e.Position + " " + e.Description)));
            // The mapping model is static. If it failed to load, its loading report explains why.
            Assert.True(In4ToXmlModel.IsIn4ToXmlModelLoaded, In4ToXmlModel.ReportIn4ToXmlModelLoading.ToString());

            XmlProcessing.XmlProcessing xmlProcessing = new XmlProcessing.XmlProcessing();
            xmlProcessing.SetCurrentSchemaSets((XSDItem)null);
            XDocument xmlDocument = xmlProcessing.CreateNewXML(false);
            Assert.NotNull(xmlDocument);
            string report = "";
            // The report is filled by ref and shown if the conversion returns false.
            Assert.True(In4ToXmlModel.BaseIn4ToXmlModel.LoadIn4DataToXmlDocument(in4Data, xmlDocument, xmlProcessing.SchemaSet, ref report, null), report);
            return xmlDocument;
        }

        // Element.ConvertXmlToIn4: the XML read into 007's classes and written as IN4 text; report holds what the writing reported.
        static string ConvertXmlToIn4(XDocument xml, out StringBuilder report)
        {
            // PostLoading must succeed on the deserialized object before ConverToIn4 is called.
            // Its report is shown if it fails.
            UkrainianCadastralExchangeFile exchangeFile = (UkrainianCadastralExchangeFile)new XmlSerializer(typeof(UkrainianCadastralExchangeFile)).Deserialize(xml.CreateReader());
            StringBuilder xmlReport = new StringBuilder();
            Assert.True(exchangeFile.PostLoading(ref xmlReport), xmlReport.ToString());
            report = new StringBuilder();
            // The IN4 text is returned. Whatever the writer put into report is left to the caller,
            // which either asserts that it is empty or discards it.
            return exchangeFile.ConverToIn4(null, ref report);
        }

        static XElement At(XContainer container, string xpath)
        {
            // A missing element fails the test with the XPath as the message, so the failing path
            // is named.
            XElement element = container.XPathSelectElement(xpath);
            Assert.True(element != null, xpath);
            return element;
        }

        // The point ids a Boundary walks through its Lines (PL points, reversed when FP/TP say so).
        static List<int> WalkBoundary(XDocument xml, XElement boundary)
        {
            List<int> walk = new List<int>();
            foreach (XElement line in boundary.XPathSelectElements("Lines/Line"))
            {
                // Each Line refers to one PL by ULID. Single throws if no PL, or more than one,
                // has that ULID.
                XElement pl = xml.XPathSelectElements("//MetricInfo/Polyline/PL").Single(p => p.Element("ULID").Value == line.Element("ULID").Value);
                List<int> points = pl.XPathSelectElements("Points/P").Select(p => int.Parse(p.Value)).ToList();
                // A line whose FP equals its PL's last point is walked backwards, so its points
                // are reversed to start at FP.
                if (line.Element("FP") != null && int.Parse(line.Element("FP").Value) == points.Last())
                {
                    points.Reverse();
                }
                if (walk.Count > 0)
                {
                    Assert.Equal(walk.Last(), points[0]);
                    points.RemoveAt(0);
                }
                walk.AddRange(points);
            }
            return walk;
        }

        static List<string> PointNames(XDocument xml, IEnumerable<int> uidps)
        {
            // Maps each UIDP to its Point's PN. At fails the test on an id that has no point.
            return uidps.Select(id => At(xml, "//MetricInfo/PointInfo/Point[UIDP='" + id + "']/PN").Value).ToList();
        }

        [Fact]
        public void In4Sample_ConvertsToXmlThatChecksCleanAndHoldsTheParcel()
        {
            XDocument xml = ConvertIn4(In4SampleText);

            ListError errors = XmlProcessingTests.Check(xml);
            Assert.True(errors.Errors.Count == 0, string.Join("\n", errors.Errors.Select(e => e.Category + " " + e.Location + ": " + e.Description)));

            Assert.Equal("0045", At(xml, Parcel + "/ParcelMetricInfo/ParcelID").Value);
            Assert.Equal("0.2", At(xml, Parcel + "/ParcelMetricInfo/Area/Size").Value);
            XElement boundary = At(xml, Parcel + "/ParcelMetricInfo/Externals/Boundary");
            Assert.Equal("true", At(boundary, "Closed").Value);
            // The walk closes on its starting point, so "1" appears at both ends.
            Assert.Equal(new[] { "1", "2", "5", "3", "4", "6", "1" }, PointNames(xml, WalkBoundary(xml, boundary)));
            // The parcel's six points plus the zone ring's four (7 to 10) make ten.
            Assert.Equal(10, xml.XPathSelectElements("//MetricInfo/PointInfo/Point").Count());
        }

        [Fact]
        public void XmlSample_ConvertsToIn4ThatLoadsAndChecksWithTheSamePoints()
        {
            XDocument xml = XDocument.Load(XmlSamplePath);
            StringBuilder in4Report;
            string in4Text = ConvertXmlToIn4(xml, out in4Report);
            // The XML-to-IN4 writer must report nothing for a valid sample.
            Assert.True(in4Report.Length == 0, in4Report.ToString());

            In4Data in4Data = new In4Data();
            Assert.True(in4Data.LoadData(in4Text, false, null), in4Data.ReportIn4DataLoading);

            // Both sides are reduced to "name x y" strings and sorted, so only the set of points
            // is compared, not their order.
            var xmlPoints = xml.XPathSelectElements("//MetricInfo/PointInfo/Point")
                .Select(p => p.Element("PN").Value + " " + double.Parse(p.Element("X").Value, System.Globalization.CultureInfo.InvariantCulture) + " " + double.Parse(p.Element("Y").Value, System.Globalization.CultureInfo.InvariantCulture))
                .OrderBy(s => s).ToList();
            var in4Points = in4Data.ListPoints
                .Select(p => p.GetAttributeValue("NP") + " " + p.GetAttributeValue("X") + " " + p.GetAttributeValue("Y"))
                .OrderBy(s => s).ToList();
            Assert.Equal(xmlPoints, in4Points);
            In4DataObject parcel = in4Data.GetListAllObjectsByName("SR").Single();
            Assert.Equal(new[] { "8000000000:79:001:0012" }, in4Data.GetListCadastralNumbers());
            // AS keeps the stored 0.2, while GetArea computes 2000.0 from the geometry, which is
            // 0.2 ha in square metres.
            Assert.Equal(0.2, (double)parcel.GetAttributeValue("AS"), 6);
            Assert.Equal(2000.0, parcel.GetArea(), 6);
            // NM holds several owners joined by "|", and the conversion keeps both of them in
            // order.
            Assert.Equal("Шевченко Тарас Григорович|Шевченко Ганна Петрівна", parcel.GetAttribute("NM").In4Data.GetStringValue());
            Assert.Equal("02.01", ((In4DictionaryItem)parcel.GetAttributeValue("CV")).Key);
            Assert.Equal("002.01", ((In4DictionaryItem)in4Data.GetListAllObjectsByName("CL").Single().GetAttributeValue("CN")).Key);
        }

        [Fact]
        public void In4Sample_BackFromItsXml_HasTheSameParcelLandAndNeighbourAttributes()
        {
            XDocument xml = ConvertIn4(In4SampleText);
            string back = ConvertXmlToIn4(xml, out _);
            In4Data original = new In4Data(), returned = new In4Data();
            // Both texts must load. The original serves as the reference, and the returned text is
            // checked on its own.
            Assert.True(original.LoadData(In4SampleText, false, null) && returned.LoadData(back, false, null));
            ListError errors = returned.CheckData(null);
            Assert.True(errors.Errors.Count == 0, back + "\n" + string.Join("\n", errors.Errors.Select(e => e.Description)));

            // CI is the land numbering; MP has no mapping (see In4ToXmlModel.xml); 007 ends each owner's CM text with ";"
            Func<In4DataAttribute, string> text = a => a.In4Data.Value is double ? ((double)a.In4Data.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) : a.In4Data.GetStringValue();
            foreach (string name in new[] { "SR", "CL", "NB" })
            {
                List<In4DataObject> objects = original.GetListAllObjectsByName(name), objectsBack = returned.GetListAllObjectsByName(name);
                Assert.Equal(objects.Count, objectsBack.Count);
                // Objects are paired by index, so the conversion must keep the order of SR, CL and
                // NB objects.
                for (int i = 0; i < objects.Count; i++)
                {
                    foreach (In4DataAttribute attribute in objects[i].ListAttributeData.Where(a => a.Name != "CI" && a.Name != "MP"))
                    {
                        // For CM, every value except "-" is expected to gain a trailing ";". For
                        // example, "a|-" is expected back as "a;|-".
                        string expected = attribute.Name == "CM" ? string.Join("|", text(attribute).Split('|').Select(v => v == "-" ? v : v + ";")) : text(attribute);
                        In4DataAttribute attributeBack = objectsBack[i].GetAttribute(attribute.Name);
                        Assert.True(attributeBack != null, name + " " + attribute.Name);
                        Assert.Equal(name + " " + attribute.Name + "=" + expected, name + " " + attribute.Name + "=" + text(attributeBack));
                    }
                }
            }
        }

        [Fact]
        public void EachCoordinateSystem_GetsOneElementWithField2_ChecksClean_AndComesBackAsTheSameCS()
        {
            // Each row holds the CS field value, the expected element name under CoordinateSystem,
            // and that element's expected text.
            foreach (string[] cs in new[] { new[] { "0,21", "SC42", "21" }, new[] { "1,27", "SC42_3", "27" }, new[] { "2,Х", "SC63", "" }, new[] { "3,МСК-32", "Local", "МСК-32" } })
            {
                // the IN4 rules accept only СК-63 region X for processing; the conversion goes on (as Конвертувати does)
                XDocument xml = ConvertIn4(In4SampleText.Replace("CS=\"2,Х\"", "CS=\"" + cs[0] + "\""), "CoordinateSystemError");
                XElement system = At(xml, "//MetricInfo/CoordinateSystem").Elements().Single();
                Assert.Equal(cs[1] + " " + cs[2], system.Name + " " + system.Value);
                // Only SC63 gets a child element, and its name is X. The other systems have none.
                Assert.Equal(cs[1] == "SC63" ? "X" : null, system.Elements().Select(e => e.Name.LocalName).SingleOrDefault());
                Assert.DoesNotContain(XmlProcessingTests.Check(xml).Errors, e => (e.Location + e.Description).Contains("CoordinateSystem"));
                // Converting back must reproduce the exact CS field.
                Assert.Contains("CS=\"" + cs[0] + "\"", ConvertXmlToIn4(xml, out _));
            }
        }

        [Fact]
        public void ClosedRing_GetsItsLines_WhetherOrNotTheFirstPointIsRepeated()
        {
            // the parcel ring of the sample does not repeat its first point; here it does
            string repeated = In4SampleText.Replace("N=6,NP=\"6\",X=5557000.00,Y=4312020.00,\r\nCL,", "N=6,NP=\"6\",X=5557000.00,Y=4312020.00,\r\nN=7,NP=\"1\",X=5557000.00,Y=4312000.00,\r\nCL,")
                .Replace("N=6,NP=\"6\",X=5557000.00,Y=4312020.00,\nCL,", "N=6,NP=\"6\",X=5557000.00,Y=4312020.00,\nN=7,NP=\"1\",X=5557000.00,Y=4312000.00,\nCL,");
            // Fails if neither Replace matched, which would leave both runs identical.
            Assert.NotEqual(In4SampleText, repeated);

            foreach (string text in new[] { In4SampleText, repeated })
            {
                XDocument xml = ConvertIn4(text);
                List<string> walk = PointNames(xml, WalkBoundary(xml, At(xml, Parcel + "/ParcelMetricInfo/Externals/Boundary")));
                // The walk is the same with or without the repeated point, so the repeat does not
                // become an extra vertex or a zero-length line.
                Assert.Equal(new[] { "1", "2", "5", "3", "4", "6", "1" }, walk);
                // the zone ring (4 points, not repeated) is one line around
                walk = PointNames(xml, WalkBoundary(xml, At(xml, "//CadastralZoneInfo/Externals/Boundary")));
                Assert.Equal(new[] { "7", "8", "9", "10", "7" }, walk);
            }
        }

        [Fact]
        public void MappingBranches_WriteTheMappedValues()
        {
            XDocument xml = ConvertIn4(In4SampleText);

            // IfCondition: "Земельна ділянка <number>" goes to CadastralNumber (then-entity, cut by its
            // SubString), any other description to AdditionalInfo (else-entity); the purpose section gives the category
            XElement[] adjacent = xml.XPathSelectElements(Parcel + "/AdjacentUnits/AdjacentUnitInfo").ToArray();
            // The sample has two adjacent units: the first with a free-text description, the
            // second with a parcel number.
            Assert.Equal(2, adjacent.Length);
            Assert.Null(adjacent[0].Element("CadastralNumber"));
            Assert.Equal("Землі загального користування (вулиця Садова)", At(adjacent[0], "AdditionalInfoBlock/AdditionalInfo").Value);
            Assert.Equal("8000000000:79:123:0044", At(adjacent[1], "CadastralNumber").Value);
            Assert.Null(adjacent[1].Element("AdditionalInfoBlock"));
            Assert.Equal("Землі житлової та громадської забудови", At(xml, Parcel + "/CategoryPurposeInfo/Category").Value);

            // SubString: SC "1230045" keeps its last 4 characters
            Assert.Equal("0045", At(xml, Parcel + "/ParcelMetricInfo/ParcelID").Value);

            // predefined value from the parent object: the quarter's SZ is the area unit of the parcel and of each land
            Assert.Equal("га", At(xml, Parcel + "/ParcelMetricInfo/Area/MeasurementUnit").Value);
            Assert.Equal(new[] { "га", "га" }, xml.XPathSelectElements(Parcel + "/LandsParcel/LandParcelInfo/MetricInfo/Area/MeasurementUnit").Select(e => e.Value));

            // dictionary value: the key as Purpose; enum values pick the elements
            Assert.Equal("02.01", At(xml, Parcel + "/CategoryPurposeInfo/Purpose").Value);
            Assert.NotNull(At(xml, "//MetricInfo/CoordinateSystem/SC63/X"));
            Assert.Single(At(xml, "//MetricInfo/CoordinateSystem").Elements());

            // multiple values: one ProprietorInfo per owner, each with its own share
            XElement[] owners = xml.XPathSelectElements(Parcel + "/Proprietors/ProprietorInfo").ToArray();
            Assert.Equal(2, owners.Length);
            // Owner last names must equal the "|"-separated values of the first quoted segment of
            // the sample's NM line, in order.
            Assert.Equal(In4SampleText.Split('\n').Single(l => l.StartsWith("NM=\"Петренко")).Split('"')[1].Split('|'),
                owners.Select(o => At(o, "Authentication/NaturalPerson/FullName/LastName").Value));
            Assert.Equal("100", At(xml, Parcel + "/OwnershipInfo/Code").Value);
            Assert.Equal("79", At(xml, "//CadastralZoneInfo/CadastralUnit/CadastralZone").Value);
            Assert.NotNull(At(xml, "//MetricInfo/HeightSystem/Baltic"));
            // Each of the two owners gets the share 1/2.
            Assert.All(owners, o => Assert.Equal("1/2", At(o, "ParcelPart/Part/Numerator").Value + "/" + At(o, "ParcelPart/Part/Denominator").Value));

            // the field that creates a polygon: one RestrictionInfo per LM code, also when LM holds that field alone
            string lm = "LM=\"08.01|07.02,П|С,5|6,15.06.2015|16.06.2015,77|80,1234567890|-,-|100 грн\"";
            Assert.Contains(lm, In4SampleText);
            XDocument shortLm = ConvertIn4(In4SampleText.Replace(lm, "LM=\"08.01|07.02\""));
            // The two LM codes come first, followed by 05.01 and 05.02. The short LM still yields
            // one RestrictionInfo per code.
            Assert.Equal(new[] { "08.01", "07.02", "05.01", "05.02" }, shortLm.XPathSelectElements(Parcel + "/Restrictions/RestrictionInfo/RestrictionCode").Select(e => e.Value));
        }
    }
}
