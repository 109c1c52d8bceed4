using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using Npgsql;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The base of the application's persisted settings classes: each public property of the derived
    /// class that carries a <see cref="DefaultSettingValueAttribute"/> is a setting, whose value is kept
    /// in the database table TST_GLOBAL_SETTING (NAME, VALUE) and falls back to the default when no row exists.
    /// </summary>
    /// <remarks>
    /// The values are read from the database on first use and kept; <see cref="Save"/> writes the
    /// changed values in one transaction.
    /// </remarks>
    public abstract class DatabaseSettingsBase : SettingsBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.DatabaseSettingsBase::";

        private readonly SettingsPropertyCollection settingsProperties = new SettingsPropertyCollection();
        private readonly object syncRoot = new object();
        private SettingsPropertyValueCollection values = null;
        private bool loadFailed = false;
        private DateTime lastLoadAttemptUtc = DateTime.MinValue;

        /// <summary>How long the defaults are used after a failed read before the database is read again</summary>
        private static readonly TimeSpan retryInterval = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Finds the settings that the derived class declares
        /// </summary>
        protected DatabaseSettingsBase()
        {
            foreach (PropertyInfo propertyInfo in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                DefaultSettingValueAttribute defaultValue = (DefaultSettingValueAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(DefaultSettingValueAttribute));
                if (defaultValue != null)
                {
                    SettingsProperty settingsProperty = new SettingsProperty(propertyInfo.Name);
                    settingsProperty.PropertyType = propertyInfo.PropertyType;
                    settingsProperty.DefaultValue = defaultValue.Value;
                    settingsProperty.SerializeAs = SettingsSerializeAs.String;
                    settingsProperty.IsReadOnly = false;
                    this.settingsProperties.Add(settingsProperty);
                }
            }
            Initialize(new SettingsContext(), this.settingsProperties, new SettingsProviderCollection());
        }

        /// <summary>
        /// The settings this class holds
        /// </summary>
        public override SettingsPropertyCollection Properties
        {
            get
            {
                return this.settingsProperties;
            }
        }

        /// <summary>
        /// The current values of all the settings
        /// </summary>
        public override SettingsPropertyValueCollection PropertyValues
        {
            get
            {
                lock (this.syncRoot)
                {
                    return EnsureLoaded();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of a setting
        /// </summary>
        /// <param name="propertyName">The name of the setting</param>
        public override object this[string propertyName]
        {
            get
            {
                lock (this.syncRoot)
                {
                    return GetValue(propertyName).PropertyValue;
                }
            }
            set
            {
                lock (this.syncRoot)
                {
                    SettingsPropertyValue settingsPropertyValue = GetValue(propertyName);
                    settingsPropertyValue.PropertyValue = value;
                    settingsPropertyValue.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the settings changed since they were read (or last saved) to the database, all in one transaction
        /// </summary>
        /// <exception cref="NpgsqlException">The database could not be written</exception>
        public override void Save()
        {
            const string METHOD_NAME = "Save";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            lock (this.syncRoot)
            {
                List<SettingsPropertyValue> changedValues = new List<SettingsPropertyValue>();
                foreach (SettingsPropertyValue settingsPropertyValue in EnsureLoaded())
                {
                    if (settingsPropertyValue.IsDirty)
                    {
                        changedValues.Add(settingsPropertyValue);
                    }
                }
                if (changedValues.Count > 0)
                {
                    try
                    {
                        using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                        {
                            connection.Open();
                            using (NpgsqlTransaction transaction = connection.BeginTransaction())
                            {
                                foreach (SettingsPropertyValue changedValue in changedValues)
                                {
                                    using (NpgsqlCommand command = new NpgsqlCommand(
                                        "INSERT INTO TST_GLOBAL_SETTING (NAME, VALUE) VALUES (@Name, @Value) " +
                                        "ON CONFLICT (NAME) DO UPDATE SET VALUE = EXCLUDED.VALUE", connection, transaction))
                                    {
                                        command.Parameters.AddWithValue("Name", changedValue.Name);
                                        command.Parameters.AddWithValue("Value", ToStoredValue(changedValue.PropertyValue));
                                        command.ExecuteNonQuery();
                                    }
                                }
                                transaction.Commit();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                        Logger.Flush();
                        throw;
                    }
                    foreach (SettingsPropertyValue changedValue in changedValues)
                    {
                        changedValue.IsDirty = false;
                    }
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Returns the value holder of a setting, reading the settings first if needed
        /// </summary>
        private SettingsPropertyValue GetValue(string propertyName)
        {
            SettingsPropertyValue settingsPropertyValue = EnsureLoaded()[propertyName];
            if (settingsPropertyValue == null)
            {
                throw new SettingsPropertyNotFoundException("The setting '" + propertyName + "' does not exist.");
            }
            return settingsPropertyValue;
        }

        /// <summary>
        /// Reads the settings from the database unless already read. When the database cannot be read the
        /// defaults are used, and another read is tried after a while as long as nothing has been changed.
        /// </summary>
        private SettingsPropertyValueCollection EnsureLoaded()
        {
            if (this.values != null && !(this.loadFailed && !HasChanges() && DateTime.UtcNow - this.lastLoadAttemptUtc >= retryInterval))
            {
                return this.values;
            }
            this.lastLoadAttemptUtc = DateTime.UtcNow;

            Dictionary<string, string> storedValues = new Dictionary<string, string>(StringComparer.Ordinal);
            bool failed = false;
            try
            {
                foreach (Configuration.ConfigurationSetting setting in Configuration.ReadStoredSettings())
                {
                    storedValues[setting.Name] = setting.Value;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "EnsureLoaded", exception, "Unable to read the settings from the database, the default values are used");
                failed = true;
            }

            SettingsPropertyValueCollection loadedValues = new SettingsPropertyValueCollection();
            foreach (SettingsProperty settingsProperty in this.settingsProperties)
            {
                SettingsPropertyValue settingsPropertyValue = new SettingsPropertyValue(settingsProperty);
                object value = null;
                string storedValue;
                if (storedValues.TryGetValue(settingsProperty.Name, out storedValue))
                {
                    value = FromStoredValue(storedValue, settingsProperty.PropertyType, settingsProperty.Name);
                }
                if (value == null)
                {
                    value = FromStoredValue((string)settingsProperty.DefaultValue, settingsProperty.PropertyType, settingsProperty.Name);
                }
                settingsPropertyValue.PropertyValue = value;
                settingsPropertyValue.IsDirty = false;
                loadedValues.Add(settingsPropertyValue);
            }
            this.values = loadedValues;
            this.loadFailed = failed;
            return this.values;
        }

        /// <summary>
        /// Has any setting been changed and not yet saved
        /// </summary>
        private bool HasChanges()
        {
            foreach (SettingsPropertyValue settingsPropertyValue in this.values)
            {
                if (settingsPropertyValue.IsDirty)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts a value to the text kept in the database (culture-invariant, dates in round-trip form)
        /// </summary>
        private static string ToStoredValue(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the text kept in the database to the setting's type; null when the text does not convert
        /// </summary>
        private static object FromStoredValue(string storedValue, Type type, string name)
        {
            if (type == typeof(string))
            {
                return storedValue ?? "";
            }
            if (String.IsNullOrWhiteSpace(storedValue))
            {
                return null;
            }
            try
            {
                if (type == typeof(DateTime))
                {
                    return DateTime.Parse(storedValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(storedValue.Trim());
            }
            catch (Exception exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "FromStoredValue", "The stored value '" + storedValue + "' of the setting '" + name + "' is not a " + type.Name + ": " + exception.Message);
                return null;
            }
        }
    }
}
