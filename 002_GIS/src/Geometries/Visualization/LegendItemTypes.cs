/*
 * Defines legend item kinds, where Single and Label share value zero, and the item-event delegate.
 */
using System;
using System.Windows.Forms;
using GIS;

namespace Geometries.Visualization
{
    public enum LegendItemTypes
    {
        Single=0,
        Label=0,
        Group=1,
        Schema=2,
        SchemaItem=3
    }

    public delegate void  LegenItemEventHandler(object sender, LegenItemEventArgs e);
}
