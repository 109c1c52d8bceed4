using System;
using System.Collections;

namespace Branonor.ElsaLix.Business
{
	/// <summary>
	/// Used for holding a collection of data access properties
	/// </summary>
	[
	System.Diagnostics.DebuggerStepThrough()
	]
	public class DataAccessPropertyCollection : CollectionBase
	{
		//These properties track the number of insert, update and delete properties held
		protected int insertPropertyCount;
		protected int updatePropertyCount;
		protected int deletePropertyCount;

		/// <summary>
		/// Tracks how many insert properties are being held
		/// </summary>
		public int InsertPropertyCount
		{
			get
			{
				return insertPropertyCount;
			}
		}

		/// <summary>
		/// Tracks how many update properties are being held
		/// </summary>
		public int UpdatePropertyCount
		{
			get
			{
				return updatePropertyCount;
			}
		}

		/// <summary>
		/// Tracks how many delete properties are being held
		/// </summary>
		public int DeletePropertyCount
		{
			get
			{
				return deletePropertyCount;
			}
		}

		/// <summary>
		/// Clears the collection
		/// </summary>
		public new void Clear()
		{
			// This Clear hides the base method rather than overriding it. A call through a
			// CollectionBase or IList reference therefore empties the list but leaves the counters
			// as they were.
			base.Clear();
			insertPropertyCount = 0;
			updatePropertyCount = 0;
			deletePropertyCount = 0;
		}

		/// <summary>
		/// Default class constructor
		/// </summary>
		public DataAccessPropertyCollection()
		{
		}

		/*
		 * Strongly typed collection methods
		 */
		/// <summary>
		/// Retreives a DataAccessProperty by an index value
		/// </summary>
		public DataAccessProperty this[int index]
		{
			get
			{
				return (DataAccessProperty)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a new item to the collection
		/// </summary>
		/// <param name="item">The data acess proeprty to add</param>
		public void Add(DataAccessProperty item)
		{
			// The counters change only here and in Clear, so they count the items added through
			// Add since the last Clear. An item of a type not tested below raises no counter.
			List.Add(item);
			//Now track the property type we added

			if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.DeleteKey)
			{
				deletePropertyCount++;
			}
			// Key and data entries share one counter, so one InsertKey and two InsertData entries
			// give an InsertPropertyCount of 3.
			if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.InsertData || item.PropertyType == DataAccessProperty.DataAccessPropertyType.InsertKey)
			{
				insertPropertyCount++;
			}
			if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.UpdateData || item.PropertyType == DataAccessProperty.DataAccessPropertyType.UpdateKey)
			{
				updatePropertyCount++;
			}
		}
		/// <summary>
		/// Inserts a new item into the collection at a specific position
		/// </summary>
		/// <param name="index">The position to insert at</param>
		/// <param name="item">The data access property</param>
		public void Insert(int index, DataAccessProperty item)
		{
			List.Insert(index, item);
		}
		/// <summary>
		/// Removes an item from the collection
		/// </summary>
		/// <param name="item">The item to be removed</param>
		public void Remove(DataAccessProperty item)
		{
			List.Remove(item);
		}
		/// <summary>
		/// Returns true if the collection contains a specific item
		/// </summary>
		public bool Contains(DataAccessProperty item)
		{
			return List.Contains(item);
		}
		/// <summary>
		/// Returns the index position of an item 
		/// </summary>
		/// <param name="item">The item to search for</param>
		/// <returns>The index in the collection</returns>
		public int IndexOf(DataAccessProperty item)
		{
			return List.IndexOf(item);
		}
		/// <summary>
		/// Copies the contents of the collection to an array
		/// </summary>
		/// <param name="array">The array to be copied to</param>
		/// <param name="index">The index to start at</param>
		public void CopyTo(DataAccessProperty[] array, int index)
		{
			List.CopyTo(array, index);
		}
	}
}
