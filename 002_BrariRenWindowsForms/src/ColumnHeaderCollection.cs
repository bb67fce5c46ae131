using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// A collection of ColumnHeaders for use in the TableStyle class.
	/// </summary>
	[Serializable()]
	public sealed class ColumnHeaderCollection : CollectionBase
	{
		#region Private Variables
		
		/// <summary>
		/// Not serialized, so a deserialized collection has no owner until Owner is set again.
		/// </summary>
		[NonSerialized] private Control _owner = null;
				
		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ColumnHeaderCollection class.
		/// </summary>
		public ColumnHeaderCollection()
		{
		}

		#endregion
		#region Object Properties
		
		/// <summary>
		/// Gets or sets the owner control for this collection.  Any items added to this collection will automatically
		/// be assigned this value as their 'Owner' property.
		/// </summary>
		[
			Browsable(false),
			DefaultValue(null),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Control Owner
		{
			get
			{
				return this._owner;
			}
			// Setting the owner pushes it to every item already held, so items added before the
			// owner was known still get it.
			set
			{
				this._owner = value;
				// Propogate that change to all the items in the collection
				this.SetItemOwners(this._owner);
			}
		}
		
		/// <summary>
		/// Sets or gets the item at the specified position in the collection
		/// </summary>
		public ColumnHeader this[int index]
		{
			get
			{
				return (ColumnHeader)List[index];
			}
			// Old and new items swap Owner in OnSetComplete, so callers need not fix owners
			// themselves.
			set
			{
				// passes the new value to the IList
				// OnSetComplete gets called by the CollectionBase
				// when the set operation is complete. This is where
				// cleanup for the old value should be done and setup
				// should be done for new value
				List[index] = value;
			}
		}

		#endregion
		#region CollectionList Overrides

		/// <summary>
		/// Called during the Clear() operation of the base class. Any ColumnHeader objects that have been assigned this collection as their
		/// Owner will be set back to NULL.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();

			// Runs after the base clear, so the list is already empty and no item gets its owner
			// reset here.
			this.SetItemOwners(null);
		}

		/// <summary>
		/// Called after an item has been successfully inserted into the base list class.  Any ColumnHeader items this collection as its Owner.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// The cast throws InvalidCastException for anything that is not a ColumnHeader, and
			// for null.
			base.OnInsertComplete(index, value);

			// Set owner to the value that has just been added
			((ColumnHeader)value).Owner = this._owner;
		}

		/// <summary>
		/// Called after an item has been successfully removed from the base list class.
		/// Any ColumnHeader items that have this collection as its Owner will have their Owner set back to NULL.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			// Remove owner from the value that has just been removed
			((ColumnHeader)value).Owner = null;
		}

		/// <summary>
		/// Called after an item has been changed in the base list class.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// Both values are cast, so replacing or putting a null item throws after the list has
			// already changed.
			base.OnSetComplete(index, oldValue, newValue);

			// We should remove the owner from the old value, and add the owner to the new value.
			((ColumnHeader)oldValue).Owner = null;
			((ColumnHeader)newValue).Owner = this._owner;
		}

		#endregion
		#region Object Methods

		/// <summary>
		/// Adds a ColumnHeader to the collection
		/// </summary>
		public int Add(ColumnHeader value)
		{
			return this.List.Add(value);
		}

		/// <summary>
		/// Added collection of ColumnHeaders to the collection
		/// </summary>
		public void AddRange(ColumnHeader[] values)
		{
			// Each item goes through List.Add so every one receives the owner; a null array throws
			// before any item is added.
			foreach( ColumnHeader ch in values )
				this.List.Add( ch );
		}

		/// <summary>
		/// Determines whether or not the specified ColumnHeader is in this collection
		/// </summary>
		public bool Contains(ColumnHeader value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Copies the collection into an array
		/// </summary>
		public void CopyTo(ColumnHeader[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specified ColumnHeader in the collection
		/// </summary>
		public int IndexOf(ColumnHeader value)
		{
			return(this.List.IndexOf(value));
		}

		/// <summary>
		/// Inserts the specified ColumnHeader into the collection at the specified position
		/// </summary>
		public void Insert(int index, ColumnHeader value)
		{
			this.List.Insert(index, value);
		}

		/// <summary>
		/// Removes the specified ColumnHeader from the collection
		/// </summary>
		public void Remove(ColumnHeader value)
		{
			this.List.Remove(value);
		}

		#endregion
		#region Helper Methods

		/// <summary>
		/// Sets all items' Owner property.
		/// </summary>
		private void SetItemOwners(Control newOwner)
		{
			// Only items still in the list are touched; items already removed keep the null owner
			// OnRemoveComplete gave them.
			foreach( ColumnHeader ch in this.List )
			{
				ch.Owner = newOwner;
			}
		}

		#endregion
	}
}
