// Stand-in for the native Polygon2D.dll, which is not part of the project.
// 001_Geometries/src/VectorOperation/UnionMethod.cs imports five functions from it
// (intersectPolygons, subtractPolygon, joinPolygons, standardizePolygon, releaseMemory);
// this library implements them on top of Clipper (libpolyclipping): intersection,
// difference, union and normalisation of polygons with holes.
//
// Polygons use the shapefile layout: numParts int offsets of the rings into numPoints
// points, stored as interleaved X,Y doubles, each ring closed by repeating its first point.
// Input ring orientation is not trusted (even-odd filling). Results use the same layout:
// every outer ring clockwise and followed by its holes, which are counterclockwise.
// The result buffers belong to this library and stay valid until releaseMemory() or the
// next call; an empty result or an error gives numParts = numPoints = 0.
// Functions return 1 on success and 0 on invalid input or a Clipper error.
// Built on Linux by 001_Geometries/src/Geometries.csproj as libPolygon2D.so.

#include <polyclipping/clipper.hpp>
#include <cmath>
#include <vector>

using namespace ClipperLib;

namespace
{
    // Clipper works on integers: coordinates (metres) are kept to the micrometre, which
    // leaves values up to about 4.6e12 m inside Clipper's hiRange.
    const double Scale = 1e6;

    std::vector<int> resultParts;
    std::vector<double> resultPoints;

    void Release()
    {
        std::vector<int>().swap(resultParts);
        std::vector<double>().swap(resultPoints);
    }

    bool ReadPolygon(int numParts, const int *parts, int numPoints, const double *points, Paths &rings)
    {
        if (numParts <= 0 || numPoints <= 0 || parts == nullptr || points == nullptr)
        {
            return false;
        }
        for (int i = 0; i < numParts; i++)
        {
            int begin = parts[i];
            int end = i + 1 < numParts ? parts[i + 1] : numPoints;
            if (begin < 0 || begin > end || end > numPoints)
            {
                return false;
            }
            Path ring;
            for (int j = begin; j < end; j++)
            {
                double x = points[2 * j] * Scale;
                double y = points[2 * j + 1] * Scale;
                if (!(std::fabs(x) < hiRange && std::fabs(y) < hiRange))
                {
                    return false;
                }
                ring.push_back(IntPoint(std::llround(x), std::llround(y)));
            }
            // Clipper drops the closing point and ignores rings with fewer than 3 points.
            rings.push_back(ring);
        }
        return true;
    }

    // Clipper gives positive (counterclockwise) area to outer rings; shapefiles want them
    // clockwise and holes counterclockwise.
    void WriteRing(const Path &ring, bool isHole)
    {
        resultParts.push_back(static_cast<int>(resultPoints.size() / 2));
        Path out(ring);
        if (Orientation(out) != isHole)
        {
            ReversePath(out);
        }
        out.push_back(out.front());
        for (const IntPoint &p : out)
        {
            resultPoints.push_back(p.X / Scale);
            resultPoints.push_back(p.Y / Scale);
        }
    }

    // Children of node are outer rings: each is written followed by its holes, then the
    // outer rings nested inside those holes.
    void WriteOuters(const PolyNode &node)
    {
        for (const PolyNode *outer : node.Childs)
        {
            WriteRing(outer->Contour, false);
            for (const PolyNode *hole : outer->Childs)
            {
                WriteRing(hole->Contour, true);
            }
            for (const PolyNode *hole : outer->Childs)
            {
                WriteOuters(*hole);
            }
        }
    }

    // Runs one Clipper operation; without a second polygon it is a union of the first with
    // itself, which normalises it.
    int Run(ClipType type,
            int numParts1, const int *parts1, int numPoints1, const double *points1,
            int numParts2, const int *parts2, int numPoints2, const double *points2, bool hasClip,
            int *numParts, int **parts, int *numPoints, double **points)
    {
        Release();
        *numParts = 0;
        *parts = nullptr;
        *numPoints = 0;
        *points = nullptr;

        try
        {
            Paths subject, clip;
            if (!ReadPolygon(numParts1, parts1, numPoints1, points1, subject) ||
                (hasClip && !ReadPolygon(numParts2, parts2, numPoints2, points2, clip)))
            {
                return 0;
            }

            Clipper clipper;
            clipper.AddPaths(subject, ptSubject, true);
            clipper.AddPaths(clip, ptClip, true);
            PolyTree tree;
            if (!clipper.Execute(type, tree, pftEvenOdd, pftEvenOdd))
            {
                return 0;
            }
            WriteOuters(tree);
        }
        catch (...)
        {
            Release();
            return 0;
        }

        if (!resultParts.empty())
        {
            *numParts = static_cast<int>(resultParts.size());
            *parts = resultParts.data();
            *numPoints = static_cast<int>(resultPoints.size() / 2);
            *points = resultPoints.data();
        }
        return 1;
    }
}

extern "C"
{
    int intersectPolygons(int numParts1, const int *parts1, int numPoints1, const double *points1,
                          int numParts2, const int *parts2, int numPoints2, const double *points2,
                          int *numParts, int **parts, int *numPoints, double **points)
    {
        return Run(ctIntersection, numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                   true, numParts, parts, numPoints, points);
    }

    int subtractPolygon(int numParts1, const int *parts1, int numPoints1, const double *points1,
                        int numParts2, const int *parts2, int numPoints2, const double *points2,
                        int *numParts, int **parts, int *numPoints, double **points)
    {
        return Run(ctDifference, numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                   true, numParts, parts, numPoints, points);
    }

    int joinPolygons(int numParts1, const int *parts1, int numPoints1, const double *points1,
                     int numParts2, const int *parts2, int numPoints2, const double *points2,
                     int *numParts, int **parts, int *numPoints, double **points)
    {
        return Run(ctUnion, numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                   true, numParts, parts, numPoints, points);
    }

    int standardizePolygon(int numParts1, const int *parts1, int numPoints1, const double *points1,
                           int *numParts, int **parts, int *numPoints, double **points)
    {
        return Run(ctUnion, numParts1, parts1, numPoints1, points1, 0, nullptr, 0, nullptr,
                   false, numParts, parts, numPoints, points);
    }

    int releaseMemory()
    {
        Release();
        return 1;
    }
}
