using System;
using System.Web.Security;

using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.Popups
{
    /// <summary>
    /// Base class for the popup dialog pages
    /// </summary>
    public class PopupBase : PageBase
    {
        /// <summary>
        /// Applies the user's chosen culture, if any
        /// </summary>
        protected override void InitializeCulture()
        {
            // The base culture is applied first so that a stored user culture overrides it.
            base.InitializeCulture();
            string culture = GetUserSetting("UserProfile.GeneralSettings", "CurrentCulture", "");
            if (!String.IsNullOrEmpty(culture))
            {
                UICulture = culture;
                Culture = culture;
            }
        }

        /// <summary>
        /// The currently logged-in user
        /// </summary>
        public MembershipUser CurrentUser
        {
            get
            {
                return Membership.GetUser();
            }
        }

        /// <summary>
        /// The id of the currently logged-in user, or null if none
        /// </summary>
        public int? CurrentUserId
        {
            get
            {
                MembershipUser user = Membership.GetUser();
                if (user != null)
                {
                    // The provider key must be a boxed int here; any other type throws
                    // InvalidCastException when unboxed.
                    return (int)user.ProviderUserKey;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a single user setting, or the default value if not set
        /// </summary>
        protected string GetUserSetting(string collectionName, string entryKey, string defaultValue)
        {
            UserSettingsCollection settings = GetUserSettings(collectionName);
            // A missing collection or a missing entry both yield the default.
            if (settings == null || settings[entryKey] == null)
            {
                return defaultValue;
            }
            return (string)settings[entryKey];
        }

        /// <summary>
        /// Gets a collection of user settings, cached for the current request
        /// </summary>
        protected UserSettingsCollection GetUserSettings(string collectionName)
        {
            UserSettingsCollection settings = null;
            // Anonymous users get null, which makes GetUserSetting fall back to its default.
            if (CurrentUserId.HasValue)
            {
                // Context.Items lasts only for the current request, so each settings collection is
                // restored at most once per request and shared by later calls.
                if (Context.Items[collectionName] == null)
                {
                    settings = new UserSettingsCollection(CurrentUserId.Value, collectionName);
                    settings.Restore();
                    Context.Items[collectionName] = settings;
                    return settings;
                }
                settings = (UserSettingsCollection)Context.Items[collectionName];
            }
            return settings;
        }
    }
}
