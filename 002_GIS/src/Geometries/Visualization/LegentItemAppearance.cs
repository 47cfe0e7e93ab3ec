/*
 * Holds a legend item's text look and its behaviour flags. The flags are bits combined with OR and
 * tested with AND, as GroupLegendItem does for CanBeCheckedUnchecked.
 */
using System.Drawing;

namespace Geometries.Visualization
{
    public enum LegendItemProperties
    {
        CanBeCheckedUnchecked=1,
        Selectable=2,
        EditableProperties=4,
        DefaultItem=8,
        InvisibleInLegend=16
    }
	public class LegentItemAppearance
	{
		#region Members
		/// <summary>
		/// Stays null until set through Font or the private constructor.
		/// </summary>
		private Font font;
        private FontStyle fontStyle;
        private Color textColor = SystemColors.WindowText;
        /// <summary>
        /// By default an item is checkable, selectable and editable, 1 | 2 | 4 = 7, but neither a
        /// default item nor hidden.
        /// </summary>
        private LegendItemProperties properties = LegendItemProperties.CanBeCheckedUnchecked | LegendItemProperties.Selectable | LegendItemProperties.EditableProperties;
        #endregion

        #region Constructors

		public LegentItemAppearance()
		{
			
		}

        public LegentItemAppearance(LegendItemProperties properties)
            :this()
        {
            // The given flags replace the defaults rather than adding to them.
            this.properties = properties;
        }

		/// <summary>
		/// Private constructors chain through the flags constructor, so flags are set before the
		/// text settings.
		/// </summary>
		private LegentItemAppearance(LegendItemProperties properties, FontStyle fontStyle, Color textColor)
            :this(properties)
		{
			this.fontStyle = fontStyle;
			this.textColor = textColor;
		}

		private LegentItemAppearance(LegendItemProperties properties, Font font, Color textColor)
            : this(properties)
		{
			this.Font = font;
			this.textColor = textColor;
		}
        #endregion // Constructors

        #region Properties

		public Font Font
		{
			get
			{
				return font;
			}
			set
			{
				this.font = value;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return fontStyle;
			}
			set
			{
				this.fontStyle = value;
			}
		}

		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				this.textColor = value;
			}
		}

		public LegendItemProperties Properties
		{
			get
			{
				return properties;
			}
			set
			{
				this.properties = value;
			}
		}
        #endregion // Properties
	}
}
