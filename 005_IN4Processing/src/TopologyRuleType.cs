/*
 * Topology rule kinds with explicit integer values, so each member maps to a fixed number when
 * cast, stored or compared. The numbering has gaps: for example, 2, 6 and 9 are not used. Only the
 * member listed first falls outside the non-negative range.
 */
using System.Xml.Serialization;

namespace IN4Processing
{
    public enum TopologyRuleType
    {
        /// <summary>
        /// -1 is the only negative member, so it cannot collide with any rule numbered from 0
        /// upward.
        /// </summary>
        esriTRTAny = -1,
        esriTRTFeatureLargerThanClusterTolerance = 0,
        esriTRTAreaNoGaps = 1,
        esriTRTAreaNoOverlap = 3,
        esriTRTAreaCoveredByAreaClass = 4,
        esriTRTAreaAreaCoverEachOther = 5,
        esriTRTAreaCoveredByArea = 7,
        esriTRTAreaNoOverlapArea = 8,
        esriTRTLineCoveredByAreaBoundary = 10,
        esriTRTPointCoveredByAreaBoundary = 13,
        esriTRTPointProperlyInsideArea = 15,
        esriTRTLineNoOverlap = 19,
        esriTRTLineNoIntersection = 20,
        esriTRTLineNoDangles = 21,
        esriTRTLineNoPseudos = 22,
        esriTRTLineCoveredByLineClass = 26,
        esriTRTLineNoOverlapLine = 28,
        esriTRTPointCoveredByLine = 29,
        esriTRTPointCoveredByLineEndpoint = 31,
        esriTRTAreaBoundaryCoveredByLine = 37,
        esriTRTAreaBoundaryCoveredByAreaBoundary = 38,
        esriTRTLineNoSelfOverlap = 39,
        esriTRTLineNoSelfIntersect = 40,
        esriTRTLineNoIntersectOrInteriorTouch = 41,
        esriTRTLineEndpointCoveredByPoint = 42,
        esriTRTAreaContainPoint = 43,
        esriTRTLineNoMultipart = 44,
    }
}
