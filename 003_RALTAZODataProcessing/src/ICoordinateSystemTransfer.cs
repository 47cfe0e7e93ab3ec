/*
 * Declares a coordinate transformation set between a named system and a CoordinateSystemType in
 * either direction, which can be switched off and exposes a coordinate system's WKT, name and
 * description. GetTransformationForFile picks a transfer for a KOATUU code and a test geometry,
 * returning a geometry through its ref parameter; the same quarter, zone and KOATUU polygons can
 * also be passed alone to SetPolygonsForDestinationControl.
 */
using System.Collections.Generic;

namespace RALTAZO.DataProcessing
{
    public interface ICoordinateSystemTransfer
    {
        string TransferName { get; }

        List<string> PossibleKOATUUs { get; }

        bool OnlyForLocal { get; }

        bool GetNameCSFromSettlementShortName { get; }
        bool GetNameCSFromKOATUU { get; }

        ICoordinateSystemTransfer GetTransformationForFile(string koatuu, object testGeometry, ref object outputGeometry,
          object cadastralQuarterGeometry
          , object cadastralZoneGeometry
          , object KOATUUGeometry);

        bool SetTransformation(string fromCS, CoordinateSystemType toCS);

        bool SetTransformation(CoordinateSystemType fromCS, string toCS);

        void SetTransformationOff();

        string CoordinateSystemWKT { get; }
        string CoordinateSystemName { get; }
        string CoordinateSystemDescription { get; }
        bool TransformSpatialReferenceOnly { get; }

        object CurrentSpatialReference { get; }

        /// <summary>
        /// Transform reports through its ref flag whether the transformation changed, which
        /// TransformWithoutCheckDestination does not offer.
        /// </summary>
        void Transform(object inputGeometry, out object outputGeometry, ref bool isTransformationChenged);
        void TransformWithoutCheckDestination(object inputGeometry, out object outputGeometry);

        void SetPolygonsForDestinationControl(object cadastralQuarterGeometry, object cadastralZoneGeometry, object KOATUUGeometry);

        void SetAvailableCoordinateSystems(List<DataProjection> listCoordinateSystems);
    }
}
