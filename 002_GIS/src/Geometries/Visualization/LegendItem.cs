/*
 * Defines the abstract legend entry, which pairs a display name with an optional layer, an owner
 * and its check and expand state, plus the event args that carry an item. SetChecked stores the
 * state and raises LegenItemChecked. When the owner is a GroupLegendItem, the owner-taking
 * constructors subscribe its ChildLegendItemChanged handler, so checking a child notifies its
 * group. Subclasses supply drawing, expansion and property display.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GIS;

namespace Geometries.Visualization
{
	public class LegenItemEventArgs : EventArgs
	{
		public LegendItem item;

		public LegenItemEventArgs(LegendItem item)
		{
			this.item = item;
		}
	}

	/// <summary>
	/// Summary description for LegendItem.
	/// </summary>
	public abstract class LegendItem
	{
		#region Membestrs
		private string name;
		private LegendItemTypes type;
		private Layer layer;
		private LegendItem owner;

        private LayerAppearance layerAppearance;
        private LegentItemAppearance itemAppearance = new LegentItemAppearance();

		private bool isChecked = true;
		private bool isExpanded = false;
		#endregion

		#region Events
		/// <summary>
		/// A plain delegate field rather than an event, so assigning to it replaces the owner's
		/// subscription.
		/// </summary>
		public LegenItemEventHandler LegenItemChecked;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves the layer and owner null and wires no handler.
		/// </summary>
		protected LegendItem(string name, LegendItemTypes type)
		{
			this.name = name;
			this.type = type;
		}

		protected LegendItem(string name, LegendItemTypes type, GeoLayer layer)
			: this(name, type, null, layer)
		{
		}

		protected LegendItem(string name, LegendItemTypes type, LegendItem owner)
			: this(name, type, owner, null)
		{
		}

		protected LegendItem(string name, LegendItemTypes type, LegendItem owner, GeoLayer layer)
			: this(name, type)
		{
			this.Name = name;
			// A non-empty layer Description overrides the given name.
			if(layer != null && layer.Description != null && layer.Description.Length > 0)
			{
				this.Name = layer.Description;
			}
			this.layer = layer;
			this.owner = owner;
			// Setting Owner later through the property does not subscribe the group's handler.
			if(this.owner != null &&
				this.owner is GroupLegendItem)
			{
				this.LegenItemChecked += new LegenItemEventHandler((this.owner as GroupLegendItem).ChildLegendItemChanged);
			}
		}
		#endregion

		#region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
	    public LegendItemTypes Type
        {
            get { return type; }
            set {type = value;}
        }
        public Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }
        public LegendItem Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        public LayerAppearance LayerAppearance
        {
            get { return layerAppearance; }
            set { layerAppearance = value; }
        }
        public LegentItemAppearance ItemAppearance
        {
            get { return itemAppearance; }
            set { itemAppearance = value; }
        }

	    public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; }
        }
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; }
        }

		#endregion

		#region Virtual methods

		public virtual void SetChecked(bool isChecked)
		{
            // Setting IsChecked directly raises no notification; only this method notifies the
            // owner.
            IsChecked = isChecked;
			OnLegenItemChecked();
		}

		public virtual bool GetChecked()
		{
            return IsChecked;
		}

		public void Toggle()
		{
			// Expansion state changes only through the subclass's Expand.
			Expand(!IsExpanded);
		}

		public virtual void OnLegenItemChecked()
		{
			if(LegenItemChecked != null)
			{
				LegenItemChecked(this, new LegenItemEventArgs(this));
			}
		}
		#endregion

		#region Abstract methods
		public abstract void DrawLayer(GISControl gisControl, Graphics g, bool isDrawLabel);
		public abstract void DrawLegendRepresentation(Graphics g, Rectangle rectangle);
		public abstract void Expand(bool expand);
		public abstract void ShowProperties();

		public abstract bool HasLegendRepresentation();
		#endregion
	}
}
