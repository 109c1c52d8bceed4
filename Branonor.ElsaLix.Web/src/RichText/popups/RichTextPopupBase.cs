using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.RichText.popups
{
    /// <summary>
    /// This is the base class for the RichText editor popup pages.
    /// It implements internationalization by checking if the user has
    /// specified the CurrentCulture in the UserSettings file.
    /// </summary>
    public class RichTextPopupBase : PageBase
    {
        /// <summary>
        /// We do this before the page is rendered to enable us to set the culture
        /// for internationalization
        /// </summary>
        protected override void InitializeCulture()
        {
            // The base class runs first so a saved user culture overrides whatever it chose.
            base.InitializeCulture();

            //Now check to see if the current culture has been set in the UserSettings file
            string culture = this.GetUserSetting("UserProfile.GeneralSettings", "CurrentCulture", "");
            // A blank or missing setting keeps the base culture. This includes having no logged-in
            // user, because GetUserSetting then returns the default.
            if (!string.IsNullOrEmpty(culture))
            {
                // UICulture drives resource lookup and Culture drives date and number formatting,
                // so both are set.
                this.UICulture = culture;
                this.Culture = culture;
            }
        }

        /// This returns the current logged in user - DO NOT StORE in a cache
        public MembershipUser CurrentUser
        {
            get
            {
                // Read fresh from the membership provider on each access.
                return Membership.GetUser();
            }
        }

        /// This returns the current logged in user's ID
        public int? CurrentUserId
        {
            get
            {
                MembershipUser user = Membership.GetUser();
                if (user != null)
                {
                    // The provider user key must be a boxed int, or this cast throws.
                    return (int)user.ProviderUserKey;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the specific entry requested from the specified user settings collection, returns blank for non-existent entries
        /// </summary>
        /// <param name="collectionName">The collection to retrieve</param>
        /// <param name="entryKey">The individual entry</param>		
        /// <param name="defaultValue">The default value to return if the settings couldn't be loaded</param>
        /// <returns>The value (or blank if not present)</returns>
        protected string GetUserSetting(string collectionName, string entryKey, string defaultValue)
        {
            //See if we have a collection, and we do, if it has the entry in question, return that value, otherwise null.
            UserSettingsCollection userSettings = this.GetUserSettings(collectionName);
            // A missing collection (no current user) or a missing entry both return defaultValue.
            if (userSettings == null || userSettings[entryKey] == null)
            {
                return defaultValue;
            }
            else
            {
                return (string)userSettings[entryKey];
            }
        }

        /// <summary>
        /// Returns the specific user settings collection requested
        /// </summary>
        /// <param name="collectionName">The collection to retrieve</param>
        /// <returns>The collection, or null if there is no current user</returns>
        protected UserSettingsCollection GetUserSettings(string collectionName)
        {
            UserSettingsCollection userSettings = null;
            // Anonymous requests get null rather than a collection.
            if (this.CurrentUserId.HasValue)
            {
                // Context.Items lasts only for the current request. Each collection is therefore
                // restored from storage at most once per request and is never shared between
                // users.
                if (this.Context.Items[collectionName] == null)
                {
                    userSettings = new UserSettingsCollection(this.CurrentUserId.Value, collectionName);
                    userSettings.Restore();

                    //Store it for future use
                    this.Context.Items[collectionName] = userSettings;
                    return userSettings;
                }
                else
                {
                    userSettings = (UserSettingsCollection)this.Context.Items[collectionName];
                }
            }

            return userSettings;
        }
    }
}
