using System;
using System.Collections;
using System.Xml.Serialization;

namespace Branonor.ElsaLix.Web.Services
{
	/// <summary>
	/// A single name/value entry of the collections used in most web-service methods
	/// </summary>
	public class SoapCollectionEntry
	{
		protected string name;
		protected string value;
		
		public SoapCollectionEntry()
		{
			name = "";
			value = "";
		}

		public SoapCollectionEntry(string name, string value)
		{
			this.name = name;
			this.value = value;
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}

	/// <summary>
	/// Wraps the ArrayList class so that it can be properly serialized to XML. Behaves like a 
	/// generic list of key/value pairs. Allows defining a parameter as a correct type, which 
	/// better portrays intentions.
	/// </summary>
	public class SoapCollection : System.Collections.CollectionBase
	{
		public SoapCollection()
		{

		}

		public SoapCollectionEntry this[int index]
		{
			get
			{
				return ((SoapCollectionEntry)List[index]);
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Adds an item to this collection. Duplicates will prevent the item from
		/// being added though (based on the entry name).
		/// </summary>
		/// <param name="item">The entry to add</param>
		public void Add(SoapCollectionEntry item)
		{
			string newName = item.Name;
			bool duplicate = false;

			//check for duplicates
			foreach (SoapCollectionEntry entry in this)
			{
				if (entry.Name == newName)
				{
					duplicate = true;
				}
			}

			if (!duplicate)
			{
				List.Add(item);
			}
			
		}

		/// <summary>
		/// Insert and the indexer bypass the duplicate-name check, so they can put two entries with
		/// the same name into the collection.
		/// </summary>
		public void Insert(int index, SoapCollectionEntry item)
		{
			List.Insert(index, item);
		}

		public void Remove(SoapCollectionEntry item)
		{
			List.Remove(item);
		}

		public bool Contains(SoapCollectionEntry item)
		{
			return (List.Contains(item));
		}

		public int IndexOf(SoapCollectionEntry item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(SoapCollectionEntry[] array, int index)
		{
			List.CopyTo(array, index);
		}

	}
}
