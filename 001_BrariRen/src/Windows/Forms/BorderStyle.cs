using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// The four sides and four corners of a region's border. Sides run top, right, bottom, left,
	/// the order RegionPainter draws them in.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BorderStyleConverter))]
	[Editor(typeof(BorderStyleEditor), typeof(UITypeEditor))]
	public class BorderStyle : ICloneable
	{
		private LineStyle topLine = new LineStyle();
		private LineStyle rightLine = new LineStyle();
		private LineStyle bottomLine = new LineStyle();
		private LineStyle leftLine = new LineStyle();
		private CornerStyle topLeftCorner = new CornerStyle();
		private CornerStyle topRightCorner = new CornerStyle();
		private CornerStyle bottomRightCorner = new CornerStyle();
		private CornerStyle bottomLeftCorner = new CornerStyle();

		[NonSerialized]
		private System.Windows.Forms.Control owner;

		/// <summary>
		/// This initializes a border of four default lines and four default corners.
		/// </summary>
		public BorderStyle()
		{
		}

		/// <summary>
		/// This initializes a border from six values a side, given top, right, bottom, left: ARGB
		/// colour, dash style, visibility, width, padding and spacing. The corners stay default.
		/// </summary>
		public BorderStyle(
			int topColor, int topDashStyle, bool topVisible, float topWidth, float topPadding, float topSpacing,
			int rightColor, int rightDashStyle, bool rightVisible, float rightWidth, float rightPadding, float rightSpacing,
			int bottomColor, int bottomDashStyle, bool bottomVisible, float bottomWidth, float bottomPadding, float bottomSpacing,
			int leftColor, int leftDashStyle, bool leftVisible, float leftWidth, float leftPadding, float leftSpacing)
		{
			this.topLine = MakeLine(topColor, topDashStyle, topVisible, topWidth, topPadding, topSpacing);
			this.rightLine = MakeLine(rightColor, rightDashStyle, rightVisible, rightWidth, rightPadding, rightSpacing);
			this.bottomLine = MakeLine(bottomColor, bottomDashStyle, bottomVisible, bottomWidth, bottomPadding, bottomSpacing);
			this.leftLine = MakeLine(leftColor, leftDashStyle, leftVisible, leftWidth, leftPadding, leftSpacing);
		}

		private static LineStyle MakeLine(int color, int dashStyle, bool visible, float width, float padding, float spacing)
		{
			LineStyle line = new LineStyle(Color.FromArgb(color), (DashStyle)dashStyle, visible, width);
			line.Padding = padding;
			line.Spacing = spacing;
			return line;
		}

		#region Sides and corners

		[RefreshProperties(RefreshProperties.All)]
		public LineStyle TopLine
		{
			get { return this.topLine; }
			set { this.topLine = value; this.AdoptLine(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public LineStyle RightLine
		{
			get { return this.rightLine; }
			set { this.rightLine = value; this.AdoptLine(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public LineStyle BottomLine
		{
			get { return this.bottomLine; }
			set { this.bottomLine = value; this.AdoptLine(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public LineStyle LeftLine
		{
			get { return this.leftLine; }
			set { this.leftLine = value; this.AdoptLine(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public CornerStyle TopLeftCorner
		{
			get { return this.topLeftCorner; }
			set { this.topLeftCorner = value; this.AdoptCorner(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public CornerStyle TopRightCorner
		{
			get { return this.topRightCorner; }
			set { this.topRightCorner = value; this.AdoptCorner(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public CornerStyle BottomRightCorner
		{
			get { return this.bottomRightCorner; }
			set { this.bottomRightCorner = value; this.AdoptCorner(value); }
		}

		[RefreshProperties(RefreshProperties.All)]
		public CornerStyle BottomLeftCorner
		{
			get { return this.bottomLeftCorner; }
			set { this.bottomLeftCorner = value; this.AdoptCorner(value); }
		}

		private void AdoptLine(LineStyle line)
		{
			line.Owner = this.owner;
			this.UpdateOwner();
		}

		private void AdoptCorner(CornerStyle corner)
		{
			corner.Owner = this.owner;
			this.UpdateOwner();
		}

		/// <summary>
		/// This specifies the control repainted when any side or corner changes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			get { return this.owner; }
			set
			{
				this.owner = value;
				foreach (LineStyle side in this.GetSides())
					side.Owner = value;
				foreach (CornerStyle corner in this.GetCorners())
					corner.Owner = value;
			}
		}

		/// <summary>
		/// Gets the sides in the order top, right, bottom, left.
		/// </summary>
		public LineStyle[] GetSides()
		{
			return new LineStyle[] { this.topLine, this.rightLine, this.bottomLine, this.leftLine };
		}

		/// <summary>
		/// Gets the corners in the order top-left, top-right, bottom-right, bottom-left.
		/// </summary>
		public CornerStyle[] GetCorners()
		{
			return new CornerStyle[] { this.topLeftCorner, this.topRightCorner, this.bottomRightCorner, this.bottomLeftCorner };
		}

		#endregion

		#region State

		/// <summary>
		/// True while every side and corner equals what the parameterless constructor builds.
		/// </summary>
		[Browsable(false)]
		public bool IsDefaultBorderStyle
		{
			get
			{
				foreach (LineStyle side in this.GetSides())
					if (!side.IsDefaultLineStyle)
						return false;
				foreach (CornerStyle corner in this.GetCorners())
					if (!corner.IsDefaultCornerStyle)
						return false;
				return true;
			}
		}

		/// <summary>
		/// True when any side or corner line is visible.
		/// </summary>
		[Browsable(false)]
		public bool HasVisibleBorder
		{
			get
			{
				foreach (LineStyle side in this.GetSides())
					if (side.Visible)
						return true;
				foreach (CornerStyle corner in this.GetCorners())
					if (corner.LineStyle.Visible)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Returns the bounds less the room each visible side takes (spacing, width and padding).
		/// </summary>
		public Rectangle SubtractBorders(Rectangle bounds)
		{
			int top = (int)this.topLine.GetOffset();
			int right = (int)this.rightLine.GetOffset();
			int bottom = (int)this.bottomLine.GetOffset();
			int left = (int)this.leftLine.GetOffset();
			return new Rectangle(bounds.Left + left, bounds.Top + top, bounds.Width - left - right, bounds.Height - top - bottom);
		}

		#endregion

		#region Applying one setting everywhere

		public void ApplyColor(Color color)
		{
			foreach (LineStyle line in this.GetAllLines())
				line.Color = color;
		}

		public void ApplyLineDashStyle(DashStyle dashStyle)
		{
			foreach (LineStyle line in this.GetAllLines())
				line.Style = dashStyle;
		}

		public void ApplyLineWidth(float width)
		{
			foreach (LineStyle line in this.GetAllLines())
				line.Width = width;
		}

		public void ApplyBorderCornerRadii(Size radii)
		{
			foreach (CornerStyle corner in this.GetCorners())
				corner.BorderCornerRadii = radii;
		}

		private LineStyle[] GetAllLines()
		{
			CornerStyle[] corners = this.GetCorners();
			return new LineStyle[] { this.topLine, this.rightLine, this.bottomLine, this.leftLine,
				corners[0].LineStyle, corners[1].LineStyle, corners[2].LineStyle, corners[3].LineStyle };
		}

		#endregion

		#region Presets

		/// <summary>
		/// A border with every side and corner hidden.
		/// </summary>
		public static BorderStyle BorderNone()
		{
			BorderStyle border = new BorderStyle();
			foreach (LineStyle line in border.GetAllLines())
				line.Visible = false;
			return border;
		}

		/// <summary>
		/// Four visible sides and four visible corners of the given type.
		/// </summary>
		public static BorderStyle BorderVisible(Color color, float width, DashStyle dashStyle, CornerType cornerType)
		{
			return Preset(color, width, dashStyle, cornerType, true, true);
		}

		/// <summary>
		/// Four visible sides; only the top corners are visible and of the given type.
		/// </summary>
		public static BorderStyle BorderVisibleCornersTop(Color color, float width, DashStyle dashStyle, CornerType cornerType)
		{
			return Preset(color, width, dashStyle, cornerType, true, false);
		}

		/// <summary>
		/// Four visible sides; only the bottom corners are visible and of the given type.
		/// </summary>
		public static BorderStyle BorderVisibleCornersBottom(Color color, float width, DashStyle dashStyle, CornerType cornerType)
		{
			return Preset(color, width, dashStyle, cornerType, false, true);
		}

		private static BorderStyle Preset(Color color, float width, DashStyle dashStyle, CornerType cornerType, bool top, bool bottom)
		{
			BorderStyle border = new BorderStyle();
			border.ApplyColor(color);
			border.ApplyLineWidth(width);
			border.ApplyLineDashStyle(dashStyle);
			border.ApplyBorderCornerRadii(new Size(10, 10));
			CornerStyle[] corners = border.GetCorners();
			for (int i = 0; i < corners.Length; i++)
			{
				bool visible = i < 2 ? top : bottom;
				corners[i].LineStyle.Visible = visible;
				corners[i].CornerType = visible ? cornerType : CornerType.Normal;
			}
			return border;
		}

		#endregion

		#region Copying and comparing

		/// <summary>
		/// Copies every side and corner into this instance's own objects, keeping their owner.
		/// </summary>
		public void CopyFrom(BorderStyle borderStyle)
		{
			LineStyle[] sides = this.GetSides(), otherSides = borderStyle.GetSides();
			for (int i = 0; i < sides.Length; i++)
				sides[i].CopyFrom(otherSides[i]);
			CornerStyle[] corners = this.GetCorners(), otherCorners = borderStyle.GetCorners();
			for (int i = 0; i < corners.Length; i++)
				corners[i].CopyFrom(otherCorners[i]);
			this.UpdateOwner();
		}

		/// <summary>
		/// A deep copy with no owner.
		/// </summary>
		public object Clone()
		{
			BorderStyle border = new BorderStyle();
			border.CopyFrom(this);
			return border;
		}

		public override bool Equals(object obj)
		{
			BorderStyle other = obj as BorderStyle;
			if (other == null)
				return false;
			LineStyle[] lines = this.GetAllLines(), otherLines = other.GetAllLines();
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].GetCode() != otherLines[i].GetCode() || lines[i].Visible != otherLines[i].Visible
					|| lines[i].Padding != otherLines[i].Padding || lines[i].Spacing != otherLines[i].Spacing)
					return false;
			}
			CornerStyle[] corners = this.GetCorners(), otherCorners = other.GetCorners();
			for (int i = 0; i < corners.Length; i++)
			{
				if (corners[i].CornerType != otherCorners[i].CornerType || corners[i].BorderCornerRadii != otherCorners[i].BorderCornerRadii)
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return this.topLine.GetCode().GetHashCode();
		}

		#endregion

		private void UpdateOwner()
		{
			if (this.owner != null)
			{
				this.owner.Invalidate();
			}
		}
	}
}
