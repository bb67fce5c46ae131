using System;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using BrariRen.Windows.Forms.Design;
using System.Drawing;
using System.Globalization;
using Convert = System.Convert;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// This object defines a line style for an object to use as the border.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(LineStyleConverter))]
	public class LineStyle : ICloneable
	{
		/// <summary>
		/// Padding and spacing are left at zero by every constructor; Clone carries them over.
		/// </summary>
		private Color color;
		private DashStyle style;
		private LineCap startCap, endCap;
		private DashCap dashCap;
		private bool visible;
		private float width;
		private float padding;
		private float spacing;
		[NonSerialized]
		private System.Windows.Forms.Control owner;

		/// <summary>
		/// This initializes a new instance of the <see cref="LineStyle"/> object.
		/// </summary>
		/// <param name="color">The <see cref="Color"/> of the line.</param>
		/// <param name="dashStyle">The <see cref="DashStyle"/> to use.</param>
		/// <param name="visible">Whether the line should be visible.</param>
		/// <param name="width">The width of the line in pixels.</param>
		/// <param name="dashCap">The <see cref="DashCap"/> of the ends of the line.</param>
		/// <param name="startCap">The <see cref="LineCap"/> of the beginning of the line.</param>
		/// <param name="endCap">The <see cref="LineCap"/> of the end of the line.</param>
		public LineStyle(Color color, DashStyle dashStyle, bool visible, float width,
			DashCap dashCap, LineCap startCap, LineCap endCap)
			: this(color, dashStyle, visible, width)
		{
			this.dashCap = dashCap;
			this.startCap = startCap;
			this.endCap = endCap;
		}

		/// <summary>
		/// This initializes a new instance of the <see cref="LineStyle"/> object.
		/// </summary>
		/// <param name="color">The <see cref="Color"/> of the line.</param>
		/// <param name="dashStyle">The <see cref="DashStyle"/> to use.</param>
		/// <param name="visible">Whether the line should be visible.</param>
		/// <param name="width">The width of the line in pixels.</param>
		/// <param name="dashCap">The <see cref="DashCap"/> of the ends of the line.</param>
		/// <param name="startCap">The <see cref="LineCap"/> of the beginning of the line.</param>
		/// <param name="endCap">The <see cref="LineCap"/> of the end of the line.</param>
		public LineStyle(Color color, DashStyle dashStyle, bool visible, double width,
			DashCap dashCap, LineCap startCap, LineCap endCap)
			: this(color, dashStyle, visible, (float)width)
		{
			this.dashCap = dashCap;
			this.startCap = startCap;
			this.endCap = endCap;
		}

		/// <summary>
		/// This initializes a new instance of the <see cref="LineStyle"/> object.
		/// </summary>
		/// <param name="color">The <see cref="Color"/> of the line.</param>
		/// <param name="dashStyle">The <see cref="DashStyle"/> to use.</param>
		/// <param name="visible">Whether the line should be visible.</param>
		/// <param name="width">The width of the line in pixels.</param>
		public LineStyle(Color color, DashStyle dashStyle, bool visible, float width)
			: this()
		{
			this.color = color;
			this.style = dashStyle;
			this.visible = visible;
			this.width = width;
		}

		/// <summary>
		/// This initializes a default instance of <see cref="LineStyle"/>.
		/// </summary>
		public LineStyle()
		{
			// Goes through the property setters, which need no owner here because none is set yet.
			this.Color = Color.Black;
			this.Style = DashStyle.Solid;
			this.dashCap = DashCap.Flat;
			this.startCap = this.endCap = LineCap.Flat;
			this.visible = true;
			this.width = 1.0F;
		}

		/// <summary>
		/// This specifies the owner of this instance.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			get {return this.owner;}
			set { this.owner = value; }
		}

		/// <summary>
		/// This gets or sets the <see cref="Color"/> of the line.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color Color
		{
			get { return this.color; }
			set
			{
				this.color = value;
				this.UpdateOwner();
			}
		}

		/// <summary>
		/// This gets or sets the <see cref="DashStyle"/> of this instance.
		/// </summary>
		[DefaultValue(typeof(DashStyle), "Solid")]
		public DashStyle Style
		{
			get { return this.style; }
			set
			{
				if (this.style != value)
				{
					// The check runs only when the value changes, so an undefined value equal to
					// the current one is accepted silently.
					if (Enum.IsDefined(typeof(DashStyle), value) == false) throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(DashStyle));
					this.style = value;
					this.UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This gets or sets the <see cref="DashCap"/> of this instance.
		/// </summary>
		[DefaultValue(typeof(DashCap), "Flat")]
		public DashCap DashCap
		{
			get { return this.dashCap; }
			set
			{
				if (this.dashCap != value)
				{
					if (Enum.IsDefined(typeof(DashCap), value) == false) throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(DashCap));
					this.dashCap = value;
					this.UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This gets or sets the <see cref="LineCap"/> of the start of this instance.
		/// </summary>
		[DefaultValue(typeof(LineCap), "Flat")]
		public LineCap StartCap
		{
			get { return this.startCap; }
			set
			{
				if (this.startCap != value)
				{
					if (Enum.IsDefined(typeof(LineCap), value) == false) throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(LineCap));
					this.startCap = value;
					this.UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This gets or sets the <see cref="LineCap"/> of the end of this instance.
		/// </summary>
		[DefaultValue(typeof(LineCap), "Flat")]
		public LineCap EndCap
		{
			get { return this.endCap; }
			set
			{
				if (this.endCap != value)
				{
					if (Enum.IsDefined(typeof(LineCap), value) == false) throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(LineCap));
					this.endCap = value;
					this.UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This gets or sets whether the line should be visible when drawn.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				this.visible = value;
				this.UpdateOwner();
			}
		}

		/// <summary>
		/// This gets or sets the thickness of the line in pixels.
		/// </summary>
		[DefaultValue(1.0F)]
		public float Width
		{
			get { return this.width; }
			set
			{
				this.width = value;
				this.UpdateOwner();
			}
		}

		/// <summary>
		/// This gets or sets the amount between the line and the <see cref="Owner"/>.
		/// </summary>
		[DefaultValue(0.0F)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public float Spacing
		{
			get { return this.spacing; }
			set
			{
				this.spacing = value;
				this.UpdateOwner();
			}
		}

		/// <summary>
		/// This gets or sets the size of the padding between each segment.
		/// </summary>
		[DefaultValue(0.0F)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float Padding
		{
			get { return this.padding; }
			set
			{
				this.padding = value;
				this.UpdateOwner();
			}
		}

		/// <summary>
		/// This indicates whether this instance is equal to the default settings.
		/// </summary>
		public bool IsDefaultLineStyle
		{
			get
			{
				// Padding and spacing are not considered, so an instance that differs only in
				// those still counts as default.
				return (this.color == System.Drawing.Color.Black) && (this.style == System.Drawing.Drawing2D.DashStyle.Solid) && (this.dashCap == DashCap.Flat) &&
					(this.startCap == LineCap.Flat) && (this.endCap == LineCap.Flat) && this.visible && (this.width == 1.0f);
			}
		}

		/// <summary>
		/// This copies the data from the specified instance.
		/// </summary>
		public void CopyFrom(LineStyle lineStyle)
		{
			this.Color = lineStyle.Color;
			// Each setter repaints the owner on its own, so one copy can invalidate the owner up
			// to nine times.
			this.Style = lineStyle.Style;
			this.Visible = lineStyle.Visible;
			this.Width = lineStyle.Width;
			this.Padding = lineStyle.Padding;
			this.Spacing = lineStyle.Spacing;
			this.DashCap = lineStyle.DashCap;
			this.StartCap = lineStyle.StartCap;
			this.EndCap = lineStyle.EndCap;
		}

		/// <summary>
		/// This gets the graphical spacing offset that this instance needs to correctly draw with padding.
		/// </summary>
		public float GetOffset()
		{
			float result = 0.0f;
			if (this.visible)
			{
				// Example: a visible 2-pixel line with spacing 1 and padding 3 needs an offset of
				// 6; a hidden line needs none.
				result = this.spacing + this.width + this.padding;
			}
			return result;
		}

		private void UpdateOwner()
		{
			if (this.owner != null)
			{
				this.owner.Invalidate();
			}
		}

		#region ICloneable Members

		/// <summary>
		/// This creates a copy of this instance.
		/// </summary>
		public object Clone()
		{
			LineStyle ls = new LineStyle(
					this.Color, this.Style, this.Visible, this.Width, this.DashCap,
					this.StartCap, this.EndCap);
			ls.Padding = this.padding;
			ls.Spacing = this.spacing;
			return ls;
		}

		#endregion

		/// <summary>
		/// This creates a long object that contains data as settings.
		/// </summary>
		public long GetCode()
		{
			long result = 0;
			// Packs the settings into one number: dash style in bits 0 to 3, dash cap from bit 4,
			// start cap from bit 6, end cap from bit 14 (eight bits each, room for the anchor and
			// custom caps), ARGB colour from bit 22, and width in tenths from bit 54.
			long addValue = Convert.ToByte(this.style, CultureInfo.InvariantCulture);
			long addValue2 = Convert.ToByte(this.dashCap, CultureInfo.InvariantCulture);
			addValue2 = addValue2 << 4;	// 4
			long addValue3 = Convert.ToByte(this.startCap, CultureInfo.InvariantCulture);
			addValue3 = addValue3 << 6;	// 14
			long addValue4 = Convert.ToByte(this.endCap, CultureInfo.InvariantCulture);
			addValue4 = addValue4 << 14;	// 22
			// ToArgb is signed, so a colour with alpha of 128 or more is negative and sign-extends
			// into the width bits above it.
			long addValue5 = this.color.ToArgb();
			addValue5 = addValue5 << 22;	// 54
			// Width is truncated to tenths; for example 1.25 becomes 12, so widths differing by
			// less than 0.1 can give the same code.
			long addValue6 = (int)(this.Width * 10);
			addValue6 = addValue6 << 54;	// 64
			// Parts are added rather than combined bitwise, so a value wider than its slot carries
			// into the next field.
			result = addValue + addValue2 + addValue3 + addValue4 + addValue5 + addValue6;
			return result;
		}
	}
}
