/*
 * Empty base type that GeoLayerAppearance extends with concrete drawing settings.
 */
using System.Drawing.Drawing2D;

namespace GIS
{
    public class LayerAppearance
    {
    }
}
