/*
 * Holds child legend items and passes drawing, expansion and check changes down to them.
 * ChildLegendItemChanged pulls the group's own check state back in line with its children.
 */
using System.Collections.Generic;
using GIS;
using System.Drawing;
using System.Windows.Forms;

namespace Geometries.Visualization
{
    public class GroupLegendItem : LegendItem
    {
        /// <summary>
        /// Items returns this list as is, so callers such as GeoLegendItem add children to it
        /// directly.
        /// </summary>
        private List<LegendItem> items = new List<LegendItem>();

        public GroupLegendItem(string name)
            : base(name, LegendItemTypes.Group)
        {
        }

        public GroupLegendItem(string name, LegendItem owner)
            : base(name, LegendItemTypes.Group, owner)
        {
        }

        public override void DrawLayer(GIS.GISControl gisControl, System.Drawing.Graphics g, bool isDrawLabel)
        {
            // Children are drawn from last to first, so items earlier in the list paint over later
            // ones; unchecked children are skipped.
            for (int i = items.Count - 1; i > -1; i--)
            {
                if (items[i].IsChecked)
                    items[i].DrawLayer(gisControl, g, isDrawLabel);
            }
        }

        public override void DrawLegendRepresentation(System.Drawing.Graphics g, System.Drawing.Rectangle rectangle)
        {
            
        }

        public List<LegendItem> Items
        {
            get { return items; }
        }

        public override bool HasLegendRepresentation()
        {
            return false;
        }

        public override void Expand(bool expand)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Expand(expand);
                }
            }
        }

        public override void ShowProperties()
        {

        }

        public override void SetChecked(bool isChecked)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // Only children whose appearance allows checking follow the group; the rest
                    // keep their state.
                    if ((items[i].ItemAppearance.Properties & LegendItemProperties.CanBeCheckedUnchecked) != 0)
                        items[i].SetChecked(isChecked);
                }
            }
            base.SetChecked(isChecked);
        }

        public  void ChildLegendItemChanged(object sender, LegenItemEventArgs e)
        {
            // Sender and event data are ignored. The group checks itself if any child is checked
            // and unchecks itself if none is, except that a GeoLegendItem is never unchecked this
            // way.
            bool _check = false;
            if (items != null)
            {
                foreach (LegendItem i in items)
                {
                    if (i.IsChecked)
                        _check = true;
                }
            }
            if (!_check && IsChecked && !(this is GeoLegendItem))
            {
                IsChecked = false;
            }
            if (_check && !IsChecked)
            {
                IsChecked = true;
            }
        }
    }
}
