/*
 * Holds the style settings for map labels (font, colors, outline, placement and which text to
 * show) and turns them into positioned text parts for one geo object. CalculateTextLayouts chooses
 * the text by LabelType: an attribute value, area, perimeter, fixed text, one length per segment,
 * or the combined output of composite sub-labels. Numbers are formatted through the ToStringValue
 * overloads, and the prefix and suffix are then added. CalculateLabelPosition anchors the text at
 * the bounding-box centroid in map units, shifts it by the measured text size according to the
 * Position flags, and converts the corner to screen coordinates. The font and brush are created on
 * first use and cached, so later changes to the font fields or TextColor do not reach them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;
using Geometries;

namespace GIS
{
	// label
	public class GeoLabelAppearance : LayerAppearance
	{
		#region Constructor
		/// <summary>
		/// Default style: 7-point regular font, labels centred on the object, text taken from an
		/// attribute.
		/// </summary>
		public GeoLabelAppearance()
		{
			FontName = "Times New Roman";
			FontSize = 7;
			FontStyle = FontStyle.Regular;

			IsLabelScalable = false;
			LabelScaleCoefficient = 1;
			MinFontSize = 3;
			MaxFontSize = 36;
			FixedScaleForFontSize = 2000;

			Position = LabelPosition.Center;
			LabelType = LabelType.Attribute;
		}
		#endregion
		#region Description
		public string LabelDescription {get;set;}
		#endregion

		#region Font
		public string FontName {get;set;}
		public float FontSize {get;set;}
		public FontStyle FontStyle {get;set;}

		Font labelFont;
		Brush labelBrush;

		/// <summary>
		/// Builds the font in points from FontName, FontSize and FontStyle on the first call, then
		/// returns that same shared instance every time, so disposing it would break later calls.
		/// </summary>
		public Font GetLabelFont()
		{
			if(labelFont == null)
			{
				labelFont = new Font(FontName, FontSize, FontStyle, GraphicsUnit.Point);
			}

			return labelFont;
		}
		/// <summary>
		/// Built from TextColor on the first call only; setting TextColor afterwards leaves the
		/// cached brush unchanged.
		/// </summary>
		public Brush GetLabelBrush()
		{
			if(labelBrush == null)
			{
				labelBrush = new SolidBrush(TextColor);
			}

			return labelBrush;
		}
		#endregion

		#region Scale
		public bool IsLabelScalable {get;set;}
		public float LabelScaleCoefficient {get;set;}
		public float FixedScaleForFontSize {get;set;}
		public float MinFontSize {get;set;}
		public float MaxFontSize {get;set;}
		#endregion

		#region Text Outline
		Color textColor = Color.Black;
		/// <summary>
		/// The Color itself is kept out of XML serialization and is stored through the four channel
		/// properties below. Each setter rebuilds the color and keeps the other three channels, so
		/// the order of deserialization does not matter.
		/// </summary>
		[XmlIgnore]
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}
		/// <summary>
		/// Color.FromArgb throws ArgumentException for a channel value outside 0..255.
		/// </summary>
		public int TextColorAlpha
		{
			get { return textColor.A; }
			set { textColor = Color.FromArgb(value, textColor.R, textColor.G, textColor.B); }
		}
		public int TextColorRed
		{
			get { return textColor.R; }
			set { textColor = Color.FromArgb(textColor.A, value, textColor.G, textColor.B); }
		}
		public int TextColorGreen
		{
			get { return textColor.G; }
			set { textColor = Color.FromArgb(textColor.A, textColor.R, value, textColor.B); }
		}
		public int TextColorBlue
		{
			get { return textColor.B; }
			set { textColor = Color.FromArgb(textColor.A, textColor.R, textColor.G, value); }
		}
		public bool IsTextOutline {get;set;}
		public float TextOutlineWidth {get;set;}
		/// <summary>
		/// Uses the same scheme as the text color: the four int channel properties below carry the
		/// serialized value.
		/// </summary>
		Color textOutlineColor = Color.White;
		[XmlIgnore]
		public Color TextOutlineColor
		{
			get { return textOutlineColor; }
			set { textOutlineColor = value; }
		}
		public int TextOutlineColorAlpha
		{
			get { return textOutlineColor.A; }
			set { textOutlineColor = Color.FromArgb(value, textOutlineColor.R, textOutlineColor.G, textOutlineColor.B); }
		}
		public int TextOutlineColorRed
		{
			get { return textOutlineColor.R; }
			set { textOutlineColor = Color.FromArgb(textOutlineColor.A, value, textOutlineColor.G, textOutlineColor.B); }
		}
		public int TextOutlineColorGreen
		{
			get { return textOutlineColor.G; }
			set { textOutlineColor = Color.FromArgb(textOutlineColor.A, textOutlineColor.R, value, textOutlineColor.B); }
		}
		public int TextOutlineColorBlue
		{
			get { return textOutlineColor.B; }
			set { textOutlineColor = Color.FromArgb(textOutlineColor.A, textOutlineColor.R, textOutlineColor.G, value); }
		}
		#endregion

		#region PositionOffSet
		/// <summary>
		/// A flag set that is tested with bitwise AND. Top takes precedence over Bottom and Left
		/// over Right, and no flag on an axis means centred on that axis.
		/// </summary>
		public LabelPosition Position {get;set;}
		/// <summary>
		/// Padding in measured text units, added to each side of the text size. Zero or negative
		/// values add nothing.
		/// </summary>
		public float PositionOffSet {get;set;}
		#endregion

		#region Label Type
		public LabelType LabelType {get;set;}

		public string Text {get;set;}
		[XmlElement("AttributeName")]
		public string AttributeName {get;set;}
		public string BaseAttributeName {get;set;}
		public string AttributeValueDelimeter {get;set;}
		public string BaseAttributeValueDelimeter {get;set;}
		
		/// <summary>
		/// Read only when LabelType is Composite. Each sub-label contributes its own parts, using
		/// its own settings.
		/// </summary>
		public List<GeoLabelAppearance> ListCompositeLabels { get; set; }
		/// <summary>
		/// Multiplier applied to numbers before formatting. It takes effect only when
		/// ToStringFormat is non-empty and the value is non-zero.
		/// </summary>
		public double? DoubleValueKoef { get; set; }
		public string ToStringFormat { get; set; }
		public string TextValuePrefix { get; set; }
		public string TextValueSuffix { get; set; }
		#endregion

		#region CalculateLabelPosition
		/// <summary>
		/// Computes a label's screen-space upper-left corner and, for along-line polyline labels, a
		/// rotation matrix. It returns true in every case.
		/// </summary>
		public bool CalculateLabelPosition(string text, 
			Geometries.GeoObject geoObject,
			GISTransform transform, 
			Graphics g,
			ref PointF textUpperLeftCorner,
			ref System.Drawing.Drawing2D.Matrix transformation)
		{
			const bool retVal = true;

			Geometries.GeoRectangle br = geoObject.BoundingBox;

			// Starts from the bounding-box centroid in map coordinates.
			textUpperLeftCorner = br.CentroidF;

			Font font = GetLabelFont();

			StringFormat format = StringFormat.GenericDefault;
			SizeF textSize = g.MeasureString(text, font, textUpperLeftCorner, format);
			// Example: a 40x12 text with an offset of 3 becomes 46x18.
			if(PositionOffSet > 0)
			{
				textSize.Height += 2 * PositionOffSet;
				textSize.Width += 2 * PositionOffSet;
			}
			// Converts the measured size to map units so it can be subtracted from the map-space
			// anchor.
			transform.InvertTransformSize(ref textSize);

			// For an anchor Y of 100 and a text height of 10 map units, Top gives 90, no vertical
			// flag gives 95 (centred), and Bottom leaves 100. The X axis works the same way with
			// Left and Right.
			if(geoObject.GeoType == GeoTypes.Point)
			{
				if((Position & LabelPosition.Top) > 0)
				{
					textUpperLeftCorner.Y -= textSize.Height;
				}
				else if((Position & LabelPosition.Bottom) == 0)
				{// if label position is not bottom
					textUpperLeftCorner.Y -= textSize.Height / 2;
				}
				
				if((Position & LabelPosition.Left) > 0)
				{
					textUpperLeftCorner.X -= textSize.Width;
				}
				else if((Position & LabelPosition.Right) == 0)
				{// if label position is not right
					textUpperLeftCorner.X -= textSize.Width / 2;
				}
			}
			else if(geoObject.GeoType == GeoTypes.Polyline)
			{
				// The angle uses only the first two points, taken left to right, so Atan2 stays
				// within -90..90 degrees. Example: (0,0) to (10,10) gives 45.
				if((Position & LabelPosition.AlongLine) > 0)
				{
					transformation = new System.Drawing.Drawing2D.Matrix();

					PointD startPoint = geoObject.Points[0];
					PointD endPoint = geoObject.Points[1];
					if(startPoint.X > endPoint.X)
					{
						startPoint = geoObject.Points[1];
						endPoint = geoObject.Points[0];
					}
					float angle = (float)(180.0 * Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) / Math.PI);
					
					// The pivot is the centroid converted to screen space, because the matrix is
					// applied when drawing in screen coordinates.
					PointF pt = textUpperLeftCorner;
					transform.TransformPoint(ref pt);

					// Rotates by the negated map angle around that screen-space pivot.
					transformation.RotateAt(-angle, pt);
				}

				if((Position & LabelPosition.Top) > 0)
				{
					textUpperLeftCorner.Y -= textSize.Height;
				}
				else if((Position & LabelPosition.Bottom) == 0)
				{// if label position is not bottom
					textUpperLeftCorner.Y -= textSize.Height / 2;
				}
				
				if((Position & LabelPosition.Left) > 0)
				{
					textUpperLeftCorner.X -= textSize.Width;
				}
				else if((Position & LabelPosition.Right) == 0)
				{// if label position is not right
					textUpperLeftCorner.X -= textSize.Width / 2;
				}
			}
			else if(geoObject.GeoType == GeoTypes.Polygon)
			{
				if((Position & LabelPosition.Top) > 0)
				{
					textUpperLeftCorner.Y -= textSize.Height;
				}
				else if((Position & LabelPosition.Bottom) == 0)
				{// if label position is not bottom
					textUpperLeftCorner.Y -= textSize.Height / 2;
				}
				
				if((Position & LabelPosition.Left) > 0)
				{
					textUpperLeftCorner.X -= textSize.Width;
				}
				else if((Position & LabelPosition.Right) == 0)
				{// if label position is not right
					textUpperLeftCorner.X -= textSize.Width / 2;
				}
			}
			else if(geoObject.GeoType == GeoTypes.Segment)
			{
				if((Position & LabelPosition.Top) > 0)
				{
					textUpperLeftCorner.Y -= textSize.Height;
				}
				else if((Position & LabelPosition.Bottom) == 0)
				{// if label position is not bottom
					textUpperLeftCorner.Y -= textSize.Height / 2;
				}
				
				if((Position & LabelPosition.Left) > 0)
				{
					textUpperLeftCorner.X -= textSize.Width;
				}
				else if((Position & LabelPosition.Right) == 0)
				{// if label position is not right
					textUpperLeftCorner.X -= textSize.Width / 2;
				}
			}

			// Object types not handled above keep the unshifted centroid. The transformation stays
			// as passed in unless an along-line polyline set it.
			transform.TransformPoint(ref textUpperLeftCorner);

			return retVal;
		}
		#endregion

		#region CalculateTextLayout
		/// <summary>
		/// Returns zero or more text parts for one geo object. Any exception is swallowed, and the
		/// parts collected so far are returned.
		/// </summary>
		public List<OutputTextPart> CalculateTextLayouts(Geometries.GeoObject geoObject, GISTransform transform, Graphics g)
		{
			List<OutputTextPart> layouts = new List<OutputTextPart>();
			// Composite labels return the sub-labels' parts in order. This label's own text,
			// prefix and suffix are ignored, and a null list gives an empty result.
			if(LabelType == GIS.LabelType.Composite)
			{
				if(ListCompositeLabels != null)
				{
					for(int i = 0; i < ListCompositeLabels.Count; i++)
					{
						layouts.AddRange(ListCompositeLabels[i].CalculateTextLayouts(geoObject, transform, g));
					}
				}

	            return layouts;
            }

            string textValue = null;
            try
            {
                if (LabelType == LabelType.Attribute)
                {
                    object attValue = geoObject.GetAttributeValue(AttributeName);
                    // A null or DBNull attribute produces no label.
                    if (attValue != null && attValue != System.Convert.DBNull)
                    {
                        // Numeric types go through ToStringValue so the format and coefficient
                        // apply. Any other type uses plain ToString and ignores ToStringFormat.
                        if (attValue is string)
                        {
                            textValue = (string)attValue;
                        }
                        else if (attValue is Int16)
                        {
                            textValue = ToStringValue((Int16)attValue);
                        }
                        else if (attValue is Int32)
                        {
                            textValue = ToStringValue((int)attValue);
                        }
                        else if (attValue is Int64)
                        {
                            textValue = ToStringValue((Int64)attValue);
                        }
                        else if (attValue is float)
                        {
                            textValue = ToStringValue((float)attValue);
                        }
                        else if (attValue is double)
                        { 
                            textValue = ToStringValue((double)attValue);
                        }
                        else
                        {
                            textValue = attValue.ToString();
                        }
                    }
                }
                else if (LabelType == LabelType.Area)
                {
                    textValue = ToStringValue(geoObject.GetArea());
                }
                else if (LabelType == LabelType.Perimeter)
                {
                    textValue = ToStringValue(geoObject.GetPerimeter());
                }
                else if (LabelType == LabelType.Text)
                {
                    // A null or empty Text produces no label.
                    if (!string.IsNullOrEmpty(Text))
                        textValue = Text;
                }
                else if (LabelType == LabelType.LengthOfSegment)
                {
                    // Adds one length part per segment, each placed on its own segment. textValue
                    // stays null, so no whole-object label follows and no prefix or suffix is
                    // added.
                    List<Geometries.GeoSegment> lstOfSegments = geoObject.GetListOfSegments();
                    if(lstOfSegments != null)
                    {
                        foreach(Geometries.GeoSegment s in lstOfSegments)
                        {
                            string strDistanceText = ToStringValue(s.GetPerimeter());
                            PointF position = PointF.Empty;
                            System.Drawing.Drawing2D.Matrix transformation = null;
                            if (CalculateLabelPosition(strDistanceText, s, transform,
                               g, ref position, ref transformation))
                            {
                                OutputTextPart textPart = new OutputTextPart(strDistanceText, position, transformation);
                                layouts.Add(textPart);
                            }
                        }
                    }
                }
                // Prefix and suffix are added only to single-text labels. Empty strings are
                // skipped.
                if(textValue != null)
                {
                    if(TextValuePrefix != null && TextValuePrefix.Length > 0)
                    {
                        textValue = TextValuePrefix + textValue;
                    }
                    if(TextValueSuffix != null && TextValueSuffix.Length > 0)
                    {
                        textValue += TextValueSuffix;
                    }
                    PointF position = PointF.Empty;
                    System.Drawing.Drawing2D.Matrix transformation = null;
                    if(CalculateLabelPosition(textValue, geoObject, transform,
                        g, ref position, ref transformation))
                    {
                        OutputTextPart textPart = new OutputTextPart(textValue, position, transformation);
                        layouts.Add(textPart);
                    }
                }
            }
            catch
            {
            }
		    
            return layouts;
		 }

        /// <summary>
        /// With a non-empty format and a non-zero coefficient, the value is multiplied as a double
        /// first. For example, 1500 with 0.001 and "0.0" gives "1.5". Without a format the
        /// coefficient is ignored and default ToString is used.
        /// </summary>
        private string ToStringValue(Int16 val) 
        { 
            if(ToStringFormat != null && ToStringFormat.Length > 0)
            {
                if(DoubleValueKoef != null && DoubleValueKoef != 0)
                {
                    // Multiplying by double? lifts the result to double?, and .Value cannot fail
                    // because of the null check above.
                    return (DoubleValueKoef * val).Value.ToString(ToStringFormat);
                }
                return val.ToString(ToStringFormat);
            }
            return val.ToString();
        }
        /// <summary>
        /// Same rules as the Int16 overload.
        /// </summary>
        private string ToStringValue(int val)
        {
            if(ToStringFormat != null && ToStringFormat.Length > 0)
            {
                if(DoubleValueKoef != null && DoubleValueKoef != 0)
                {
                    return (DoubleValueKoef * val).Value.ToString(ToStringFormat);
                }
                return val.ToString(ToStringFormat);
            }
            return val.ToString();
        }
        private string ToStringValue(Int64 val)
        {
            if(ToStringFormat != null && ToStringFormat.Length > 0)
            {
                if(DoubleValueKoef != null && DoubleValueKoef != 0)
                {
                    return (DoubleValueKoef * val).Value.ToString(ToStringFormat);
                }
                return val.ToString(ToStringFormat);
            }
            return val.ToString();
        }
        private string ToStringValue(float val)
        {
            if(ToStringFormat != null && ToStringFormat.Length > 0)
            {
                if(DoubleValueKoef != null && DoubleValueKoef != 0)
                {
                    return (DoubleValueKoef * val).Value.ToString(ToStringFormat);
                }
                return val.ToString(ToStringFormat);
            }
            return val.ToString();
        }
        /// <summary>
        /// Area and perimeter values are formatted through this overload.
        /// </summary>
        private string ToStringValue(double val)
        {
            if(ToStringFormat != null && ToStringFormat.Length > 0)
            {
                if(DoubleValueKoef != null && DoubleValueKoef != 0)
                {
                    return (DoubleValueKoef * val).Value.ToString(ToStringFormat);
                }
                return val.ToString(ToStringFormat);
            }
            return val.ToString();
        }
		#endregion
	}
	
	/// <summary>
	/// One positioned piece of label text. Coordinates are in screen space, and Transformation is
	/// null unless the text is rotated.
	/// </summary>
	public class OutputTextPart
	{
		public OutputTextPart(string text, PointF coordinates, System.Drawing.Drawing2D.Matrix transformation)
		{
			Text = text;
			Coordinates = coordinates;
			Transformation = transformation;
		}
		public string Text {get;set;}
		public PointF Coordinates {get;set;}
		public System.Drawing.Drawing2D.Matrix Transformation {get;set;}
	}
}
