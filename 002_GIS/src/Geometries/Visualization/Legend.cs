/*
 * Holds the ordered legend items and draws the checked ones in two passes, layers first and labels
 * second. Each pass runs from the last item to the first, so earlier items are painted over later
 * ones and labels are painted over all layers.
 */
using System.Drawing;
using System.Collections.Generic;
using GIS;

namespace Geometries.Visualization
{
	/// <summary>
	/// Maintains list of legend items.
	/// </summary>
	public class Legend
	{
		#region Member Variables
		List<LegendItem> items = new List<LegendItem>();
		#endregion
		
		#region Properties
        public List<LegendItem> Items
        {
            get { return items; }
        }
	    #endregion

		public void Draw(GISControl gisControl, Graphics g)
		{
			bool isDrawLabel = false;
			for(int j = items.Count - 1; j > -1 ; j--)
			{
				if(items[j].IsChecked == true)
				{
					items[j].DrawLayer(gisControl, g, isDrawLabel);
				}
			}

			isDrawLabel = true;
			for(int j = items.Count - 1; j > -1 ; j--)
			{
				if(items[j].IsChecked == true)
				{
					items[j].DrawLayer(gisControl, g, isDrawLabel);
				}
			}
		}
	}
}
