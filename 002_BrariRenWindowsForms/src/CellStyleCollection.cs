using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Declares a collection of <see cref="CellStyle"/> objects.
	/// </summary>
	[
		Serializable
	]
	public sealed class CellStyleCollection: CollectionBase
	{
		/// <summary>
		/// Gets or sets the owner for this <c>CellStyle</c> collection.
		/// </summary>
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), DefaultValue( null )]
		public Control Owner
		{
			get { return _owner; }
			set
			{
				_owner = value;
				// Setting the owner pushes it to every style already in the list.
				setOwner( _owner );
			}
		}
		
		private void setOwner( Control owner )
		{
			foreach( CellStyle cs in List )
			{
				cs.Owner = owner;
			}
		}
		
		[NonSerialized]
		private Control _owner;

        /// <summary>
        /// Gets or sets a specific element by index.
        /// </summary>
		public CellStyle this[Int32 index]
		{
			get { return (CellStyle)List[index]; }
			set { List[index] = value; }
		}
		protected override void OnClear()
		{
			base.OnClear();
			// The list is already empty when OnClear runs, so this loop changes no owners.
			setOwner( null );
		}
		protected override void OnInsertComplete( int index, object value )
		{
			// New or replacing items take the collection's owner, and removed or replaced ones are
			// detached by setting their owner to null.
			base.OnInsertComplete (index, value);
			((CellStyle)value).Owner = _owner;
		}
		protected override void OnRemoveComplete( int index, object value )
		{
			base.OnRemoveComplete (index, value);
			((CellStyle)value).Owner = null;
		}
		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			base.OnSetComplete (index, oldValue, newValue);
			((CellStyle)newValue).Owner = _owner;
			((CellStyle)oldValue).Owner = null;
		}
		/// <summary>
		/// Adds the given item to the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>Returns the index of the added item.</returns>
		public Int32 Add( CellStyle value )
        {
            return List.Add( value );
        }
		/// <summary>
		/// Adds the given items to the collection.
		/// </summary>
		/// <param name="values">The items to add.</param>
		public void AddRange( CellStyle[] values )
		{
			foreach( CellStyle cs in values )
			{
				// A null array throws here; items added before a failure stay in the list.
				List.Add( cs );
			}
		}
		/// <summary>
		/// Determines whether a certain value is in the collection.
		/// </summary>
		/// <param name="value">The value to search for.</param>
		/// <returns>Returns a value indicating whether the given value is
		/// present in the collection.</returns>
		public Boolean Contains( CellStyle value ) 
		{
			return List.Contains( value );
		}
		/// <summary>
		/// Copies the indexed items to the given array.
		/// </summary>
		/// <param name="array">THe array to copy the items into.</param>
		/// <param name="index">The index to use to begin the copy.</param>
        public void CopyTo( CellStyle[] array, Int32 index )
        {
            List.CopyTo( array, index );
        }
		/// <summary>
		/// Gets the index of the given <c>CellStyle</c> object.
		/// </summary>
		/// <param name="value">The <c>CellStyle</c> to determine the index of.</param>
		/// <returns>Returns the index of the given <c>CellStyle</c>.</returns>
		public Int32 IndexOf( CellStyle value ) 
		{
            return List.IndexOf( value );
		}
		/// <summary>
		/// Inserts the given value within the list at the given index.
		/// </summary>
		/// <param name="index">The index to insert the value at.</param>
		/// <param name="value">The value to insert.</param>
		public void Insert( Int32 index, CellStyle value ) 
		{
			List.Insert( index, value );
		}
		/// <summary>
		/// Removes the given value from the collection.
		/// </summary>
		/// <param name="value">The value to remove.</param>
		public void Remove( CellStyle value )
		{
			List.Remove( value );
		}
	}
}
