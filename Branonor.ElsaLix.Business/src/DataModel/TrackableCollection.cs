using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The collection that holds the child entities of an entity (e.g. the users of a project or the
    /// roles of a workflow transition). It is a plain list; the state of each item is kept by the
    /// item's own change tracker (MarkAsAdded/MarkAsDeleted), so that the managers can tell which
    /// children to insert, update or delete when they save the parent.
    /// </summary>
    /// <typeparam name="T">The type of the child entity</typeparam>
    public class TrackableCollection<T> : List<T>
    {
        /// <summary>
        /// Creates an empty collection
        /// </summary>
        public TrackableCollection()
        {
        }

        /// <summary>
        /// Creates a collection that holds the passed in items
        /// </summary>
        /// <param name="items">The items</param>
        public TrackableCollection(IEnumerable<T> items)
            : base(items)
        {
        }
    }
}
