using System;
using System.Collections.Generic;
using System.Reflection;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// Copies, compares and converts entities by their simple (column) properties
    /// </summary>
    public static class ArtifactHelper
    {
        /// <summary>
        /// Makes a shallow, untracked copy of an entity's simple properties (the values it has now)
        /// </summary>
        /// <typeparam name="T">The type of the entity</typeparam>
        /// <param name="entity">The entity to copy</param>
        /// <returns>The copy (null if the entity is null)</returns>
        public static T Clone<T>(T entity) where T : Entity
        {
            if (entity == null)
            {
                return null;
            }
            T copy = (T)Activator.CreateInstance(entity.GetType());
            foreach (PropertyInfo property in Entity.SimpleProperties(entity.GetType()))
            {
                property.SetValue(copy, property.GetValue(entity, null), null);
            }
            return copy;
        }

        /// <summary>
        /// Gets the values of the simple properties of an entity, by property name, so that they can be
        /// put back later with ApplyChanges
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>The property values</returns>
        public static Dictionary<string, object> ExtractChanges(Entity entity)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (entity != null)
            {
                foreach (PropertyInfo property in Entity.SimpleProperties(entity.GetType()))
                {
                    values[property.Name] = property.GetValue(entity, null);
                }
            }
            return values;
        }

        /// <summary>
        /// Sets the simple properties of an entity to the passed in values (those that ExtractChanges gave)
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="values">The property values, by property name</param>
        public static void ApplyChanges(Entity entity, Dictionary<string, object> values)
        {
            if (entity == null || values == null)
            {
                return;
            }
            foreach (PropertyInfo property in Entity.SimpleProperties(entity.GetType()))
            {
                object value;
                if (values.TryGetValue(property.Name, out value))
                {
                    property.SetValue(entity, value, null);
                }
            }
        }

        /// <summary>
        /// Converts one entity into another type of entity, copying the properties that both have
        /// (same name, assignable type), e.g. a ProjectForUserView row into a Project
        /// </summary>
        /// <typeparam name="TSource">The type of the source entity</typeparam>
        /// <typeparam name="TTarget">The type of the new entity</typeparam>
        /// <param name="source">The source entity</param>
        /// <returns>The new entity (null if the source is null)</returns>
        public static TTarget ConvertTo<TSource, TTarget>(this TSource source)
            where TSource : Entity
            where TTarget : Entity, new()
        {
            if (source == null)
            {
                return null;
            }
            TTarget target = new TTarget();
            foreach (PropertyInfo sourceProperty in Entity.SimpleProperties(typeof(TSource)))
            {
                PropertyInfo targetProperty = typeof(TTarget).GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProperty != null && targetProperty.CanWrite && targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
            }
            return target;
        }
    }
}
