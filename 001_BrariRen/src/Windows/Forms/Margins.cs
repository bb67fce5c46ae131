using System;
using System.Drawing.Design;
using System.ComponentModel;
using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// This class specifies margins between controls.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(MarginsConverter))]
	public sealed class Margins : ICloneable
	{
		/// <summary>
		/// This specifies if we should use the same values for all sides
		/// </summary>
		internal bool isAll;

		/// <summary>
		/// This specifies the bottom margin
		/// </summary>
		internal int bottom;

		/// <summary>
		/// This specifies the left margin
		/// </summary>
		internal int left;

		/// <summary>
		/// This specifies the right margin
		/// </summary>
		internal int right;

		/// <summary>
		/// This specifies the top margin (or value for all sides when
		/// isAll is true).
		/// </summary>
		internal int top;

		/// <summary>
		/// This specifies the object this instance belongs to (and therefore
		/// needs to be invalidated when this instance is changed).
		/// </summary>
		[NonSerialized]
		private System.Windows.Forms.Control owner;


		#region Public Properties

		/// <summary>
		/// This specifies the control that this <see cref="Margins"/> object belongs to.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		[Browsable(false)]
		public System.Windows.Forms.Control Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		/// <summary>
		/// This specifies the margin for all sides
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public int All
		{
			get
			{
				// All reads as zero whenever the sides are set separately, even if all four are
				// equal.
				if (!this.isAll)
					return 0;

				return this.top;
			}
			set
			{
				// Returns early only when already in All mode with the same value; otherwise
				// leaving separate mode always repaints.
				if (this.isAll && this.top == value)
					return;
				this.isAll = true;
				// All four fields are filled so that leaving All mode later starts from the shared
				// value.
				this.top = this.left = this.right = this.bottom = value;
				UpdateOwner();
			}
		}

		/// <summary>
		/// This specifies the bottom margin
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public int Bottom
		{
			get
			{
				// In All mode every side reports top, whatever value its own field still holds.
				if (this.isAll)
				{
					return this.top;
				}
				return this.bottom;
			}
			set
			{
				if (!this.isAll && this.bottom == value)
					return;
				// Setting any one side leaves All mode; the other sides then report their own
				// fields, which keep the last shared value.
				this.isAll = false;
				this.bottom = value;
				UpdateOwner();
			}
		}

		/// <summary>
		/// This specifies the left margin
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public int Left
		{
			get
			{
				if (this.isAll)
				{
					return this.top;
				}
				return this.left;
			}
			set
			{
				if (!this.isAll && this.left == value)
					return;
				this.isAll = false;
				this.left = value;
				UpdateOwner();
			}
		}

		/// <summary>
		/// This specifies the right margin
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public int Right
		{
			get
			{
				if (this.isAll)
				{
					return this.top;
				}
				return this.right;
			}
			set
			{
				if (!this.isAll && this.right == value)
					return;
				this.isAll = false;
				this.right = value;
				UpdateOwner();
			}
		}

		/// <summary>
		/// This specifies the top margin. If All is checked, then no matter what value is specified all the
		/// other properties will take the same value
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public int Top
		{
			get
			{
				// Reads the field directly because top also holds the shared value in All mode.
				return this.top;
			}
			set
			{
				if (!this.isAll && this.top == value)
					return;
				this.isAll = false;
				this.top = value;
				UpdateOwner();
			}
		}
		#endregion

		#region Constructors and Methods
		/// <summary>
		/// This initializes a new <see cref="Margins"/> instance without any offsets.
		/// </summary>
		public Margins()
		{
			// All sides start at zero, so a new instance means no margin on any side.
			this.isAll = true;
		}

		/// <summary>
		/// This returns a new instance of <see cref="Margins"/> that represents no offsets.
		/// </summary>
		public static Margins MarginsNone()
		{
			return new Margins();
		}

		/// <summary>
		/// This re-draws the owner control.
		/// </summary>
		private void UpdateOwner()
		{
			if (this.owner != null)
			{
				this.owner.Invalidate();
			}
		}
		#region Visual Studio IDE Support
		/// <summary>
		/// This is a helper function used by the designer to support the Reset window of
		/// the All property. Resets the property to zero
		/// </summary>
		private void ResetAll()
		{
			this.All = 0;
		}
		/// <summary>
		/// This is a helper function used by the designer to support the Reset window of
		/// the Bottom property. Resets the property to zero
		/// </summary>
		private void ResetBottom()
		{
			this.Bottom = 0;
		}
		/// <summary>
		/// This is a helper function used by the designer to support the Reset window of
		/// the Left property. Resets the property to zero
		/// </summary>
		private void ResetLeft()
		{
			this.Left = 0;
		}
		/// <summary>
		/// This is a helper function used by the designer to support the Reset window of
		/// the Right property. Resets the property to zero
		/// </summary>
		private void ResetRight()
		{
			this.Right = 0;
		}
		/// <summary>
		/// This is a helper function used by the designer to support the Reset window of
		/// the Top property. Resets the property to zero
		/// </summary>
		private void ResetTop()
		{
			this.Top = 0;
		}

		/// <summary>
		/// This function is used to handle the case where the Form that created this
		/// <see cref="Margins"/> has changed size. In this case, scale the offsets accordingly
		/// </summary>
		internal void UpdateOffsets(float scaleX, float scaleY)
		{
			// Casting to int truncates toward zero; for example 5 scaled by 1.5 gives 7. No
			// repaint happens here.
			this.top = (int)(this.top * scaleY);
			this.left = (int)(this.left * scaleX);
			this.right = (int)(this.right * scaleX);
			this.bottom = (int)(this.bottom * scaleY);
		}

		/// <summary>
		/// This returns whether the value of the specified member should be serialized.
		/// </summary>
		private bool ShouldSerializeAll()
		{
			// In All mode only All is written out and the single sides are not, so the designer
			// restores either the shared value or the separate values.
			return (this.isAll == true && this.top != 0);
		}
		/// <summary>
		/// This returns whether the value of the specified member should be serialized.
		/// </summary>
		private bool ShouldSerializeBottom()
		{
			return (this.isAll == false && this.bottom != 0);
		}
		/// <summary>
		/// This returns whether the value of the specified member should be serialized.
		/// </summary>
		private bool ShouldSerializeLeft()
		{
			return (this.isAll == false && this.left != 0);
		}
		/// <summary>
		/// This returns whether the value of the specified member should be serialized.
		/// </summary>
		private bool ShouldSerializeRight()
		{
			return (this.isAll == false && this.right != 0);
		}
		/// <summary>
		/// This returns whether the value of the specified member should be serialized.
		/// </summary>
		private bool ShouldSerializeTop()
		{
			return (this.isAll == false && this.top != 0);
		}
		#endregion
		#endregion
		#region ICloneable Members
		object ICloneable.Clone()
		{
			Margins newMargining = new Margins();
			// Copies the fields directly, so no repaint occurs, and the owner is not copied.
			newMargining.isAll = this.isAll;
			newMargining.bottom = this.bottom;
			newMargining.right = this.right;
			newMargining.top = this.top;
			newMargining.left = this.left;
			return newMargining;
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// This compares two instances of this type to determine if they are equal.
		/// </summary>
		public override bool Equals(object other)
		{
			Margins m = other as Margins;
			return m != null && this.isAll == m.isAll &&
				this.bottom == m.bottom && this.left == m.left &&
				this.top == m.top && this.right == m.right;
		}

		/// <summary>
		/// This gets the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Built from the same values that Equals compares.
			return this.isAll.GetHashCode() ^ this.left ^ (this.top << 8) ^ (this.right << 16) ^ (this.bottom << 24);
		}

		/// <summary>
		/// This returns a <see cref="String"/> representation of this instance.
		/// </summary>
		public override string ToString()
		{
			return String.Empty;
		}
		#endregion
	}
}
