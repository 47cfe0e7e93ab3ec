/*
 * Declares the source side of a conversion: data loaded from a StreamReader under a progress bar,
 * then queried for projection, coordinate system type, zone number, bounding box, KOATUU and
 * cadastral numbers. Checks return a ListError or fill a ref report, and GetBoundingBox writes its
 * four limits through ref parameters.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RALTAZO.DataProcessing
{
    public interface IDataProcessing
    {
        string FileName { get; set; }
        CoordinateSystemType GetCoordinateSystemType(ref string projParam);
        int GetProjectionZoneNumber();
        DataProjection GetProjection();

        bool CheckBeforeConversion(ref string checkReport, ref ListError listError);
        void GetBoundingBox(ref double minX, ref double minY, ref double maxX, ref double maxY);
        string GetKOATUU();
        string GetCadastralZoneNumber();
        string GetCadastralQuarterNumber();
        List<string> GetListCadastralNumbers();
        bool LoadData(StreamReader sr, IProgressBar progressBar);
        ListError CheckData(IProgressBar progressBar);
        bool ChangeEnglishAlphabet(StreamReader sr, ref StringBuilder changedTextExchFile);

        string ReportDataLoading { get;}
    }
}
