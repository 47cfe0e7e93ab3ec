/*
 * A layer of map objects with a declared geometry type, a name and a description. Its bounding box
 * is the union of its objects' boxes.
 */
using System;
using System.Collections.Generic;

using Geometries;

namespace GIS
{
    public class GeoLayer : Layer
    {
        private String name;
        private String description;

        /// <summary>
        /// Defaults to Unknown, but the only constructor sets it.
        /// </summary>
        private GeoTypes geoType = GeoTypes.Unknown;
        /// <summary>
        /// Objects returns this list directly, so callers add and remove objects in it.
        /// </summary>
        private List<GeoObject> geoObjects = new List<GeoObject>();

        //-------------------------------------
        public GeoLayer(GeoTypes geoType)
        {
            this.geoType = geoType;
        }

        //-------------------------------------
        public string Name
        {
            set
            {
                this.name = value;
            }
            get
            {
                return this.name;
            }
        }
        
        //-------------------------------------
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        //-------------------------------------
        public GeoTypes GeoType
        {
            get
            {
                return geoType;
            }
            set
            {
                this.geoType = value;
            }
        }

        //-------------------------------------
        public List<GeoObject> Objects
        {
            get
            {
                return this.geoObjects;
            }
        }

        //-------------------------------------
        public GeoRectangle BoundingBox
        {
            get
            {
                // Null entries are skipped; the result is null when the list is empty or holds
                // only nulls.
                GeoRectangle r = null;
                for (int i = 0; i < this.geoObjects.Count; i++)
                {
                    if (this.geoObjects[i] != null)
                    {
                        if (r == null)
                        {
                            // The first non-null object's box starts the result, and each later
                            // box is merged into it with Combine.
                            r = this.geoObjects[i].BoundingBox;
                            
                        }
                        else
                        {
                            r.Combine(this.geoObjects[i].BoundingBox);
                        }
                    }
                }
                return r;
            }
        }
    }
}
