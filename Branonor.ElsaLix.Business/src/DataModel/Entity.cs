using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The state of an entity as its change tracker sees it
    /// </summary>
    public enum ObjectState
    {
        Unchanged = 1,
        Added = 2,
        Modified = 4,
        Deleted = 8
    }

    /// <summary>
    /// Keeps the values an entity had when tracking started, so that the managers can tell what changed
    /// </summary>
    public class ObjectChangeTracker
    {
        private readonly Entity entity;
        private ObjectState state = ObjectState.Unchanged;

        internal ObjectChangeTracker(Entity entity)
        {
            this.entity = entity;
            OriginalValues = new Dictionary<string, object>();
        }

        /// <summary>Is tracking on</summary>
        public bool ChangeTrackingEnabled { get; internal set; }

        /// <summary>The property values at the start of tracking</summary>
        public Dictionary<string, object> OriginalValues { get; private set; }

        /// <summary>Added, Deleted, or (once tracking started) Modified when a property differs from its original value</summary>
        public ObjectState State
        {
            get
            {
                if (state == ObjectState.Unchanged && ChangeTrackingEnabled && ChangedProperties.Count > 0)
                {
                    return ObjectState.Modified;
                }
                return state;
            }
            set { state = value; }
        }

        /// <summary>The names of the simple properties whose value differs from the original one</summary>
        public List<string> ChangedProperties
        {
            get
            {
                List<string> changed = new List<string>();
                foreach (KeyValuePair<string, object> original in OriginalValues)
                {
                    object current = Entity.SimpleProperty(entity.GetType(), original.Key).GetValue(entity, null);
                    if (!Equals(current, original.Value))
                    {
                        changed.Add(original.Key);
                    }
                }
                return changed;
            }
        }
    }

    /// <summary>
    /// The base of the entities: a simple self-tracking object
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class Entity
    {
        private ObjectChangeTracker changeTracker;

        /// <summary>The change tracker of the entity</summary>
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (changeTracker == null)
                {
                    changeTracker = new ObjectChangeTracker(this);
                }
                return changeTracker;
            }
        }

        /// <summary>Remembers the current values, from which changes are then measured</summary>
        public void StartTracking()
        {
            ChangeTracker.OriginalValues.Clear();
            foreach (PropertyInfo property in SimpleProperties(GetType()))
            {
                ChangeTracker.OriginalValues[property.Name] = property.GetValue(this, null);
            }
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>Stops tracking</summary>
        public void StopTracking()
        {
            ChangeTracker.ChangeTrackingEnabled = false;
        }

        /// <summary>Takes the current values as the unchanged ones</summary>
        public void AcceptChanges()
        {
            bool tracking = ChangeTracker.ChangeTrackingEnabled;
            ChangeTracker.State = ObjectState.Unchanged;
            StartTracking();
            ChangeTracker.ChangeTrackingEnabled = tracking;
        }

        /// <summary>Marks the entity as one to insert</summary>
        public void MarkAsAdded()
        {
            ChangeTracker.State = ObjectState.Added;
        }

        /// <summary>Marks the entity as one to delete</summary>
        public void MarkAsDeleted()
        {
            ChangeTracker.State = ObjectState.Deleted;
        }

        /// <summary>Marks the entity as changed</summary>
        public void MarkAsModified()
        {
            if (ChangeTracker.State == ObjectState.Unchanged)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
        }

        /// <summary>The public read-write properties of simple types (the columns)</summary>
        public static IEnumerable<PropertyInfo> SimpleProperties(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 && IsSimple(property.PropertyType))
                {
                    yield return property;
                }
            }
        }

        internal static PropertyInfo SimpleProperty(Type type, string name)
        {
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>Is the type one that a column holds</summary>
        public static bool IsSimple(Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            return underlying.IsPrimitive || underlying.IsEnum || underlying == typeof(string) || underlying == typeof(decimal)
                || underlying == typeof(DateTime) || underlying == typeof(Guid) || underlying == typeof(byte[]);
        }
    }
}
