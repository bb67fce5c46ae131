using System;
using System.ComponentModel;
using BrariRen.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// This object defines a corner style for an object to use with its border.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(CornerStyleConverter))]
	public class CornerStyle : ICloneable
	{
		/// <summary>
		/// Never assigned, so it holds the default Size of zero width and height; every "no radii"
		/// test compares against it.
		/// </summary>
		private static Size EMPTY_SIZE_STRUCTURE;
		private CornerType cornerType;
		private LineStyle lineStyle;
		private Size borderCornerRadii;
		
		/// <summary>
		/// Not serialized, so a deserialized instance has no owner until Owner is set again, and
		/// changes do not repaint anything until then.
		/// </summary>
		[NonSerialized]
		private System.Windows.Forms.Control owner;

		/// <summary>
		/// This specifies the type of corner to be used.
		/// </summary>
		[DefaultValue(CornerType.Normal), RefreshProperties(RefreshProperties.All)]
		public CornerType CornerType
		{
			get { return this.cornerType; }
			set
			{
				// Assigning the current value skips both the enum check and the repaint.
				if (this.cornerType != value)
				{
					if (Enum.IsDefined(typeof(CornerType), value) == false) throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(CornerType));
					this.cornerType = value;
					UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This specifies the line style for the border.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public LineStyle LineStyle
		{
			get { return this.lineStyle; }
			set
			{
				// Stores the given instance rather than a copy, so the caller shares it; a null
				// value throws on the Owner assignment below.
				this.lineStyle = value;
				this.lineStyle.Owner = this.owner;
				UpdateOwner();
			}
		}

		/// <summary>
		/// This specifies the curved radii of the corners if the <see cref="CornerType"/> is set to <see cref="CornerType.SpecialRounded"/>.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public Size BorderCornerRadii
		{
			get { return borderCornerRadii; }
			set
			{
				if (value != this.borderCornerRadii)
				{
					this.borderCornerRadii = value;
					UpdateOwner();
				}
			}
		}

		/// <summary>
		/// This specifies the owner that this instance belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Windows.Forms.Control Owner
		{
			get {return this.owner;}
			set
			{
				// Passes the owner on so changes made directly to the line style also repaint this
				// control.
				this.owner = value;
				this.lineStyle.Owner = this.owner;
			}
		}

		/// <summary>
		/// This initializes a new default instance of the <see cref="CornerStyle"/> object.
		/// </summary>
		public CornerStyle()
		{
			// Runs before lineStyle exists; this works only because UpdateOwner touches the owner
			// and not lineStyle.
			this.CornerType = CornerType.Normal;
			this.lineStyle = new LineStyle();
			this.borderCornerRadii = EMPTY_SIZE_STRUCTURE;
		}

		/// <summary>
		/// This initializes a new instance of the <see cref="CornerStyle"/> object.
		/// </summary>
		/// <param name="cornerType">The <see cref="Forms.CornerType"/> to apply.</param>
		/// <param name="lineStyle">The <see cref="Forms.LineStyle"/> to apply.</param>
		public CornerStyle(CornerType cornerType, LineStyle lineStyle)
			: this()
		{
			this.CornerType = cornerType;
			// Clones the argument so later changes to the caller's instance do not reach this one;
			// the clone has no owner until Owner is set.
			this.lineStyle = lineStyle.Clone() as LineStyle;
		}

		/// <summary>
		/// This initializes a new instance of the <see cref="CornerStyle"/> object.
		/// </summary>
		/// <param name="borderCornerRadii">The specific Size of the border curvature to apply.</param>
		/// <param name="cornerType">The <see cref="Forms.CornerType"/> to apply.</param>
		/// <param name="lineStyle">The <see cref="Forms.LineStyle"/> to apply.</param>
		public CornerStyle(Size borderCornerRadii, CornerType cornerType, LineStyle lineStyle)
			: this(cornerType, lineStyle)
		{
			this.BorderCornerRadii = borderCornerRadii;
		}

		/// <summary>
		/// This indicates whether this instance is equal to the default settings.
		/// </summary>
		public bool IsDefaultCornerStyle
		{
			get
			{
				// Default means Normal corners, a default line style and zero radii, matching what
				// the parameterless constructor builds.
				return this.CornerType == CornerType.Normal && this.lineStyle.IsDefaultLineStyle && this.borderCornerRadii == EMPTY_SIZE_STRUCTURE;
			}
		}

		/// <summary>
		/// This copies all data from the specified instance of <see cref="CornerStyle"/>.
		/// </summary>
		public void CopyFrom(CornerStyle cornerStyle)
		{
			this.CornerType = cornerStyle.CornerType;
			// Copies into the existing line style instead of replacing it, so its owner link is
			// kept.
			this.lineStyle.CopyFrom(cornerStyle.LineStyle);
			this.BorderCornerRadii = cornerStyle.BorderCornerRadii;
		}

		private void UpdateOwner()
		{
			if (this.owner != null)
			{
				owner.Invalidate();
			}
		}

		#region ICloneable Members

		/// <summary>
		/// This creates a copy of this instance.
		/// </summary>
		public object Clone()
		{
			// The copy has no owner; the caller must set Owner before its changes repaint
			// anything.
			CornerStyle cs = new CornerStyle();
			cs.CornerType = this.CornerType;
			cs.LineStyle = this.lineStyle.Clone() as LineStyle;
			cs.BorderCornerRadii = borderCornerRadii;
			return cs;
		}

		#endregion

		#region Serialization Support
		/// <summary>
		/// This specifies whether the <see cref="BorderCornerRadii"/> property should be serialized. This is to
		/// support the Visual Studio IDE.
		/// </summary>
		protected bool ShouldSerializeBorderCornerRadii()
		{
			// Radii are written out only when not zero, which is also what Reset restores.
			return this.borderCornerRadii != EMPTY_SIZE_STRUCTURE;
		}

		/// <summary>
		/// This resets the specified value to the default value. This is to support the Visual Studio IDE.
		/// </summary>
		protected void ResetBorderCornerRadii()
		{
			this.BorderCornerRadii = EMPTY_SIZE_STRUCTURE;
			this.UpdateOwner();
		}
		#endregion
	}
}
