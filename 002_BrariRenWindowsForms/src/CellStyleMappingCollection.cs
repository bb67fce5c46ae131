using System;
using System.Collections;
using System.ComponentModel;

using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Declares a collection of <see cref="CellStyleMapping"/> objects.
	/// </summary>
	[
		Serializable,
		Editor( typeof( CellStyleMappingCollectionEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
	]
	public class CellStyleMappingCollection: CollectionBase
	{
		#region constructor(s)
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		public CellStyleMappingCollection()
		{
		}

		#endregion
		#region Property Declaration(s)

		/// <summary>
		/// Gets a specific <c>CellStyleMapping</c> by its index (0...n-1)
		/// </summary>
		public CellStyleMapping this[Int32 index] 
		{
			// Items are not checked for type on insert; a wrong type fails only when cast on read.
			get { return (CellStyleMapping)List[index]; }
			set { List[index] = value; }
		}

		#endregion

		#region ICollection

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">The mapping to add.</param>
		/// <returns>Returns the index of the added mapping.</returns>
		public Int32 Add( CellStyleMapping value )
        {
            return List.Add( value );
        }
		/// <summary>
		/// Determines whether a certain value is in the collection.
		/// </summary>
		/// <param name="value">The value to search for.</param>
		/// <returns>Returns a value indicating whether the given value is
		/// present in the collection.</returns>
		public Boolean Contains( CellStyleMapping value ) 
		{
			return List.Contains( value );
		}
		/// <summary>
		/// Copies the collection and its elements to the given array.
		/// </summary>
		/// <param name="array">The array to copy the elements of the collection
		/// into.</param>
		/// <param name="index">The starting index in the array to copy the elements
		/// into.</param>
        public void CopyTo( CellStyleMapping[] array, Int32 index )
        {
            List.CopyTo( array, index );
        }
		/// <summary>
		/// Determines the index of the underlying list object to which this mapping belongs.
		/// </summary>
		/// <param name="value">The mapping object to determine the index of.</param>
		/// <returns>Returns the specified value's index, or '-1' if it doesn't exist
		/// in the list of mappings.</returns>
		public Int32 IndexOf( CellStyleMapping value ) 
		{
            return List.IndexOf( value );
		}
		/// <summary>
		/// Inserts the specified value into the list at the given index.
		/// </summary>
		/// <param name="index">The index to insert the value into.</param>
		/// <param name="value">The mapping to insert into the given position.</param>
		public void Insert( Int32 index, CellStyleMapping value ) 
		{
			List.Insert( index, value );
		}
		/// <summary>
		/// Removes the given value from the list.
		/// </summary>
		/// <param name="value">The mapping to remove from the list.</param>
		public void Remove( CellStyleMapping value )
		{
			List.Remove( value );
		}

		#endregion
	}
}
