/*
 * An ordered list of GeoLayer objects, with lookup by name and a combined bounding box over all
 * layers.
 */
using System.Collections.Generic;

using Geometries;

namespace GIS
{
    public class GeoLayers
    {
        private List<GeoLayer> layers = new List<GeoLayer>();

        //-------------------------------------
        public GeoLayer FindLayer(string name)
        {
            // Linear search that returns the first layer whose name matches exactly, so among
            // duplicate names the earlier layer wins; returns null when none matches.
            foreach (GeoLayer layer in layers)
            {
                if (layer.Name == name)
                {
                    return layer;
                }
            }
            return null;
        }

        //-------------------------------------
        public List<GeoLayer> Layers
        {
            get
            {
                return this.layers;
            }
        }

        //-------------------------------------
        public GeoRectangle BoundingBox
        {
            get
            {
                GeoRectangle r = null;
                if (this.Layers != null)
                {
                    for (int i = 0; i < this.Layers.Count; i++)
                    {
                        if (this.Layers[i] != null)
                        {
                            if (r == null)
                            {
                                // An empty layer gives null, which leaves the result null so the
                                // next layer starts it afresh; with no layers the result is null.
                                r = this.Layers[i].BoundingBox;
                            }
                            else
                            {
                                r.Combine(this.Layers[i].BoundingBox);
                            }
                        }
                    }
                }
                return r;
            }
        }
    }
}
