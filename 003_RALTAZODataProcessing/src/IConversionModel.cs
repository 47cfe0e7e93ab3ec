/*
 * Declares a model that converts data read through IDataProcessing into a destination object and,
 * as an IConvertingContextContainer, holds the converting contexts used for that work. Conversion
 * overloads add, in turn, a DataPart with a list of consecutive numbers to narrow what is
 * converted, then an exchange file, an external coordinate transfer and spatial-reference details.
 * Check methods return a bool and report problems through a ref string and a ref ListError.
 */
using System.Collections.Generic;
using System.Text;

namespace RALTAZO.DataProcessing
{
    public interface IConversionModel : IConvertingContextContainer
    {
        bool IsModelLoaded { get; set; }

        StringBuilder ReportModelLoading { get; set; }

        bool IsInUse { get; set; }

        bool Conversion(IDataProcessing data, Dictionary<string, object> contextSubstitute, IProgressBar progressBar, object destObj);
        bool Conversion(IDataProcessing data, Dictionary<string, object> contextSubstitute, IProgressBar progressBar, object destObj, DataPart part, IList<int> listConsecutiveNumbers);
        bool Conversion(IDataProcessing data, Dictionary<string, object> contextSubstitute, IProgressBar progressBar, object destObj, ref object exchangeFile, ICoordinateSystemTransfer ExternalTransfer, object spatialReference, bool isUnknownCoordinateSystem, DataPart part, IList<int> listConsecutiveNumbers);

        bool CheckOnRegionExtent(IDataProcessing data, ref string checkReport, ref ListError listError, ICoordinateSystemTransfer ExternalTransfer);
        /// <summary>
        /// Also takes the quarter, zone and KOATUU geometries and hands back through ref parameters
        /// the chosen transfer, whether a new projection arose, and the spatial reference, type,
        /// zone number, name, description and WKT.
        /// </summary>
        bool CheckOnRegionExtent(IDataProcessing data, ref string checkReport, ref ListError listError, ICoordinateSystemTransfer ExternalTransfer,
          object cadastralQuarterGeometry
          , object cadastralZoneGeometry
          , object KOATUUGeometry, OptionTransformation OptionTransformation, ref ICoordinateSystemTransfer outputDataTransfer, ref bool isNewProjection, ref object spatialReference,
          ref CoordinateSystemType csType, ref int zoneNumber, ref string projectionName, ref string projectionDescription, ref string projectionWKT);
        bool CheckBeforeConversion(IDataProcessing data, ref string checkReport, ref ListError listError);

        ICoordinateSystemTransfer GetExternalTransfer(IDataProcessing data);

        bool ReplaceWorkspace(object workspace);

        bool RestoreWorkspace();

        object GetWorkspace();
    }
}
