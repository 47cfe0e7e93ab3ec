/*
 * Unit tests for the data-processing library: error-list counting and severity, projection lookup
 * by coordinate system and zone, zone-prefix handling in coordinate transformation, the
 * title-to-enum round trip of coordinate system helpers, and encoding detection from raw bytes.
 * Each test builds its input inline and asserts on returned values. The only state the tests share
 * is the static ListDataProjections.DataProjections collection.
 */
using System.Text;
using RALTAZO.DataProcessing;
using Xunit;

namespace IN4Converter.Tests
{
    public class DataProcessingTests
    {
        [Fact]
        public void ListError_CountsByTypeAndGivesMainType()
        {
            // Errors and warnings are counted apart, so the two Error entries give 2 and the one
            // Warning gives 1. The main type follows the most severe entry added so far, which is
            // why one Critical entry lifts it from Error to Critical.
            var list = new ListError();
            list.AddError(new Error(ErrorType.Warning, "w"));
            list.AddError(new Error(ErrorType.Error, "e", "", ErrorCategory.AreaError));
            list.AddError(new Error(ErrorType.Error, "e2"));

            Assert.Equal(2, list.GetErrorCount());
            Assert.Equal(1, list.GetWarningCount());
            Assert.Equal(ErrorType.Error, list.GetMainErrorType());
            list.AddError(new Error(ErrorType.Critical, "c"));
            Assert.Equal(ErrorType.Critical, list.GetMainErrorType());
        }

        [Fact]
        public void DataProjections_LoadAndFindByTypeAndZone()
        {
            // Zone 10 of the 3-degree SC42 system is expected to have central meridian 30, and a
            // false easting that puts the zone number in front of 500000.
            DataProjection projection = ListDataProjections.DataProjections.GetRegion(CoordinateSystemType.SC42_3, 10);

            Assert.NotNull(projection);
            Assert.Equal(30, projection.GetCentralMeridian());
            Assert.Equal(10500000, projection.GetFalseEasting());
            // An unknown zone gives null rather than an exception.
            Assert.Null(ListDataProjections.DataProjections.GetRegion(CoordinateSystemType.SC42_3, 99));
        }

        [Fact]
        public void CoordinateTransformation_ReducesZonePrefixForSc63()
        {
            double x = 0, y = 0;
            var sc63 = ListDataProjections.DataProjections.GetRegion(CoordinateSystemType.SC63_X, 4);
            // With the SC63 zone 4 projection, x loses its leading zone digit, so 4312345.6
            // becomes 312345.6, while y passes through unchanged.
            CoordinateTransformation.Transfor(4312345.6, 5432100.5, null, ref x, ref y, sc63);
            Assert.Equal(312345.6, x, 6);
            Assert.Equal(5432100.5, y, 6);

            // With the WGS84 projection the same x is left as it is.
            CoordinateTransformation.Transfor(4312345.6, 5432100.5, null, ref x, ref y, ListDataProjections.DataProjections.GetRegion(CoordinateSystemType.WGS84, 0));
            Assert.Equal(4312345.6, x, 6);
        }

        [Fact]
        public void CoordinateSystemTitles_RoundTrip()
        {
            // Helpers titled NAME_NOT_DEFINE are skipped, because that title does not name a
            // single system to map back to.
            foreach (CoordinateSystemTypeHelper helper in CoordinateSystemTypeHelper.GetCoordinateSystemTypeHelpers(null))
                if (helper.SystemTitle != DataProcessingCommonConstants.NAME_NOT_DEFINE)
                    Assert.Equal(helper.SystemName, CoordinateSystemTypeHelper.GetCoordinateSystemType(helper.SystemTitle).ToString());
        }

        [Fact]
        public void EncodingDetector_TellsUtf8FromWindows1251()
        {
            string text = "Земельна ділянка, кадастровий номер, площа ділянки";
            // The same text is encoded two ways. The detector must report code page 65001 for the
            // UTF-8 bytes and 1251 for the Windows-1251 bytes.
            Assert.Equal(65001, EncodingDetector.GetEncoding(Encoding.UTF8.GetBytes(text)).CodePage);
            Assert.Equal(1251, EncodingDetector.GetEncoding(Encoding.GetEncoding(1251).GetBytes(text)).CodePage);
        }
    }
}
