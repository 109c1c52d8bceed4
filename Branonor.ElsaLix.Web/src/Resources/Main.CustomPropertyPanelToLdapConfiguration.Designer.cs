namespace Resources {
    internal partial class Main {

        /// <summary>
        ///   Looks up a localized string similar to <strong>Artifact-specific Custom Fields</strong>.
        /// </summary>
        internal static string CustomPropertyPanel_ArtifactCustomProperties {
            get {
                return ResourceManager.GetString("CustomPropertyPanel_ArtifactCustomProperties", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is a required field.
        /// </summary>
        internal static string CustomPropertyPanel_FieldIsRequired {
            get {
                return ResourceManager.GetString("CustomPropertyPanel_FieldIsRequired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to <span class="Tooltip">Sync Notes<span class="TooltipContent"><b>By default we create Requirements in Spira. Other artifact types can still be synchronized.</b><br />To access them please install the <i>Raw Data View</i> application and use the <i>RDV Command Tool</i>.</span></span>.
        /// </summary>
        internal static string DataSyncDetails_Notes_Caption {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the connection string used by the synchronization engine (if listed as active) to talk to the external tracking client.
        ///&lt;br /&gt;&lt;b&gt;Please consult your administrator&lt;/b&gt; for a better description of what to put here, as each synchronization provider will have its own requirements.
        ///&lt;br /&gt;For FTP, FTPS (SSL Explicit), and FTPS (SSL Implicit) it should be similar to this &lt;b&gt;ftp://&amp;lt;FQDN&amp;gt;/path/to/tracking/data&lt;/b&gt;.
        ///&lt;br /&gt;For &lt;b&gt;JIRA&lt;/b&gt; it should be similar to this &lt;b&gt;https://&amp;lt;FQDN&amp;gt;/jira/&lt;/b&gt;
        ///&lt;br /&gt;For a loca [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string DataSyncDetails_Notes_Connection {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_Connection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A user-defined description of the item, and what its intent is.
        ///&lt;br /&gt;Optional.
        /// </summary>
        internal static string DataSyncDetails_Notes_Description {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the login and password used by the synchronization engine (if listed as active) to talk to the external tracking client
        ///&lt;br /&gt;&lt;b&gt;Please consult your administrator&lt;/b&gt; for the specific values required, as each synchronization provider will have its own requirements..
        /// </summary>
        internal static string DataSyncDetails_Notes_LoginPasswordTo {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_LoginPasswordTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A user-defined name for the connection.
        /// </summary>
        internal static string DataSyncDetails_Notes_Name {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If SpiraPlan is able to detect the time-zone of the server on which the data-syncronization application is running, we will populate this field automatically. Otherwise you will need to set it manually
        ///&lt;br /&gt;&lt;b&gt;Please consult your administrator for the correct value&lt;/b&gt; in case the option to automatically detect the timezone has been disabled..
        /// </summary>
        internal static string DataSyncDetails_Notes_TimeOffset {
            get {
                return ResourceManager.GetString("DataSyncDetails_Notes_TimeOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View Errors for Selected.
        /// </summary>
        internal static string DataSynchronization_ViewErrors {
            get {
                return ResourceManager.GetString("DataSynchronization_ViewErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If enabled and the system detects that the data-sync application has gone offline for more than 24 hours, it will automatically reset the sync-cache, so that the next time it re-starts it will re-synchronize everything.
        ///&lt;br /&gt;&lt;b&gt;This can only be used if the connection is read-only (ie. no writing occurs)&lt;/b&gt; otherwise, the external tool would be reset to its initial state..
        /// </summary>
        internal static string DataSync_ResetSyncTooltip {
            get {
                return ResourceManager.GetString("DataSync_ResetSyncTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add New Association.
        /// </summary>
        internal static string DocumentDetails_AddNewAssociation {
            get {
                return ResourceManager.GetString("DocumentDetails_AddNewAssociation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back to Document List.
        /// </summary>
        internal static string DocumentDetails_BackToList {
            get {
                return ResourceManager.GetString("DocumentDetails_BackToList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You need to choose an artifact to associate with this file: &lt;b&gt;{0}&lt;/b&gt;.
        /// </summary>
        internal static string DocumentDetails_ChooseArtifact {
            get {
                return ResourceManager.GetString("DocumentDetails_ChooseArtifact", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make This Active Version.
        /// </summary>
        internal static string DocumentDetails_MakeThisActiveVersion {
            get {
                return ResourceManager.GetString("DocumentDetails_MakeThisActiveVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Details.
        /// </summary>
        internal static string DocumentDetails_Title {
            get {
                return ResourceManager.GetString("DocumentDetails_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upload New Version.
        /// </summary>
        internal static string DocumentDetails_UploadNewVersion {
            get {
                return ResourceManager.GetString("DocumentDetails_UploadNewVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document folders categorize the project&apos;s documents, making it easy to browse through and find the ones you are interested in..
        /// </summary>
        internal static string DocumentFolders_Intro {
            get {
                return ResourceManager.GetString("DocumentFolders_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Folders.
        /// </summary>
        internal static string DocumentFolders_Title {
            get {
                return ResourceManager.GetString("DocumentFolders_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document statuses indicate the state of the file in the document management process (e.g. Draft, Approved, etc.).
        /// </summary>
        internal static string DocumentStatuses_Intro {
            get {
                return ResourceManager.GetString("DocumentStatuses_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Statuses.
        /// </summary>
        internal static string DocumentStatuses_Title {
            get {
                return ResourceManager.GetString("DocumentStatuses_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Folders.
        /// </summary>
        internal static string Documents_DocumentFolders {
            get {
                return ResourceManager.GetString("Documents_DocumentFolders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        internal static string Documents_Documents {
            get {
                return ResourceManager.GetString("Documents_Documents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tag Cloud.
        /// </summary>
        internal static string Documents_TagCloud {
            get {
                return ResourceManager.GetString("Documents_TagCloud", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document types indicate the kind of file (e.g. Binary, Text, Chart, etc.).
        /// </summary>
        internal static string DocumentTypes_Intro {
            get {
                return ResourceManager.GetString("DocumentTypes_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Types.
        /// </summary>
        internal static string DocumentTypes_Title {
            get {
                return ResourceManager.GetString("DocumentTypes_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password Reset.
        /// </summary>
        internal static string EmailPassword_Title {
            get {
                return ResourceManager.GetString("EmailPassword_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to app.
        /// </summary>
        internal static string ErrorPage_MyPage {
            get {
                return ResourceManager.GetString("ErrorPage_MyPage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please Click.
        /// </summary>
        internal static string ErrorPage_PleaseClick {
            get {
                return ResourceManager.GetString("ErrorPage_PleaseClick", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to to return to the Spira My Page.
        /// </summary>
        internal static string ErrorPage_ReturnToApp {
            get {
                return ResourceManager.GetString("ErrorPage_ReturnToApp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string ErrorPage_Title {
            get {
                return ResourceManager.GetString("ErrorPage_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Details.
        /// </summary>
        internal static string EventLog_EventDetails {
            get {
                return ResourceManager.GetString("EventLog_EventDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exception Details.
        /// </summary>
        internal static string EventLog_Exception {
            get {
                return ResourceManager.GetString("EventLog_Exception", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are a number of different ways to display information about project-related events that have taken place. If you pick the &apos;web log&apos; then all events for this project will be displayed and you can filter them based on user, action, event type, etc. If you select &apos;graph&apos; you can see the volume of changes over a time period. To see extended information you can select the &apos;Download Mode&apos; instead which provides extended details plus filters to match the ones found on the web log..
        /// </summary>
        internal static string EventLog_Legend {
            get {
                return ResourceManager.GetString("EventLog_Legend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Log.
        /// </summary>
        internal static string EventLog_Title {
            get {
                return ResourceManager.GetString("EventLog_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Project Event Log.
        /// </summary>
        internal static string EventLog_TitleLong {
            get {
                return ResourceManager.GetString("EventLog_TitleLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [Chose user to add to current followers].
        /// </summary>
        internal static string Followers_SelectProjectUser {
            get {
                return ResourceManager.GetString("Followers_SelectProjectUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to We found an existing session for the account &quot;&lt;b&gt;{0}&lt;/b&gt;&quot; that is still active.
        ///&lt;br /&gt;To allow your account to log-in from this new device, check &lt;b&gt;Force a new session&lt;/b&gt;. The session on the other device will be logged out.
        ///&lt;br /&gt;If you do not have access to that device, &lt;a target=&quot;_blank&quot; href=&quot;{2}Account/ForceSessionLogin.aspx?code={1}&quot;&gt;click this link to make the change from this device&lt;/a&gt;. When saving your user record this session will be logged out..
        /// </summary>
        internal static string ForceSession_Body1 {
            get {
                return ResourceManager.GetString("ForceSession_Body1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Due to a limit on the number of active sessions your account is allowed, we were unable to log you in successfully. You can either log out the other open session, or, check &lt;b&gt;Force a new session&lt;/b&gt; with user &quot;&lt;b&gt;{0}&lt;/b&gt;&quot; and try to log in again..
        /// </summary>
        internal static string ForceSession_Body2 {
            get {
                return ResourceManager.GetString("ForceSession_Body2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This will logout the user from any other sessions that are still active..
        /// </summary>
        internal static string ForceSession_Body3 {
            get {
                return ResourceManager.GetString("ForceSession_Body3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Force New Session.
        /// </summary>
        internal static string ForceSession_Title {
            get {
                return ResourceManager.GetString("ForceSession_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the folder `relative` to the installation folder of the application that will be used when writing attached files to the SpiraPlan server. It can be left blank, in which case the default of &lt;b&gt;~/Attachments&lt;/b&gt; will be used. The application needs to have Read/Write access to this folder. The &lt;b&gt;~&lt;/b&gt; is used to indicate that the path is relative to the installation folder. You can also exlicitly specify an absolute path by using something similar to this &lt;i&gt;C:\path\to\attachments\&lt;/i&gt;. Be sure to include the trailing backslash when specifying an absolute folder path..
        /// </summary>
        internal static string GeneralSettings_AttachmentFolderNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_AttachmentFolderNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attachments Folder.
        /// </summary>
        internal static string GeneralSettings_AttachmentsFolder {
            get {
                return ResourceManager.GetString("GeneralSettings_AttachmentsFolder", resourceCulture);
            }
        }

        internal static string GeneralSettings_DefaultCulture {
            get {
                return ResourceManager.GetString("GeneralSettings_DefaultCulture", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chose the culture used to determine language and formatting conventions (e.g. how you display dates, sorting, etc.)..
        /// </summary>
        internal static string GeneralSettings_DefaultCultureNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_DefaultCultureNotes", resourceCulture);
            }
        }

        internal static string GeneralSettings_DefaultTimezone {
            get {
                return ResourceManager.GetString("GeneralSettings_DefaultTimezone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify the time-zone that is used as the server-default (on the server this time-zone should match, otherwise you will see the wrong times)..
        /// </summary>
        internal static string GeneralSettings_DefaultTimezoneNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_DefaultTimezoneNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Days To Keep.
        /// </summary>
        internal static string GeneralSettings_EventDaysToKeep {
            get {
                return ResourceManager.GetString("GeneralSettings_EventDaysToKeep", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The maximum number of days to retain Event History information.
        ///&lt;br /&gt;Specifying &lt;b&gt;0&lt;/b&gt; means never clean-out events..
        /// </summary>
        internal static string GeneralSettings_EventDaysToKeepNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_EventDaysToKeepNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Days (0 = Never).
        /// </summary>
        internal static string GeneralSettings_EventDaysToKeepUnits {
            get {
                return ResourceManager.GetString("GeneralSettings_EventDaysToKeepUnits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FreeText Indexing Enabled.
        /// </summary>
        internal static string GeneralSettings_FreeTextIndexingEnabled {
            get {
                return ResourceManager.GetString("GeneralSettings_FreeTextIndexingEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This tells the application to use the SQL Server FreeText indexing functionality to provide faster record searching. The Admin must remember to regularly rebuild the indexes, as defined in the online help..
        /// </summary>
        internal static string GeneralSettings_FreeTextIndexingEnabledNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_FreeTextIndexingEnabledNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instant Messenger Enabled &lt;span class=&quot;Red&quot;&gt;(Beta)&lt;/span&gt;.
        /// </summary>
        internal static string GeneralSettings_InstantMessenger {
            get {
                return ResourceManager.GetString("GeneralSettings_InstantMessenger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The option enabled users to use the built-in instant messaging functionality in SpiraPlan. This is still in a test phase and is off by default..
        /// </summary>
        internal static string GeneralSettings_InstantMessengerNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_InstantMessengerNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instant Messenger Messages To Retain.
        /// </summary>
        internal static string GeneralSettings_InstantMessengerRetention {
            get {
                return ResourceManager.GetString("GeneralSettings_InstantMessengerRetention", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Global &gt; General.
        /// </summary>
        internal static string GeneralSettings_Legend1 {
            get {
                return ResourceManager.GetString("GeneralSettings_Legend1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to <a href=&apos;global_lists.aspx&apos;>Lists</a>, <a href=&apos;global_settings.aspx&apos;>Settings</a>.
        /// </summary>
        internal static string GeneralSettings_Legend2 {
            get {
                return ResourceManager.GetString("GeneralSettings_Legend2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allow Rich-Text In Artifacts.
        /// </summary>
        internal static string GeneralSettings_RichTextArtifactNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_RichTextArtifactNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabling this flag means that users get a visual rich-text editor to better format their requirements, incidents, tasks, etc. Disabling it makes feature-rich text boxes that have to be braced with Pre tags..
        /// </summary>
        internal static string GeneralSettings_RichTextEditing {
            get {
                return ResourceManager.GetString("GeneralSettings_RichTextEditing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allow Rich-Text In Test Steps.
        /// </summary>
        internal static string GeneralSettings_RichTextTestStepNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_RichTextTestStepNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TestCase/TestSet Auto-Unassign Behavior.
        /// </summary>
        internal static string GeneralSettings_TestAutoUnassign {
            get {
                return ResourceManager.GetString("GeneralSettings_TestAutoUnassign", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When unassigning a test configuration run from a test set or a test cases from a test set, should the application also unassign the associated test configuration runs as well..
        /// </summary>
        internal static string GeneralSettings_TestCaseAutoUnassign_Notes {
            get {
                return ResourceManager.GetString("GeneralSettings_TestCaseAutoUnassign_Notes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When unassigning a test set from a release, should the application also unassign the associated test configuration runs as well (&lt;b&gt;N/A&lt;/b&gt; if test configuration sets are not enabled)..
        /// </summary>
        internal static string GeneralSettings_TestSetAutoUnassign_Notes {
            get {
                return ResourceManager.GetString("GeneralSettings_TestSetAutoUnassign_Notes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General Settings.
        /// </summary>
        internal static string GeneralSettings_Title {
            get {
                return ResourceManager.GetString("GeneralSettings_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to How many day&apos;s worth of version info should we keep on the web-server from the server (max 60)? 0 = None.
        /// </summary>
        internal static string GeneralSettings_VersionControlCacheRetentionNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_VersionControlCacheRetentionNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Web Server URL.
        /// </summary>
        internal static string GeneralSettings_WebServerUrl {
            get {
                return ResourceManager.GetString("GeneralSettings_WebServerUrl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the external URL, as used by email clients and users, that map to the web server URL that is mapped to the virtual directory for the application..
        /// </summary>
        internal static string GeneralSettings_WebServerUrlNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_WebServerUrlNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WorX Power Tools Enabled.
        /// </summary>
        internal static string GeneralSettings_WorXEnabled {
            get {
                return ResourceManager.GetString("GeneralSettings_WorXEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The option to enabled users to use the WorX Power Tools..
        /// </summary>
        internal static string GeneralSettings_WorXEnabledNotes {
            get {
                return ResourceManager.GetString("GeneralSettings_WorXEnabledNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Administration.
        /// </summary>
        internal static string GlobalNavigation_Administration {
            get {
                return ResourceManager.GetString("GlobalNavigation_Administration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help Menu.
        /// </summary>
        internal static string GlobalNavigation_Help {
            get {
                return ResourceManager.GetString("GlobalNavigation_Help", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opens the Online Help Menu.
        /// </summary>
        internal static string GlobalNavigation_HelpTooltip {
            get {
                return ResourceManager.GetString("GlobalNavigation_HelpTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keyboard Shortcuts.
        /// </summary>
        internal static string GlobalNavigation_KeyboardShortcuts {
            get {
                return ResourceManager.GetString("GlobalNavigation_KeyboardShortcuts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to My Profile.
        /// </summary>
        internal static string GlobalNavigation_MyProfile {
            get {
                return ResourceManager.GetString("GlobalNavigation_MyProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string GlobalNavigation_Search {
            get {
                return ResourceManager.GetString("GlobalNavigation_Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Results.
        /// </summary>
        internal static string GlobalNavigation_SearchResults {
            get {
                return ResourceManager.GetString("GlobalNavigation_SearchResults", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to List the results of searches for artifacts of different types (they are categorized into sections).
        ///&lt;session type=&quot;global&quot;  /&gt;.
        /// </summary>
        internal static string GlobalNavigation_SearchResultsLegend1 {
            get {
                return ResourceManager.GetString("GlobalNavigation_SearchResultsLegend1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go to the relevant artifact details page by selecting the item and clicking &apos;Go to&apos;&lt;session type=&quot;global&quot;  /&gt;  .
        /// </summary>
        internal static string GlobalNavigation_SearchResultsLegend2 {
            get {
                return ResourceManager.GetString("GlobalNavigation_SearchResultsLegend2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opens the Search menu.
        /// </summary>
        internal static string GlobalNavigation_SearchTooltip {
            get {
                return ResourceManager.GetString("GlobalNavigation_SearchTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        internal static string Global_Active {
            get {
                return ResourceManager.GetString("Global_Active", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Discussion.
        /// </summary>
        internal static string Global_AddDiscussion {
            get {
                return ResourceManager.GetString("Global_AddDiscussion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Artifact.
        /// </summary>
        internal static string Global_Artifact {
            get {
                return ResourceManager.GetString("Global_Artifact", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back to.
        /// </summary>
        internal static string Global_BackTo {
            get {
                return ResourceManager.GetString("Global_BackTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Beta.
        /// </summary>
        internal static string Global_Beta {
            get {
                return ResourceManager.GetString("Global_Beta", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 for copy, blank for default.
        /// </summary>
        internal static string Global_BlankforDefault {
            get {
                return ResourceManager.GetString("Global_BlankforDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Board.
        /// </summary>
        internal static string Global_Board {
            get {
                return ResourceManager.GetString("Global_Board", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release Types.
        /// </summary>
        internal static string Global_ChooseReleaseTypeSetting {
            get {
                return ResourceManager.GetString("Global_ChooseReleaseTypeSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting indicates whether the project&apos;s release types are enabled or not (&lt;b&gt;Only available at the project-level&lt;/b&gt;).
        /// </summary>
        internal static string Global_ChooseReleaseTypeSettingTooltip {
            get {
                return ResourceManager.GetString("Global_ChooseReleaseTypeSettingTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Components.
        /// </summary>
        internal static string Global_Components {
            get {
                return ResourceManager.GetString("Global_Components", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ©.
        /// </summary>
        internal static string Global_Copyright {
            get {
                return ResourceManager.GetString("Global_Copyright", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to days.
        /// </summary>
        internal static string Global_Days {
            get {
                return ResourceManager.GetString("Global_Days", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deleted.
        /// </summary>
        internal static string Global_Deleted {
            get {
                return ResourceManager.GetString("Global_Deleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Discussion.
        /// </summary>
        internal static string Global_Discussion {
            get {
                return ResourceManager.GetString("Global_Discussion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display data for.
        /// </summary>
        internal static string Global_DisplayDataFor {
            get {
                return ResourceManager.GetString("Global_DisplayDataFor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Displaying.
        /// </summary>
        internal static string Global_Displaying {
            get {
                return ResourceManager.GetString("Global_Displaying", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string Global_Document {
            get {
                return ResourceManager.GetString("Global_Document", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string Global_Edit {
            get {
                return ResourceManager.GetString("Global_Edit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Existing Discussion.
        /// </summary>
        internal static string Global_ExistingDiscussion {
            get {
                return ResourceManager.GetString("Global_ExistingDiscussion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        internal static string Global_Folders {
            get {
                return ResourceManager.GetString("Global_Folders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go To.
        /// </summary>
        internal static string Global_GoTo {
            get {
                return ResourceManager.GetString("Global_GoTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        internal static string Global_Home {
            get {
                return ResourceManager.GetString("Global_Home", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to hours.
        /// </summary>
        internal static string Global_hours {
            get {
                return ResourceManager.GetString("Global_hours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inactive.
        /// </summary>
        internal static string Global_Inactive {
            get {
                return ResourceManager.GetString("Global_Inactive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        internal static string Global_Items {
            get {
                return ResourceManager.GetString("Global_Items", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Links.
        /// </summary>
        internal static string Global_Links {
            get {
                return ResourceManager.GetString("Global_Links", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        internal static string Global_List {
            get {
                return ResourceManager.GetString("Global_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mind Map.
        /// </summary>
        internal static string Global_MindMap {
            get {
                return ResourceManager.GetString("Global_MindMap", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to minutes.
        /// </summary>
        internal static string Global_Minutes {
            get {
                return ResourceManager.GetString("Global_Minutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multiple.
        /// </summary>
        internal static string Global_Multiple {
            get {
                return ResourceManager.GetString("Global_Multiple", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Requirement.
        /// </summary>
        internal static string Global_NewRequirement {
            get {
                return ResourceManager.GetString("Global_NewRequirement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string Global_No {
            get {
                return ResourceManager.GetString("Global_No", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        internal static string Global_NotApplicable {
            get {
                return ResourceManager.GetString("Global_NotApplicable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of rows to display.
        /// </summary>
        internal static string Global_NumberRowsToDisplay {
            get {
                return ResourceManager.GetString("Global_NumberRowsToDisplay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting indicates number of rows to display per page in static tables..
        /// </summary>
        internal static string Global_NumberRowsToDisplayTooltip {
            get {
                return ResourceManager.GetString("Global_NumberRowsToDisplayTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to # Reqs.
        /// </summary>
        internal static string Global_NumReqs {
            get {
                return ResourceManager.GetString("Global_NumReqs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to # Runs.
        /// </summary>
        internal static string Global_NumRuns {
            get {
                return ResourceManager.GetString("Global_NumRuns", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tests.
        /// </summary>
        internal static string Global_NumTests {
            get {
                return ResourceManager.GetString("Global_NumTests", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Of.
        /// </summary>
        internal static string Global_Of {
            get {
                return ResourceManager.GetString("Global_Of", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Operations.
        /// </summary>
        internal static string Global_Operations {
            get {
                return ResourceManager.GetString("Global_Operations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OR.
        /// </summary>
        internal static string Global_Or {
            get {
                return ResourceManager.GetString("Global_Or", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to out of.
        /// </summary>
        internal static string Global_OutOf {
            get {
                return ResourceManager.GetString("Global_OutOf", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to person-days.
        /// </summary>
        internal static string Global_PersonDays {
            get {
                return ResourceManager.GetString("Global_PersonDays", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to points.
        /// </summary>
        internal static string Global_Points {
            get {
                return ResourceManager.GetString("Global_Points", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        internal static string Global_Projects {
            get {
                return ResourceManager.GetString("Global_Projects", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Root.
        /// </summary>
        internal static string Global_Root {
            get {
                return ResourceManager.GetString("Global_Root", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to seconds.
        /// </summary>
        internal static string Global_Seconds {
            get {
                return ResourceManager.GetString("Global_Seconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected Date Range.
        /// </summary>
        internal static string Global_SelectedDateRange {
            get {
                return ResourceManager.GetString("Global_SelectedDateRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected Graph.
        /// </summary>
        internal static string Global_SelectedGraph {
            get {
                return ResourceManager.GetString("Global_SelectedGraph", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected Release.
        /// </summary>
        internal static string Global_SelectedRelease {
            get {
                return ResourceManager.GetString("Global_SelectedRelease", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show onboarding training when viewing my page.
        /// </summary>
        internal static string Global_ShowOnboarding {
            get {
                return ResourceManager.GetString("Global_ShowOnboarding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Step.
        /// </summary>
        internal static string Global_Step {
            get {
                return ResourceManager.GetString("Global_Step", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string Global_Table {
            get {
                return ResourceManager.GetString("Global_Table", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test.
        /// </summary>
        internal static string Global_Test {
            get {
                return ResourceManager.GetString("Global_Test", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tree.
        /// </summary>
        internal static string Global_Tree {
            get {
                return ResourceManager.GetString("Global_Tree", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string Global_Unknown {
            get {
                return ResourceManager.GetString("Global_Unknown", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use Priority/Severity Levels.
        /// </summary>
        internal static string Global_UsePrioritySeveritySetting {
            get {
                return ResourceManager.GetString("Global_UsePrioritySeveritySetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting indicates whether the project should distinguish between the priority and severity of incidents. Most projects use simpler terminology when just priority is used..
        /// </summary>
        internal static string Global_UsePrioritySeveritySettingTooltip {
            get {
                return ResourceManager.GetString("Global_UsePrioritySeveritySettingTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string Global_Version {
            get {
                return ResourceManager.GetString("Global_Version", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View All.
        /// </summary>
        internal static string Global_ViewAll {
            get {
                return ResourceManager.GetString("Global_ViewAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View Details.
        /// </summary>
        internal static string Global_ViewDetails {
            get {
                return ResourceManager.GetString("Global_ViewDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View Release Details.
        /// </summary>
        internal static string Global_ViewReleaseDetails {
            get {
                return ResourceManager.GetString("Global_ViewReleaseDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome.
        /// </summary>
        internal static string Global_Welcome {
            get {
                return ResourceManager.GetString("Global_Welcome", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Welcome to.
        /// </summary>
        internal static string Global_WelcomeTo {
            get {
                return ResourceManager.GetString("Global_WelcomeTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With.
        /// </summary>
        internal static string Global_With {
            get {
                return ResourceManager.GetString("Global_With", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Workflow Operations.
        /// </summary>
        internal static string Global_WorkflowOperations {
            get {
                return ResourceManager.GetString("Global_WorkflowOperations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string Global_Yes {
            get {
                return ResourceManager.GetString("Global_Yes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bar Chart.
        /// </summary>
        internal static string Graphs_BarChart {
            get {
                return ResourceManager.GetString("Graphs_BarChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Donut Chart.
        /// </summary>
        internal static string Graphs_DonutChart {
            get {
                return ResourceManager.GetString("Graphs_DonutChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Line Chart.
        /// </summary>
        internal static string Graphs_LineChart {
            get {
                return ResourceManager.GetString("Graphs_LineChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Graph.
        /// </summary>
        internal static string Graphs_NewGraph {
            get {
                return ResourceManager.GetString("Graphs_NewGraph", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Administration Guide.
        /// </summary>
        internal static string Help_AdministrationGuide {
            get {
                return ResourceManager.GetString("Help_AdministrationGuide", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Help.
        /// </summary>
        internal static string Help_HelpViewer {
            get {
                return ResourceManager.GetString("Help_HelpViewer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Manual.
        /// </summary>
        internal static string Help_UserManual {
            get {
                return ResourceManager.GetString("Help_UserManual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shows the original version of the artifact before changes with revert changes selected will restore information to this state..
        /// </summary>
        internal static string HistoryPanel_AdminViewTooltip {
            get {
                return ResourceManager.GetString("HistoryPanel_AdminViewTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Changes.
        /// </summary>
        internal static string HistoryPanel_Changes {
            get {
                return ResourceManager.GetString("HistoryPanel_Changes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aging Interval.
        /// </summary>
        internal static string IncidentAging_AgingIntervalSetting {
            get {
                return ResourceManager.GetString("IncidentAging_AgingIntervalSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting indicates the interval by which the aging resolutions should be rounded (e.g. round to nearest day).
        /// </summary>
        internal static string IncidentAging_AgingIntervalSettingTooltip {
            get {
                return ResourceManager.GetString("IncidentAging_AgingIntervalSettingTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aging Range.
        /// </summary>
        internal static string IncidentAging_AgingRangeSetting {
            get {
                return ResourceManager.GetString("IncidentAging_AgingRangeSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting indicates the range by which aging data should be presented (e.g. over a month, quarter).
        /// </summary>
        internal static string IncidentAging_AgingRangeSettingTooltip {
            get {
                return ResourceManager.GetString("IncidentAging_AgingRangeSettingTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Incident.
        /// </summary>
        internal static string IncidentBoard_AddIncident {
            get {
                return ResourceManager.GetString("IncidentBoard_AddIncident", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back to Incident List.
        /// </summary>
        internal static string IncidentDetails_BackToList {
            get {
                return ResourceManager.GetString("IncidentDetails_BackToList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bug Details.
        /// </summary>
        internal static string IncidentDetails_Title {
            get {
                return ResourceManager.GetString("IncidentDetails_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You need to set the &lt;b&gt;{0}&lt;/b&gt; field for this incident,.
        /// </summary>
        internal static string IncidentDetails_YouNeedTo {
            get {
                return ResourceManager.GetString("IncidentDetails_YouNeedTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to , without which we are unable to create it..
        /// </summary>
        internal static string IncidentDetails_YouNeedToEnding {
            get {
                return ResourceManager.GetString("IncidentDetails_YouNeedToEnding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incidents for {0}.
        /// </summary>
        internal static string IncidentList_IncidentsForProgram {
            get {
                return ResourceManager.GetString("IncidentList_IncidentsForProgram", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incidents for {0} - {1}.
        /// </summary>
        internal static string IncidentList_IncidentsForProject {
            get {
                return ResourceManager.GetString("IncidentList_IncidentsForProject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident priorities are used to determine how soon an incident or issue should be resolved (e.g. high, medium, low).
        /// </summary>
        internal static string IncidentPriorities_Intro {
            get {
                return ResourceManager.GetString("IncidentPriorities_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident Priorities.
        /// </summary>
        internal static string IncidentPriorities_Title {
            get {
                return ResourceManager.GetString("IncidentPriorities_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident severities are used to determine the impact on the project (e.g. prevents deployment, etc.).
        /// </summary>
        internal static string IncidentSeverities_Intro {
            get {
                return ResourceManager.GetString("IncidentSeverities_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident Severities.
        /// </summary>
        internal static string IncidentSeverities_Title {
            get {
                return ResourceManager.GetString("IncidentSeverities_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident statuses indicate the state of the item in the defect tracking and resolution process (e.g. Open, In Progress, On Hold, etc.).
        /// </summary>
        internal static string IncidentStatuses_Intro {
            get {
                return ResourceManager.GetString("IncidentStatuses_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident Statuses.
        /// </summary>
        internal static string IncidentStatuses_Title {
            get {
                return ResourceManager.GetString("IncidentStatuses_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Displaying summary data for incidents of type &lt;b&gt;{0}&lt;/b&gt; only.
        /// </summary>
        internal static string IncidentSummary_DisplayingForIncidentType {
            get {
                return ResourceManager.GetString("IncidentSummary_DisplayingForIncidentType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident types are used to classify incidents for analysis and organization (e.g. New Feature, Defect, Performance, etc.).
        /// </summary>
        internal static string IncidentTypes_Intro {
            get {
                return ResourceManager.GetString("IncidentTypes_Intro", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incident Types.
        /// </summary>
        internal static string IncidentTypes_Title {
            get {
                return ResourceManager.GetString("IncidentTypes_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to We could not connect to the database..
        /// </summary>
        internal static string InvalidDatabase_Title {
            get {
                return ResourceManager.GetString("InvalidDatabase_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        internal static string InvalidLicense_Change {
            get {
                return ResourceManager.GetString("InvalidLicense_Change", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Details.
        /// </summary>
        internal static string InvalidLicense_LicenseDetails {
            get {
                return ResourceManager.GetString("InvalidLicense_LicenseDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        internal static string InvalidLicense_Login {
            get {
                return ResourceManager.GetString("InvalidLicense_Login", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This License Setting Is.
        /// </summary>
        internal static string InvalidLicense_Page {
            get {
                return ResourceManager.GetString("InvalidLicense_Page", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Return To.
        /// </summary>
        internal static string InvalidLicense_ReturnTo {
            get {
                return ResourceManager.GetString("InvalidLicense_ReturnTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid License.
        /// </summary>
        internal static string InvalidLicense_Title {
            get {
                return ResourceManager.GetString("InvalidLicense_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include open incidents.
        /// </summary>
        internal static string IterationPlan_IncludeIncidents {
            get {
                return ResourceManager.GetString("IterationPlan_IncludeIncidents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include open tasks.
        /// </summary>
        internal static string IterationPlan_IncludeTasks {
            get {
                return ResourceManager.GetString("IterationPlan_IncludeTasks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include failed/blocked test cases.
        /// </summary>
        internal static string IterationPlan_IncludeTestCases {
            get {
                return ResourceManager.GetString("IterationPlan_IncludeTestCases", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The main body of the plan lists each Requirement for this milestone/sprint, indented below it will be associated test cases (useful for determining test coverage and whether those requirements are ready to be tested), Incidents reported linked to that requirement (useful for finding issues with that requirement), and the Tasks (for determining how long each requirement may take to complete)..
        /// </summary>
        internal static string IterationPlan_MainLegend {
            get {
                return ResourceManager.GetString("IterationPlan_MainLegend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The LDAP settings control how the system will import items from the external LDAP directory for authentication.
        ///&lt;br /&gt;There are two common setups for LDAP import - a &quot;connected&quot; mode where users &amp; usergroups are dynamically extracted and a table (ldap_item_cache) populated on the fly. You can either select a sub-tree of the LDAP directory or the entire thing. This option allows you to have new users &amp; groups to automatically appear in SpiraPlan to be assigned artifacts.
        ///&lt;br /&gt;The second option is to schedule a recurring &quot;import&quot; - this runs on a schedule (3x per day, weekly, monthly) and re-imports the directory over the top of the existing application database. This method is better for sites that have multiple Spira instances or need to do report-writing as no live queries of the LDAP server are made (LDAP data is copied once and then used).
        ///&lt;br /&gt;You can use either of these methods, and switch between them if your requirements change by adjusting the settings on this page..
        /// </summary>
        internal static string LdapConfiguration_Attributes {
            get {
                return ResourceManager.GetString("LdapConfiguration_Attributes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Base DN.
        /// </summary>
        internal static string LdapConfiguration_BaseDn {
            get {
                return ResourceManager.GetString("LdapConfiguration_BaseDn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The distinguished name for the base of large section of OUs or objects that contain the &lt;b&gt;users&lt;/b&gt; entries. If you keep your users &amp; groups in a large tree of OUs then you can just point the directory to the base of that section and any users that are added there or to sub-OUs will automatically get synchronized into SpiraPlan. So for example if you have each user &amp; group in objects within an OU called &apos;appUsers&apos; then you&apos;d put the DN of the appUsers as the base..
        /// </summary>
        internal static string LdapConfiguration_BaseDnNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_BaseDnNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bind DN.
        /// </summary>
        internal static string LdapConfiguration_BindDn {
            get {
                return ResourceManager.GetString("LdapConfiguration_BindDn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the distinguished name of an administrative user that has read/write and admin rights over users &amp; groups objects. SpiraPlan will use this to synchronize (import &amp; update) the entities from the LDAP directory..
        /// </summary>
        internal static string LdapConfiguration_BindDnNotes1 {
            get {
                return ResourceManager.GetString("LdapConfiguration_BindDnNotes1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If you have selected to compare Spira users with the external LDAP directory hourly and changes have been made to the Spira users only, then you have to input (and save) the current password of this LDAP user in order for the password changes to be synchronized..
        /// </summary>
        internal static string LdapConfiguration_BindDnNotes2 {
            get {
                return ResourceManager.GetString("LdapConfiguration_BindDnNotes2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bind Password.
        /// </summary>
        internal static string LdapConfiguration_BindPassword {
            get {
                return ResourceManager.GetString("LdapConfiguration_BindPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This is the password that will be used to read/update from the LDAP directory. Only needed if the option is selected to update passwords. Will be stored in an encrypted format in the database..
        /// </summary>
        internal static string LdapConfiguration_BindPasswordNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_BindPasswordNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email Address.
        /// </summary>
        internal static string LdapConfiguration_EmailAddress {
            get {
                return ResourceManager.GetString("LdapConfiguration_EmailAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The field that contains the email address (defaults to mail)..
        /// </summary>
        internal static string LdapConfiguration_EmailAddressNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_EmailAddressNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        internal static string LdapConfiguration_FirstName {
            get {
                return ResourceManager.GetString("LdapConfiguration_FirstName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The attribute that holds the user&apos;s first name in the LDAP directory (note, case sensitive)..
        /// </summary>
        internal static string LdapConfiguration_FirstNameNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_FirstNameNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        internal static string LdapConfiguration_LastName {
            get {
                return ResourceManager.GetString("LdapConfiguration_LastName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The attribute that holds the user&apos;s surname/last name in the LDAP directory (note, case sensitive)..
        /// </summary>
        internal static string LdapConfiguration_LastNameNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_LastNameNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LDAP Server.
        /// </summary>
        internal static string LdapConfiguration_LdapHost {
            get {
                return ResourceManager.GetString("LdapConfiguration_LdapHost", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Has the following format: ldap://&lt;fqdn for the LDAP server&gt;:389.
        /// </summary>
        internal static string LdapConfiguration_LdapHostNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_LdapHostNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        internal static string LdapConfiguration_Login {
            get {
                return ResourceManager.GetString("LdapConfiguration_Login", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The login/user ID that will be used to match with Spira users (case sensitive)..
        /// </summary>
        internal static string LdapConfiguration_LoginNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_LoginNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Middle Initial.
        /// </summary>
        internal static string LdapConfiguration_MiddleInitial {
            get {
                return ResourceManager.GetString("LdapConfiguration_MiddleInitial", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The attribute that holds the user&apos;s middle initial (if available)..
        /// </summary>
        internal static string LdapConfiguration_MiddleInitialNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_MiddleInitialNotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample Password.
        /// </summary>
        internal static string LdapConfiguration_SamplePassword {
            get {
                return ResourceManager.GetString("LdapConfiguration_SamplePassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sample User.
        /// </summary>
        internal static string LdapConfiguration_SampleUser {
            get {
                return ResourceManager.GetString("LdapConfiguration_SampleUser", resourceCulture);
            }
        }
    }
}
