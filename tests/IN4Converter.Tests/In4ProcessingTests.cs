/*
 * Checks how In4Data reads IN4 text and validates it, in the same order the program uses: LoadData
 * first, then CheckData. Most cases take the valid windows-1251 sample and change one fragment of
 * it with Change. Load then parses and checks the result, and the test looks for the error, object
 * count, geometry value or coordinate system that the change should produce. Describe turns the
 * error list into the assertion message, so a failing case shows every error that was actually
 * reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IN4Processing;
using RALTAZO.DataProcessing;
using Xunit;

namespace IN4Converter.Tests
{
    /// <summary>
    /// 005 IN4Processing: reading and checking an IN4 file through In4Data, as the program does
    /// (LoadData, then CheckData). Data/In4/sample.in4 is a complete windows-1251 file: zone BR,
    /// quarter BL, parcel SR with two lands CL and two adjacent units NB.
    /// </summary>
    public class In4ProcessingTests
    {
        /// <summary>
        /// The path is built from the test's base directory, so the sample file has to be copied
        /// into the output under Data/In4.
        /// </summary>
        static string SamplePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "In4", "sample.in4"); }
        }

        static string SampleText
        {
            // Reading with code page 1251 keeps Cyrillic values such as owner names equal to the
            // literals used in the test cases.
            get { return File.ReadAllText(SamplePath, Encoding.GetEncoding(1251)); }
        }

        /// <summary>
        /// Here LoadData gets the text itself with false, while the first Fact passes a file path
        /// with true. A failed load stops the test, with ReportIn4DataLoading as the message. The
        /// check errors come back through out so the caller can still inspect the returned data.
        /// </summary>
        static In4Data Load(string text, out ListError errors)
        {
            In4Data data = new In4Data();
            Assert.True(data.LoadData(text, false, null), data.ReportIn4DataLoading);
            errors = data.CheckData(null);
            return data;
        }

        /// <summary>
        /// Writes one line per error, for example "Error FormatError L24:24 Очікується розмежовувач
        /// ','.", joined with newlines.
        /// </summary>
        static string Describe(ListError errors)
        {
            return string.Join("\n", errors.Errors.Cast<In4Error>().Select(e => e.Type + " " + e.Category + " L" + e.LineNumber + ":" + e.Position + " " + e.Description));
        }

        static string Change(string text, string oldValue, string newValue)
        {
            // If the fragment is missing, the test fails here instead of quietly checking the
            // unchanged sample; Replace also changes every occurrence, not only the first.
            Assert.Contains(oldValue, text);
            return text.Replace(oldValue, newValue);
        }

        [Fact]
        public void SampleFile_LoadsAndChecksWithoutErrors()
        {
            In4Data data = new In4Data();
            // This case loads from the file path rather than the text, and expects no errors at
            // all.
            Assert.True(data.LoadData(SamplePath, true, null), data.ReportIn4DataLoading);
            ListError errors = data.CheckData(null);

            Assert.True(data.IsIn4DataLoaded);
            Assert.True(errors.Errors.Count == 0, Describe(errors));
            Assert.Equal("BR", data.ListIn4ObjectData.Single().Name);
            Assert.Single(data.GetListAllObjectsByName("BL"));
            Assert.Equal(2, data.GetListAllObjectsByName("CL").Count);
            Assert.Equal(2, data.GetListAllObjectsByName("NB").Count);
            Assert.Equal(10, data.ListPoints.Count);
            // The sample has 10 named points and 8 polylines in total, across the zone, the
            // quarter, the parcel, its two lands and its two neighbours.
            Assert.Equal(8, data.Polylines.Count);

            In4DataObject parcel = data.GetListAllObjectsByName("SR").Single();
            Assert.Equal(6, parcel.GetListPoints().Count);
            // The parcel's 2000.0 matches its AS of 0.2000 ha, and is compared to 6 decimal
            // places, as is the perimeter of 180.0.
            Assert.Equal(2000.0, parcel.GetArea(), 6);
            Assert.Equal(180.0, parcel.GetPerimeter(), 6);
            Assert.Equal(new[] { "8000000000:79:123:0045" }, data.GetListCadastralNumbers());

            // The ref argument must be assigned before the call, so it starts empty.
            string projParam = "";
            Assert.Equal(CoordinateSystemType.SC63_X, data.GetCoordinateSystemType(ref projParam));
            Assert.Equal(4, data.GetProjection().ZoneNumber);
        }

        [Fact]
        public void Model_DictionariesLoadFromTxtXmlAndModelAndKnowTheirModel()
        {
            // ReportBaseModelLoading can be null, so an empty message is used in that case.
            Assert.True(In4Model.IsBaseModelLoaded, In4Model.ReportBaseModelLoading == null ? "" : In4Model.ReportBaseModelLoading.ToString());
            In4Dictionary koatuu = In4Model.BaseModel.GetDictionary("KOATUUDictionary");

            Assert.Same(In4Model.BaseModel, koatuu.GetModel());
            Assert.Equal("м.Київ", koatuu.GetItem("8000000000").Title);
            Assert.Equal("Рілля", In4Model.BaseModel.GetDictionary("LandDictionary").GetItem("001.01").Title);
            Assert.NotNull(In4Model.BaseModel.GetDictionary("PurposeDictionary").GetItem("02.01"));
        }

        [Theory]
        [InlineData("bad value", "AS=0.2000,", "AS=x0.2000,", 24, 10, ErrorCategory.AttributeError, "Очікується число.")]
        [InlineData("unknown code", "TD=\"002,", "QQ=\"002,", 22, 11, ErrorCategory.FormatError, "Невідомий код об'єкту або атрибуту.")]
        [InlineData("bad delimiter", "MS=0.10,", "MS=0.10;", 24, 24, ErrorCategory.FormatError, "Очікується розмежовувач ','.")]
        [InlineData("duplicate point", "N=1,NP=\"6\",X=5557000.00", "N=1,NP=\"6\",X=5557001.00", 39, 0, ErrorCategory.GeometryError, "Точка з іменем \"6\" уже задана в файлі з другими координатами.")]
        public void Parser_ReportsFormatErrorsAtTheirPlace(string name, string oldValue, string newValue, int line, int position, ErrorCategory category, string description)
        {
            ListError errors;
            Load(Change(SampleText, oldValue, newValue), out errors);

            // SingleOrDefault fails if two errors share the description, so each expected
            // description must occur exactly once. Null means the error was never reported, and
            // the full list is shown.
            In4Error error = errors.Errors.Cast<In4Error>().SingleOrDefault(e => e.Description == description);
            Assert.True(error != null, name + ":\n" + Describe(errors));
            Assert.Equal(line, error.LineNumber);
            Assert.Equal(position, error.Position);
            Assert.Equal(category, error.Category);
            Assert.Equal(ErrorType.Error, error.Type);
        }

        /// <summary>
        /// Each row breaks one rule and expects only a category and a fragment of the message,
        /// because the messages include values taken from the file. An empty newValue removes the
        /// attribute or the line entirely.
        /// </summary>
        [Theory]
        [InlineData("CheckAttributeRequiredRule", "SC=\"1230045\",", "", ErrorCategory.MissingAttribute, "відсутній обов'язковий атрибут \"SC\"")]
        [InlineData("CheckAttributeLengthRule", "SC=\"1230045\"", "SC=\"123045\"", ErrorCategory.CadastralNumberError, "должна быть 7")]
        [InlineData("CheckAttributeSubstringRule", "SC=\"1230045\"", "SC=\"1240045\"", ErrorCategory.CadastralNumberError, "значення повинно починатися з \"123\"")]
        [InlineData("CheckOneOfAttributeRequiredRule", "KF=\"1234567890|2345678901\",KU=\"-|-\",", "", ErrorCategory.MissingAttribute, "не має жодного з обов'язкових атрибутів \"KF\" або \"KU\"")]
        [InlineData("CheckFIORule", "Петренко Петро Петрович|", "Петренко П. П.|", ErrorCategory.AttributeError, "повинні записуватись повністю без скорочень")]
        [InlineData("CheckAlphabetRule", "Петренко Петро Петрович|", "Пeтренко Петро Петрович|", ErrorCategory.AttributeError, "Символ \"e\" не є допустимим")]
        [InlineData("CheckMultipleCountRule", "VP=\"1/2|1/2\"", "VP=\"1/1\"", ErrorCategory.AttributeError, "відрізняється від кількості значень")]
        [InlineData("CheckVPRule", "VP=\"1/2|1/2\"", "VP=\"1/2|1/3\"", ErrorCategory.AttributeError, "Сума часток співвласників у частках не дорівнює одиниці")]
        [InlineData("CheckObjectAreaRule", "AS=0.2000", "AS=0.3000", ErrorCategory.AreaError, "дорівнює 0.2000га, що відрізняється від площі")]
        [InlineData("CheckObjectPerimeterRule", "PL=140.00", "PL=150.00", ErrorCategory.PerimeterError, "дорівнює 140.0м, що відрізняється від периметру")]
        [InlineData("CheckObjectAreaBalanceRule", "CN=\"010.02\",AL=0.1000,PL=140.00,\r\n", "CN=\"010.02\",AL=0.1000,PL=140.00,\r\nN=1,NP=\"11\",X=5557010.00,Y=4312030.00,\r\n", ErrorCategory.AreaError, "Сумма площ об'єктів \"CL\"")]
        [InlineData("CheckObjectBourderRule", "NP=\"2\",X=5557050.00", "NP=\"2\",X=5558050.00", ErrorCategory.GeometryError, "перевищує максимально допустиму 1000.0м")]
        [InlineData("self-crossing ring", "N=4,NP=\"4\",X=5557000.00,Y=4312040.00,\r\nNB,", "N=4,NP=\"12\",X=5557025.00,Y=4312040.00,\r\nN=5,NP=\"13\",X=5557025.00,Y=4312010.00,\r\nNB,", ErrorCategory.GeometryError, "перетинається сама з собою")]
        [InlineData("CheckObjectRequiredRule", "SR,\r\n", "# SR,\r\n", ErrorCategory.MissingObject, "В об'єкті \"BL\" об'єкт \"SR\" відсутній")]
        [InlineData("dictionary", "CN=\"010.01\"", "CN=\"999.99\"", ErrorCategory.ProgramExeption, "не відповідає класифікатору LandDictionary")]
        [InlineData("enumeration", "SZ=\"га\"", "SZ=\"ар\"", ErrorCategory.ProgramExeption, "може приймати одне із значень : кв.м., га")]
        [InlineData("date", "DT=\"15.03.2021\"", "DT=\"31.02.2021\"", ErrorCategory.ProgramExeption, "не відповідає формату дати")]
        public void Rules_ReportTheBrokenRule(string rule, string oldValue, string newValue, ErrorCategory category, string description)
        {
            ListError errors;
            Load(Change(SampleText, oldValue, newValue), out errors);

            // Any is used because one edit can also trigger other errors, and those do not make
            // the case fail.
            Assert.True(errors.Errors.Any(e => e.Category == category && e.Description.Contains(description)), rule + ":\n" + Describe(errors));
        }

        [Fact]
        public void ZeroCoordinatesRule_ReportsParcelWithAllPointsAtZero()
        {
            string text = "BL,\r\nBC=\"123\",SD=\"79\",DS=\"8000000000\",\r\nCS=\"3\",\r\nSR,\r\nSC=\"1230001\",AS=1,NM=\"Петренко Петро Петрович\",KF=\"1234567890\",\r\n" +
                "N=1,NP=\"1\",X=0.00,Y=0.00,\r\nN=2,NP=\"2\",X=0.00,Y=0.00,\r\nN=3,NP=\"3\",X=0.00,Y=0.00,\r\n";
            ListError errors;
            Load(text, out errors);

            Assert.True(errors.Errors.Cast<In4Error>().Any(e => e.Category == ErrorCategory.CoordinateError && e.LineNumber == 4 &&
                e.Description == "Координати вузлів об'єкта \"SR\" не повинні бути нульовими."), Describe(errors));
        }

        /// <summary>
        /// The columns are: the CS replacement, the Y prefix, the type read from CS, the projection
        /// type (or null for none), its zone, and whether a critical coordinate system error is
        /// raised. The zone follows the leading digits of Y: 431… gives zone 4 and 1031… gives zone
        /// 10. An empty CS reads as None, yet still gets a Local projection.
        /// </summary>
        [Theory]
        [InlineData("CS=\"2,X\"", "Y=431", CoordinateSystemType.SC63_X, CoordinateSystemType.SC63_X, 4, false)]
        [InlineData("CS=\"2,C\"", "Y=431", CoordinateSystemType.SC63_C, null, 0, true)]
        [InlineData("CS=\"0,21\"", "Y=431", CoordinateSystemType.SC42_6, CoordinateSystemType.SC42_6, 4, true)]
        [InlineData("CS=\"1,30\"", "Y=1031", CoordinateSystemType.SC42_3, CoordinateSystemType.SC42_3, 10, true)]
        [InlineData("CS=\"3\"", "Y=431", CoordinateSystemType.Local, CoordinateSystemType.Local, 0, true)]
        [InlineData("", "Y=431", CoordinateSystemType.None, CoordinateSystemType.Local, 0, true)]
        public void CoordinateSystem_IsReadFromCsAndZoneOfY(string cs, string y, CoordinateSystemType type, CoordinateSystemType? projectionType, int zone, bool reported)
        {
            // Every "Y=431" is replaced, so all points move into the same zone together.
            string text = Change(Change(SampleText, "CS=\"2,Х\"", cs), "Y=431", y);
            ListError errors;
            In4Data data = Load(text, out errors);

            string projParam = "";
            Assert.Equal(type, data.GetCoordinateSystemType(ref projParam));
            DataProjection projection = data.GetProjection();
            // Both sides are compared as nullable, so a row such as "2,C" can expect no projection
            // at all.
            Assert.Equal(projectionType, projection == null ? (CoordinateSystemType?)null : projection.CoordinateSystemType);
            if (projection != null)
            {
                Assert.Equal(zone, projection.ZoneNumber);
            }
            Assert.Equal(reported, errors.Errors.Any(e => e.Type == ErrorType.Critical && e.Category == ErrorCategory.CoordinateSystemError));
            if (type == CoordinateSystemType.SC42_3)
            {
                // The parcel's own projection, which its map points go through, takes the zone
                // from the first point's Y as well, not from the CS area alone.
                DataProjection parcelProjection = data.GetListAllObjectsByName("SR").Single().GetProjection();
                // The parcel's projection is compared by name; if the parcel has no projection,
                // null is compared against the file's projection name.
                Assert.Equal(projection.Name, parcelProjection == null ? null : parcelProjection.Name);
            }
        }

        [Fact]
        public void ChangeEnglishAlphabet_ReplacesLatinLettersFlaggedByAlphabetRule()
        {
            // Puts a Latin e into both the surname and the first name, the kind of character the
            // alphabet rule flags.
            string text = Change(SampleText, "Петренко Петро", "Пeтренко Пeтро");
            ListError errors;
            In4Data data = Load(text, out errors);

            StringBuilder changed = null;
            // The builder starts as null and is filled through ref. The call has to return true
            // for the comparison to be made.
            Assert.True(data.ChangeEnglishAlphabet(new StringReader(text), ref changed));
            // Line endings and trailing whitespace are normalized first. The rebuilt text must
            // then equal the sample, which shows both Latin letters were turned back into Cyrillic
            // ones.
            Assert.Equal(SampleText.Replace("\r\n", "\n").TrimEnd(), changed.ToString().Replace("\r\n", "\n").TrimEnd());
        }
    }
}
