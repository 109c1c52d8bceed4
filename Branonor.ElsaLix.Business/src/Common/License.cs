using System;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The products a licence can be for
    /// </summary>
    public enum LicenseProductNameEnum
    {
        /// <summary>No licence installed (or a 'pure' trial): the features that need a licence are refused</summary>
        Inactive = 0,
        ElsaLix = 1,
        SpiraPlan = 2,
        ElsaLixHosted = 3,
        Requirements = 4,
        Defect = 5,
        BugTracker = 6,
        Sources = 7,
        Portfolio = 8
    }

    /// <summary>
    /// The kinds of licence
    /// </summary>
    public enum LicenseTypeEnum
    {
        /// <summary>No valid licence</summary>
        Unlicensed = 0,
        Trial = 1,
        Express = 2,
        Concurrent = 3,
        Enterprise = 4
    }

    /// <summary>
    /// The licence the application runs under
    /// </summary>
    /// <remarks>
    /// No licence key scheme exists in this build, so <see cref="Validate"/> accepts no key: the
    /// application runs in its unlicensed state (<see cref="LicenseTypeEnum.Unlicensed"/>, product
    /// <see cref="LicenseProductNameEnum.Inactive"/>, no users, no expiry date, no version) and every
    /// check the code makes on the licence stays in force.
    /// </remarks>
    public static class License
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.License::";

        private static readonly object syncRoot = new object();

        private static LicenseTypeEnum licenseType = LicenseTypeEnum.Unlicensed;
        private static LicenseProductNameEnum licenseProductName = LicenseProductNameEnum.Inactive;
        private static string organization = "";
        private static string licenseKey = "";
        private static int number = 0;
        private static DateTime expiration = DateTime.MinValue;
        private static string version = "";

        /// <summary>The kind of licence in force</summary>
        public static LicenseTypeEnum LicenseType
        {
            get { lock (syncRoot) { return licenseType; } }
        }

        /// <summary>The product the licence in force is for</summary>
        public static LicenseProductNameEnum LicenseProductName
        {
            get { lock (syncRoot) { return licenseProductName; } }
        }

        /// <summary>The organization of the licence last validated or loaded</summary>
        public static string Organization
        {
            get { lock (syncRoot) { return organization; } }
        }

        /// <summary>The licence key last validated or loaded</summary>
        public static string LicenseKey
        {
            get { lock (syncRoot) { return licenseKey; } }
        }

        /// <summary>The number of users the licence allows (0 when unlicensed)</summary>
        public static int Number
        {
            get { lock (syncRoot) { return number; } }
        }

        /// <summary>When the licence expires (DateTime.MinValue when there is no valid licence)</summary>
        public static DateTime Expiration
        {
            get { lock (syncRoot) { return expiration; } }
        }

        /// <summary>The version of the product the licence is for (empty when there is no valid licence)</summary>
        public static string Version
        {
            get { lock (syncRoot) { return version; } }
        }

        /// <summary>
        /// Loads the licence stored in the settings (organization, key, product) and validates it
        /// </summary>
        public static void Load()
        {
            const string METHOD_NAME = "Load";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            ConfigurationSettings settings = ConfigurationSettings.Default;
            Validate(settings.License_ProductType, settings.License_Organization, settings.License_LicenseKey);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Validates a licence key for a product and organization and puts the result in force
        /// </summary>
        /// <param name="productName">The name of the product</param>
        /// <param name="organization">The organization the key was issued to</param>
        /// <param name="licenseKey">The licence key</param>
        /// <remarks>
        /// There is no licence key scheme in this build, so no key is valid: the licence in force
        /// becomes the unlicensed state whatever is passed. The organization and key are kept so
        /// that they can be shown again.
        /// </remarks>
        public static void Validate(string productName, string organization, string licenseKey)
        {
            const string METHOD_NAME = "Validate";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            lock (syncRoot)
            {
                License.organization = organization ?? "";
                License.licenseKey = licenseKey ?? "";

                //No key can be verified, so the unlicensed state is put in force
                License.licenseType = LicenseTypeEnum.Unlicensed;
                License.licenseProductName = LicenseProductNameEnum.Inactive;
                License.number = 0;
                License.expiration = DateTime.MinValue;
                License.version = "";
            }
            if (!String.IsNullOrWhiteSpace(licenseKey))
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, "The licence key entered for product '" + productName + "' and organization '" + organization + "' is not valid; the application stays unlicensed.");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }
    }
}
