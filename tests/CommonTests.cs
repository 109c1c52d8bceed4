using System;
using System.Configuration;
using Branonor.ElsaLix.Common;
using NUnit.Framework;
using Npgsql;
using NavigationLinkEnum = Branonor.ElsaLix.Common.UrlRoots.NavigationLinkEnum;
using Settings = Branonor.ElsaLix.Common.ConfigurationSettings;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Tests the rules of Branonor.ElsaLix.Common: addresses, filters, dates, text, persisted settings and the licence state
    /// </summary>
    [TestFixture]
    public class CommonTests
    {
        /// <summary>
        /// Every setting name the tests write. The teardown deletes these rows so each run starts
        /// from the stored defaults, so a newly tested setting must be added here.
        /// </summary>
        private static readonly string[] testedSettings = { "General_LoginNotice", "General_AdminMessage", "Message_RetentionPeriod", "Message_LastPurgeAttempt", "WorX_Enabled" };

        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["ElsaLixDatabase"].ConnectionString; }
        }

        /// <summary>
        /// This runs after every test, including failed ones, so a half-saved setting cannot leak
        /// into the next test.
        /// </summary>
        [TearDown]
        public void RemoveTestedSettings()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand("DELETE FROM TST_GLOBAL_SETTING WHERE NAME = ANY(@Names)", connection))
                {
                    // The string array is bound as one array parameter for ANY, so a single
                    // statement removes all the names.
                    command.Parameters.AddWithValue("Names", testedSettings);
                    command.ExecuteNonQuery();
                }
            }
        }

        [Test]
        public void UrlRoots_BuildsTheAddressesOfArtifactsAndPages()
        {
            Assert.AreEqual("~/5/Requirement/12.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.Requirements, 5, 12));
            Assert.AreEqual("~/5/Incident/12/Attachments.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.Incidents, 5, 12, "Attachments"));
            // Negative artifact ids choose placeholder forms: -2 leaves an "{art}" token and -3
            // leaves "{0}" for later substitution.
            Assert.AreEqual("~/5/Release/{art}.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.ReleaseList, 5, -2));
            Assert.AreEqual("~/5/Build/{0}.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.ReleaseBuildDetails, 5, -3));
            // -4 and -5 pick the list and board pages of a list link instead of an artifact id.
            Assert.AreEqual("~/5/Incident/List.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.INCIDENTS, 5, -4));
            Assert.AreEqual("~/5/Incident/List.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.IncidentList, 5));
            Assert.AreEqual("~/5/Incident/Board.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.INCIDENTS, 5, -5));
            Assert.AreEqual("~/5.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.ProjectHome, 5));
            Assert.AreEqual("~/5/Dev.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.ProjectHome, 5, 0, "Dev"));
            Assert.AreEqual("~/Login.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.LOGIN, 5));
            Assert.AreEqual("~/MyPage.aspx", UrlRoots.RetrieveURL(NavigationLinkEnum.PROJECT_SELECTOR));
            Assert.AreEqual("~/pg/4.aspx", UrlRoots.RetrieveGroupURL(NavigationLinkEnum.ProjectGroupHome, 4));
            Assert.AreEqual("~/pt/3/Administration/TaskWorkflows.aspx", UrlRoots.RetrieveTemplateAdminUrl(3, "TaskWorkflows"));
            Assert.AreEqual("~/pg/4/Administration/Edit.aspx", UrlRoots.RetrieveGroupAdminUrl(4, "Edit"));

            //An artifact type id casts to the link of its artifacts
            Assert.AreEqual(NavigationLinkEnum.Tasks, (NavigationLinkEnum)6);
            // Type id 2 gives TestCase addresses, so the enum values must stay in step with the
            // artifact type ids.
            Assert.AreEqual("~/7/TestCase/9.aspx", UrlRoots.RetrieveURL((NavigationLinkEnum)2, 7, 9));
        }

        [Test]
        public void MultiValueFilter_GivesItsDistinctValuesForAnInClause()
        {
            MultiValueFilter filter = new MultiValueFilter();
            Assert.AreEqual("", filter.ToString());
            filter.Values.AddRange(new int[] { 4, 1, 4, 5 });
            // Duplicates are dropped and first-seen order is kept, so 4,1,4,5 gives "4,1,5". An
            // empty filter gives an empty string.
            Assert.AreEqual("4,1,5", filter.ToString());
        }

        [Test]
        public void Dates_AreConvertedBetweenTheShownTimeZoneAndUtc()
        {
            DateTime utc = new DateTime(2026, 7, 14, 10, 30, 0, DateTimeKind.Utc);
            DateTime shown = GlobalFunctions.LocalizeDate(utc);
            Assert.AreEqual(TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.Local), shown);
            Assert.AreEqual(utc, GlobalFunctions.UniversalizeDate(shown));
            Assert.AreEqual(utc, GlobalFunctions.UniversalizeDate(utc), "a UTC date stays as it is");
            Assert.IsNull(GlobalFunctions.UniversalizeDate((DateTime?)null));
            Assert.IsNull(GlobalFunctions.LocalizeDate((DateTime?)null));
            // The offset is taken at the current instant, so it follows daylight saving.
            Assert.AreEqual(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours, GlobalFunctions.GetCurrentTimezoneUtcOffset());
        }

        [Test]
        public void Text_IsCutStrippedAndScrubbedSafely()
        {
            // A length of -1 means up to the end. A start past the end gives "" instead of
            // throwing, and a length past the end is clipped.
            Assert.AreEqual("BBB", Strings.SafeSubstring("AAABBB", 3, -1));
            Assert.AreEqual("", Strings.SafeSubstring("AA", 5, 2));
            Assert.AreEqual("AB", Strings.SafeSubstring("AB", 0, 10));
            Assert.AreEqual("abc", Strings.MaxLength("abcdef", 3));
            Assert.IsNull(Strings.MaxLength(null, 3));
            Assert.AreEqual("a & b c", Strings.StripHTML("<p>a &amp; b</p><script>alert(1)</script>\n<b>c</b>", true, true));
            Assert.AreEqual("", Strings.StripHTML("<p>&nbsp;</p>", true, true));

            string scrubbed = GlobalFunctions.HtmlScrubInput("<p onclick=\"steal()\">Hi<script>steal()</script><a href=\"javascript:steal()\">x</a></p>");
            StringAssert.DoesNotContain("script", scrubbed);
            StringAssert.DoesNotContain("onclick", scrubbed);
            StringAssert.Contains("<p>Hi", scrubbed);
            Assert.AreEqual("&lt;b&gt;", GlobalFunctions.HtmlRenderAsPlainText("<b>"));
            Assert.AreEqual("\"it\\'s \\\"x\\\"\\u003c/script\\u003e\"", GlobalFunctions.JSEncode("it's \"x\"</script>", true, false));

            Assert.AreEqual("application/pdf", GlobalFunctions.GetFileMimeType("Spec.PDF"));
            Assert.AreEqual("application/octet-stream", GlobalFunctions.GetFileMimeType("noextension"));
        }

        [Test]
        public void Settings_AreSavedToTheDatabaseAndReadBack()
        {
            DateTime purge = new DateTime(2026, 3, 1, 8, 15, 0, DateTimeKind.Utc);
            // A unique notice keeps a leftover row from passing the read-back.
            string notice = "Notice " + Guid.NewGuid();

            Settings settings = new Settings();
            Assert.AreEqual(1, settings.Database_Revision, "the revision the schema stores is read");
            settings.General_LoginNotice = notice;
            settings.Message_RetentionPeriod = 11;
            settings.Message_LastPurgeAttempt = purge;
            settings.WorX_Enabled = true;
            settings.General_AdminMessage = "not saved";
            settings.Save();

            Settings reread = new Settings();
            Assert.AreEqual(notice, reread.General_LoginNotice);
            Assert.AreEqual(11, reread.Message_RetentionPeriod);
            // The date may come back in another kind, so it is compared as UTC.
            Assert.AreEqual(purge, reread.Message_LastPurgeAttempt.ToUniversalTime());
            Assert.IsTrue(reread.WorX_Enabled);
            // One Save stores every property changed since the object was created.
            Assert.AreEqual("not saved", reread.General_AdminMessage, "all the changes are saved together");

            //A change made after the last save is not stored
            settings.Message_RetentionPeriod = 12;
            // A new instance reads the database, so the unsaved 12 is not seen.
            Assert.AreEqual(11, new Settings().Message_RetentionPeriod);

            //The stored rows are culture-invariant text
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT VALUE FROM TST_GLOBAL_SETTING WHERE NAME = @Name", connection))
                {
                    command.Parameters.AddWithValue("Name", "Message_RetentionPeriod");
                    // The value is stored as invariant text, so 11 reads back as "11".
                    Assert.AreEqual("11", command.ExecuteScalar());
                }
            }

            //Every setting is listed, with its value
            Assert.AreEqual(reread.Properties.Count, reread.PropertyValues.Count);
            Assert.AreEqual(notice, reread.PropertyValues["General_LoginNotice"].PropertyValue);
        }

        [Test]
        public void License_AcceptsNoKey_SoTheApplicationStaysUnlicensed()
        {
            // No key is accepted, but the organization is still recorded.
            License.Validate("ElsaLix", "Some Organization", "AAAA-BBBB-CCCC-DDDD");
            Assert.AreEqual(LicenseTypeEnum.Unlicensed, License.LicenseType);
            Assert.AreEqual(LicenseProductNameEnum.Inactive, License.LicenseProductName);
            Assert.AreEqual(0, License.Number);
            Assert.AreEqual("Some Organization", License.Organization);

            License.Load();
            Assert.AreEqual(LicenseTypeEnum.Unlicensed, License.LicenseType);
            Assert.AreEqual(LicenseProductNameEnum.Inactive, License.LicenseProductName);
        }
    }
}
