namespace Resources {
    internal partial class Main {
        
        internal static string LdapConfiguration_SampleUserNotes {
            get {
                return ResourceManager.GetString("LdapConfiguration_SampleUserNotes", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String1 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String1", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String2 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String2", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String3 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String3", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String4 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String4", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String5 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String5", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String6 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String6", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String7 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String7", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_String8 {
            get {
                return ResourceManager.GetString("LdapConfiguration_String8", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_Title {
            get {
                return ResourceManager.GetString("LdapConfiguration_Title", resourceCulture);
            }
        }
        
        internal static string LdapConfiguration_UseSSL {
            get {
                return ResourceManager.GetString("LdapConfiguration_UseSSL", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_EnterpriseLicense {
            get {
                return ResourceManager.GetString("LicenseDetails_EnterpriseLicense", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_EvaluationLicense {
            get {
                return ResourceManager.GetString("LicenseDetails_EvaluationLicense", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_Expiration {
            get {
                return ResourceManager.GetString("LicenseDetails_Expiration", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_LicenseType {
            get {
                return ResourceManager.GetString("LicenseDetails_LicenseType", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_LicenseVersionNumber {
            get {
                return ResourceManager.GetString("LicenseDetails_LicenseVersionNumber", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_NumConcurrentUsers {
            get {
                return ResourceManager.GetString("LicenseDetails_NumConcurrentUsers", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_Perpetual {
            get {
                return ResourceManager.GetString("LicenseDetails_Perpetual", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_Title {
            get {
                return ResourceManager.GetString("LicenseDetails_Title", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_UnlicensedDoNotUse {
            get {
                return ResourceManager.GetString("LicenseDetails_UnlicensedDoNotUse", resourceCulture);
            }
        }
        
        internal static string LicenseDetails_UsersConcurrent {
            get {
                return ResourceManager.GetString("LicenseDetails_UsersConcurrent", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_CustomerHomePage {
            get {
                return ResourceManager.GetString("LicenseDetail_CustomerHomePage", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_Legend1 {
            get {
                return ResourceManager.GetString("LicenseDetail_Legend1", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_Legend2 {
            get {
                return ResourceManager.GetString("LicenseDetail_Legend2", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_Legend3 {
            get {
                return ResourceManager.GetString("LicenseDetail_Legend3", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_Legend4 {
            get {
                return ResourceManager.GetString("LicenseDetail_Legend4", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_LicenseKey {
            get {
                return ResourceManager.GetString("LicenseDetail_LicenseKey", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_Organization {
            get {
                return ResourceManager.GetString("LicenseDetail_Organization", resourceCulture);
            }
        }
        
        internal static string LicenseDetail_PurchaseOne {
            get {
                return ResourceManager.GetString("LicenseDetail_PurchaseOne", resourceCulture);
            }
        }
        
        internal static string Login_DontHaveAccount {
            get {
                return ResourceManager.GetString("Login_DontHaveAccount", resourceCulture);
            }
        }
        
        internal static string Login_EnterUserNamePassword {
            get {
                return ResourceManager.GetString("Login_EnterUserNamePassword", resourceCulture);
            }
        }
        
        internal static string Login_ForgotPassword {
            get {
                return ResourceManager.GetString("Login_ForgotPassword", resourceCulture);
            }
        }
        
        internal static string Login_KeepLoggedIn {
            get {
                return ResourceManager.GetString("Login_KeepLoggedIn", resourceCulture);
            }
        }
        
        internal static string Login_LicensedTo {
            get {
                return ResourceManager.GetString("Login_LicensedTo", resourceCulture);
            }
        }
        
        internal static string Login_Password {
            get {
                return ResourceManager.GetString("Login_Password", resourceCulture);
            }
        }
        
        internal static string Login_PleaseLogin {
            get {
                return ResourceManager.GetString("Login_PleaseLogin", resourceCulture);
            }
        }
        
        internal static string Login_RegisterForAccount {
            get {
                return ResourceManager.GetString("Login_RegisterForAccount", resourceCulture);
            }
        }
        
        internal static string Login_Title {
            get {
                return ResourceManager.GetString("Login_Title", resourceCulture);
            }
        }
        
        internal static string Login_UserName {
            get {
                return ResourceManager.GetString("Login_UserName", resourceCulture);
            }
        }
        
        internal static string Mobile_ViewFullSite {
            get {
                return ResourceManager.GetString("Mobile_ViewFullSite", resourceCulture);
            }
        }
        
        internal static string NewsReader_FeedTitle {
            get {
                return ResourceManager.GetString("NewsReader_FeedTitle", resourceCulture);
            }
        }
        
        internal static string NewsReader_FeedTitleTooltip {
            get {
                return ResourceManager.GetString("NewsReader_FeedTitleTooltip", resourceCulture);
            }
        }
        
        internal static string NewsReader_FeedUrl {
            get {
                return ResourceManager.GetString("NewsReader_FeedUrl", resourceCulture);
            }
        }
        
        internal static string NewsReader_FeedUrlTooltip {
            get {
                return ResourceManager.GetString("NewsReader_FeedUrlTooltip", resourceCulture);
            }
        }
        
        internal static string NewsReader_HeadlineLength {
            get {
                return ResourceManager.GetString("NewsReader_HeadlineLength", resourceCulture);
            }
        }
        
        internal static string NewsReader_HeadlineLengthTooltip {
            get {
                return ResourceManager.GetString("NewsReader_HeadlineLengthTooltip", resourceCulture);
            }
        }
        
        internal static string Notifications_EnterListofEmails {
            get {
                return ResourceManager.GetString("Notifications_EnterListofEmails", resourceCulture);
            }
        }
        
        internal static string Notifications_SelectProjectUser {
            get {
                return ResourceManager.GetString("Notifications_SelectProjectUser", resourceCulture);
            }
        }
        
        internal static string Notifications_SendEmailTo {
            get {
                return ResourceManager.GetString("Notifications_SendEmailTo", resourceCulture);
            }
        }
        
        internal static string Notification_ID {
            get {
                return ResourceManager.GetString("Notification_ID", resourceCulture);
            }
        }
        
        internal static string Notification_NotifyTo {
            get {
                return ResourceManager.GetString("Notification_NotifyTo", resourceCulture);
            }
        }
        
        internal static string Notification_Product {
            get {
                return ResourceManager.GetString("Notification_Product", resourceCulture);
            }
        }
        
        internal static string Notification_Project {
            get {
                return ResourceManager.GetString("Notification_Project", resourceCulture);
            }
        }
        
        internal static string Notification_URL {
            get {
                return ResourceManager.GetString("Notification_URL", resourceCulture);
            }
        }
        
        internal static string OpenRisks_DisplayOwner {
            get {
                return ResourceManager.GetString("OpenRisks_DisplayOwner", resourceCulture);
            }
        }
        
        internal static string OpenRisks_DisplayType {
            get {
                return ResourceManager.GetString("OpenRisks_DisplayType", resourceCulture);
            }
        }
        
        internal static string PasswordExpired_Intro {
            get {
                return ResourceManager.GetString("PasswordExpired_Intro", resourceCulture);
            }
        }
        
        internal static string PasswordExpired_Title {
            get {
                return ResourceManager.GetString("PasswordExpired_Title", resourceCulture);
            }
        }
        
        internal static string Password_ConfirmNewPasswordPlaceholder {
            get {
                return ResourceManager.GetString("Password_ConfirmNewPasswordPlaceholder", resourceCulture);
            }
        }
        
        internal static string Password_CurrentPasswordPlaceholder {
            get {
                return ResourceManager.GetString("Password_CurrentPasswordPlaceholder", resourceCulture);
            }
        }
        
        internal static string Password_NewPasswordPlaceholder {
            get {
                return ResourceManager.GetString("Password_NewPasswordPlaceholder", resourceCulture);
            }
        }
        
        internal static string PendingTestRuns_Reassign {
            get {
                return ResourceManager.GetString("PendingTestRuns_Reassign", resourceCulture);
            }
        }
        
        internal static string Permission_BulkEdit {
            get {
                return ResourceManager.GetString("Permission_BulkEdit", resourceCulture);
            }
        }
        
        internal static string Permission_Create {
            get {
                return ResourceManager.GetString("Permission_Create", resourceCulture);
            }
        }
        
        internal static string Permission_Delete {
            get {
                return ResourceManager.GetString("Permission_Delete", resourceCulture);
            }
        }
        
        internal static string Permission_LimitedModify {
            get {
                return ResourceManager.GetString("Permission_LimitedModify", resourceCulture);
            }
        }
        
        internal static string Permission_Modify {
            get {
                return ResourceManager.GetString("Permission_Modify", resourceCulture);
            }
        }
        
        internal static string Permission_View {
            get {
                return ResourceManager.GetString("Permission_View", resourceCulture);
            }
        }
        
        internal static string PlanningBoard_AddRequirement {
            get {
                return ResourceManager.GetString("PlanningBoard_AddRequirement", resourceCulture);
            }
        }
        
        internal static string PlanningBoard_GroupBacklog {
            get {
                return ResourceManager.GetString("PlanningBoard_GroupBacklog", resourceCulture);
            }
        }
        
        internal static string PlanningBoard_GroupBy {
            get {
                return ResourceManager.GetString("PlanningBoard_GroupBy", resourceCulture);
            }
        }
        
        internal static string PlanningBoard_IncludeDetails {
            get {
                return ResourceManager.GetString("PlanningBoard_IncludeDetails", resourceCulture);
            }
        }
        
        internal static string PlanningBoard_ProductBacklog {
            get {
                return ResourceManager.GetString("PlanningBoard_ProductBacklog", resourceCulture);
            }
        }
        
        internal static string ProjectCreate_BasedOn {
            get {
                return ResourceManager.GetString("ProjectCreate_BasedOn", resourceCulture);
            }
        }
        
        internal static string ProjectCreate_TemplateCreateNew {
            get {
                return ResourceManager.GetString("ProjectCreate_TemplateCreateNew", resourceCulture);
            }
        }
        
        internal static string ProjectDetails_ChangingTemplateSideEffects {
            get {
                return ResourceManager.GetString("ProjectDetails_ChangingTemplateSideEffects", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_DisplayProjectDetailSetting {
            get {
                return ResourceManager.GetString("ProjectGroupHome_DisplayProjectDetailSetting", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_DisplayProjectDetailSettingTooltip {
            get {
                return ResourceManager.GetString("ProjectGroupHome_DisplayProjectDetailSettingTooltip", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_DisplaySummaryGraphSetting {
            get {
                return ResourceManager.GetString("ProjectGroupHome_DisplaySummaryGraphSetting", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_DisplaySummaryGraphSettingTooltip {
            get {
                return ResourceManager.GetString("ProjectGroupHome_DisplaySummaryGraphSettingTooltip", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_GroupOverview {
            get {
                return ResourceManager.GetString("ProjectGroupHome_GroupOverview", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_IncidentAging {
            get {
                return ResourceManager.GetString("ProjectGroupHome_IncidentAging", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_ProjectList {
            get {
                return ResourceManager.GetString("ProjectGroupHome_ProjectList", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_RequirementsCoverage {
            get {
                return ResourceManager.GetString("ProjectGroupHome_RequirementsCoverage", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_TaskProgress {
            get {
                return ResourceManager.GetString("ProjectGroupHome_TaskProgress", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_TestExecutionStatus {
            get {
                return ResourceManager.GetString("ProjectGroupHome_TestExecutionStatus", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_TopOpenIssues {
            get {
                return ResourceManager.GetString("ProjectGroupHome_TopOpenIssues", resourceCulture);
            }
        }
        
        internal static string ProjectGroupHome_TopOpenRisks {
            get {
                return ResourceManager.GetString("ProjectGroupHome_TopOpenRisks", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ActivityStream {
            get {
                return ResourceManager.GetString("ProjectHome_ActivityStream", resourceCulture);
            }
        }
        
        internal static string ProjectHome_AddItems {
            get {
                return ResourceManager.GetString("ProjectHome_AddItems", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ForDevelopment {
            get {
                return ResourceManager.GetString("ProjectHome_ForDevelopment", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ForTesting {
            get {
                return ResourceManager.GetString("ProjectHome_ForTesting", resourceCulture);
            }
        }
        
        internal static string ProjectHome_IncidentAging {
            get {
                return ResourceManager.GetString("ProjectHome_IncidentAging", resourceCulture);
            }
        }
        
        internal static string ProjectHome_IncidentOpenCount {
            get {
                return ResourceManager.GetString("ProjectHome_IncidentOpenCount", resourceCulture);
            }
        }
        
        internal static string ProjectHome_IncidentSummary {
            get {
                return ResourceManager.GetString("ProjectHome_IncidentSummary", resourceCulture);
            }
        }
        
        internal static string ProjectHome_IncidentTestCoverage {
            get {
                return ResourceManager.GetString("ProjectHome_IncidentTestCoverage", resourceCulture);
            }
        }
        
        internal static string ProjectHome_LateFinishingTasks {
            get {
                return ResourceManager.GetString("ProjectHome_LateFinishingTasks", resourceCulture);
            }
        }
        
        internal static string ProjectHome_LateStartingTasks {
            get {
                return ResourceManager.GetString("ProjectHome_LateStartingTasks", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ModifyLayoutSettings {
            get {
                return ResourceManager.GetString("ProjectHome_ModifyLayoutSettings", resourceCulture);
            }
        }
        
        internal static string ProjectHome_PendingTestRuns {
            get {
                return ResourceManager.GetString("ProjectHome_PendingTestRuns", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ProjectOverview {
            get {
                return ResourceManager.GetString("ProjectHome_ProjectOverview", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RecentBuilds {
            get {
                return ResourceManager.GetString("ProjectHome_RecentBuilds", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ReleaseTaskProgress {
            get {
                return ResourceManager.GetString("ProjectHome_ReleaseTaskProgress", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ReleaseTestSummary {
            get {
                return ResourceManager.GetString("ProjectHome_ReleaseTestSummary", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RequirementIncidentCount {
            get {
                return ResourceManager.GetString("ProjectHome_RequirementIncidentCount", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RequirementsCoverage {
            get {
                return ResourceManager.GetString("ProjectHome_RequirementsCoverage", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RequirementsRegressionCoverage {
            get {
                return ResourceManager.GetString("ProjectHome_RequirementsRegressionCoverage", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RequirementsSummary {
            get {
                return ResourceManager.GetString("ProjectHome_RequirementsSummary", resourceCulture);
            }
        }
        
        internal static string ProjectHome_ReturntoNormalView {
            get {
                return ResourceManager.GetString("ProjectHome_ReturntoNormalView", resourceCulture);
            }
        }
        
        internal static string ProjectHome_RiskSummary {
            get {
                return ResourceManager.GetString("ProjectHome_RiskSummary", resourceCulture);
            }
        }
        
        internal static string ProjectHome_SharedSearches {
            get {
                return ResourceManager.GetString("ProjectHome_SharedSearches", resourceCulture);
            }
        }
        
        internal static string ProjectHome_SourceCodeCommits {
            get {
                return ResourceManager.GetString("ProjectHome_SourceCodeCommits", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TestCasesPerStatusAndDay {
            get {
                return ResourceManager.GetString("ProjectHome_TestCasesPerStatusAndDay", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TestExecutionStatus {
            get {
                return ResourceManager.GetString("ProjectHome_TestExecutionStatus", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TestRunProgress {
            get {
                return ResourceManager.GetString("ProjectHome_TestRunProgress", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TestSetStatus {
            get {
                return ResourceManager.GetString("ProjectHome_TestSetStatus", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TopOpenIssues {
            get {
                return ResourceManager.GetString("ProjectHome_TopOpenIssues", resourceCulture);
            }
        }
        
        internal static string ProjectHome_TopOpenRisks {
            get {
                return ResourceManager.GetString("ProjectHome_TopOpenRisks", resourceCulture);
            }
        }
        
        internal static string ProjectList_AddItems {
            get {
                return ResourceManager.GetString("ProjectList_AddItems", resourceCulture);
            }
        }
        
        internal static string ProjectList_AllProjects {
            get {
                return ResourceManager.GetString("ProjectList_AllProjects", resourceCulture);
            }
        }
        
        internal static string ProjectList_BrowseView {
            get {
                return ResourceManager.GetString("ProjectList_BrowseView", resourceCulture);
            }
        }
        
        internal static string ProjectList_Contacts {
            get {
                return ResourceManager.GetString("ProjectList_Contacts", resourceCulture);
            }
        }
        
        internal static string ProjectList_CurrentProject {
            get {
                return ResourceManager.GetString("ProjectList_CurrentProject", resourceCulture);
            }
        }
        
        internal static string ProjectList_DesignView {
            get {
                return ResourceManager.GetString("ProjectList_DesignView", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedDocuments {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedDocuments", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedIncidents {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedIncidents", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedRequirements {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedRequirements", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedRisks {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedRisks", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedTasks {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedTasks", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedTestCases {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedTestCases", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyAssignedTestSets {
            get {
                return ResourceManager.GetString("ProjectList_MyAssignedTestSets", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyDetectedIncidents {
            get {
                return ResourceManager.GetString("ProjectList_MyDetectedIncidents", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyNewsFeeds {
            get {
                return ResourceManager.GetString("ProjectList_MyNewsFeeds", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyPage {
            get {
                return ResourceManager.GetString("ProjectList_MyPage", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyPendingTestRuns {
            get {
                return ResourceManager.GetString("ProjectList_MyPendingTestRuns", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyProjects {
            get {
                return ResourceManager.GetString("ProjectList_MyProjects", resourceCulture);
            }
        }
        
        internal static string ProjectList_MySavedReports {
            get {
                return ResourceManager.GetString("ProjectList_MySavedReports", resourceCulture);
            }
        }
        
        internal static string ProjectList_MySavedSearches {
            get {
                return ResourceManager.GetString("ProjectList_MySavedSearches", resourceCulture);
            }
        }
        
        internal static string ProjectList_MySubscribedArtifacts {
            get {
                return ResourceManager.GetString("ProjectList_MySubscribedArtifacts", resourceCulture);
            }
        }
        
        internal static string ProjectList_MyWeather {
            get {
                return ResourceManager.GetString("ProjectList_MyWeather", resourceCulture);
            }
        }
        
        internal static string ProjectList_QuickLaunch {
            get {
                return ResourceManager.GetString("ProjectList_QuickLaunch", resourceCulture);
            }
        }
        
        internal static string ProjectList_WelcomePrefix {
            get {
                return ResourceManager.GetString("ProjectList_WelcomePrefix", resourceCulture);
            }
        }
        
        internal static string ProjectList_WelcomeSuffix {
            get {
                return ResourceManager.GetString("ProjectList_WelcomeSuffix", resourceCulture);
            }
        }
        
        internal static string ProjectMembership_Title {
            get {
                return ResourceManager.GetString("ProjectMembership_Title", resourceCulture);
            }
        }
        
        internal static string ProjectTemplateAdmin_TemplateOverview {
            get {
                return ResourceManager.GetString("ProjectTemplateAdmin_TemplateOverview", resourceCulture);
            }
        }
        
        internal static string QuickFilterPanel_MyFilters {
            get {
                return ResourceManager.GetString("QuickFilterPanel_MyFilters", resourceCulture);
            }
        }
        
        internal static string QuickFilterPanel_NoFilters {
            get {
                return ResourceManager.GetString("QuickFilterPanel_NoFilters", resourceCulture);
            }
        }
        
        internal static string QuickFilterPanel_SharedFilters {
            get {
                return ResourceManager.GetString("QuickFilterPanel_SharedFilters", resourceCulture);
            }
        }
        
        internal static string QuickLaunch_CreateIncidentIn {
            get {
                return ResourceManager.GetString("QuickLaunch_CreateIncidentIn", resourceCulture);
            }
        }
        
        internal static string Register_CompleteLegend {
            get {
                return ResourceManager.GetString("Register_CompleteLegend", resourceCulture);
            }
        }
        
        internal static string Register_CompleteTitle {
            get {
                return ResourceManager.GetString("Register_CompleteTitle", resourceCulture);
            }
        }
        
        internal static string Register_EmailSubject {
            get {
                return ResourceManager.GetString("Register_EmailSubject", resourceCulture);
            }
        }
        
        internal static string Register_Heading {
            get {
                return ResourceManager.GetString("Register_Heading", resourceCulture);
            }
        }
        
        internal static string Register_InstructionText {
            get {
                return ResourceManager.GetString("Register_InstructionText", resourceCulture);
            }
        }
        
        internal static string Register_PasswordMinLength {
            get {
                return ResourceManager.GetString("Register_PasswordMinLength", resourceCulture);
            }
        }
        
        internal static string Register_PasswordMinNonAlphaChars {
            get {
                return ResourceManager.GetString("Register_PasswordMinNonAlphaChars", resourceCulture);
            }
        }
        
        internal static string Register_Title {
            get {
                return ResourceManager.GetString("Register_Title", resourceCulture);
            }
        }
        
        internal static string ReleaseDetails_BackToList {
            get {
                return ResourceManager.GetString("ReleaseDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string ReleaseDetails_BuildsInRelease {
            get {
                return ResourceManager.GetString("ReleaseDetails_BuildsInRelease", resourceCulture);
            }
        }
        
        internal static string ReleaseDetails_DisplayIncidents {
            get {
                return ResourceManager.GetString("ReleaseDetails_DisplayIncidents", resourceCulture);
            }
        }
        
        internal static string ReleaseDetails_Incidents {
            get {
                return ResourceManager.GetString("ReleaseDetails_Incidents", resourceCulture);
            }
        }
        
        internal static string ReleaseDetails_Title {
            get {
                return ResourceManager.GetString("ReleaseDetails_Title", resourceCulture);
            }
        }
        
        internal static string ReleaseSelector_AvailableReleases {
            get {
                return ResourceManager.GetString("ReleaseSelector_AvailableReleases", resourceCulture);
            }
        }
        
        internal static string ReleaseSelector_Legend1 {
            get {
                return ResourceManager.GetString("ReleaseSelector_Legend1", resourceCulture);
            }
        }
        
        internal static string ReleaseSelector_Legend2 {
            get {
                return ResourceManager.GetString("ReleaseSelector_Legend2", resourceCulture);
            }
        }
        
        internal static string ReleaseSelector_Legend3 {
            get {
                return ResourceManager.GetString("ReleaseSelector_Legend3", resourceCulture);
            }
        }
        
        internal static string ReleaseSelector_MappedReleases {
            get {
                return ResourceManager.GetString("ReleaseSelector_MappedReleases", resourceCulture);
            }
        }
        
        internal static string Releases_ReleasesForProgram {
            get {
                return ResourceManager.GetString("Releases_ReleasesForProgram", resourceCulture);
            }
        }
        
        internal static string Releases_ReleasesForProject {
            get {
                return ResourceManager.GetString("Releases_ReleasesForProject", resourceCulture);
            }
        }
        
        internal static string ReportConfiguration_BackToHome {
            get {
                return ResourceManager.GetString("ReportConfiguration_BackToHome", resourceCulture);
            }
        }
        
        internal static string ReportConfiguration_DefaultSortDDL {
            get {
                return ResourceManager.GetString("ReportConfiguration_DefaultSortDDL", resourceCulture);
            }
        }
        
        internal static string ReportDetails_AddEditCustomSection {
            get {
                return ResourceManager.GetString("ReportDetails_AddEditCustomSection", resourceCulture);
            }
        }
        
        internal static string ReportDetails_AddEditStandardSection {
            get {
                return ResourceManager.GetString("ReportDetails_AddEditStandardSection", resourceCulture);
            }
        }
        
        internal static string ReportDetails_CustomQueryResults {
            get {
                return ResourceManager.GetString("ReportDetails_CustomQueryResults", resourceCulture);
            }
        }
        
        internal static string ReportDetails_NewReport {
            get {
                return ResourceManager.GetString("ReportDetails_NewReport", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_CustomPropertyFilters {
            get {
                return ResourceManager.GetString("ReportsConfiguration_CustomPropertyFilters", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_Legend1 {
            get {
                return ResourceManager.GetString("ReportsConfiguration_Legend1", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_Legend2 {
            get {
                return ResourceManager.GetString("ReportsConfiguration_Legend2", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_ReportElements {
            get {
                return ResourceManager.GetString("ReportsConfiguration_ReportElements", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_ReportFormat {
            get {
                return ResourceManager.GetString("ReportsConfiguration_ReportFormat", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_SaveReportLegend {
            get {
                return ResourceManager.GetString("ReportsConfiguration_SaveReportLegend", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_ShareReport {
            get {
                return ResourceManager.GetString("ReportsConfiguration_ShareReport", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_SortAscending {
            get {
                return ResourceManager.GetString("ReportsConfiguration_SortAscending", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_SortOptions {
            get {
                return ResourceManager.GetString("ReportsConfiguration_SortOptions", resourceCulture);
            }
        }
        
        internal static string ReportsConfiguration_StandardFieldFilters {
            get {
                return ResourceManager.GetString("ReportsConfiguration_StandardFieldFilters", resourceCulture);
            }
        }
        
        internal static string Reports_CreateNewReport {
            get {
                return ResourceManager.GetString("Reports_CreateNewReport", resourceCulture);
            }
        }
        
        internal static string Reports_CustomGraphs {
            get {
                return ResourceManager.GetString("Reports_CustomGraphs", resourceCulture);
            }
        }
        
        internal static string Reports_DateRange {
            get {
                return ResourceManager.GetString("Reports_DateRange", resourceCulture);
            }
        }
        
        internal static string Reports_GraphName {
            get {
                return ResourceManager.GetString("Reports_GraphName", resourceCulture);
            }
        }
        
        internal static string Reports_GraphViewer {
            get {
                return ResourceManager.GetString("Reports_GraphViewer", resourceCulture);
            }
        }
        
        internal static string Reports_GroupedBy {
            get {
                return ResourceManager.GetString("Reports_GroupedBy", resourceCulture);
            }
        }
        
        internal static string Reports_IncidentDateRangeGraphs {
            get {
                return ResourceManager.GetString("Reports_IncidentDateRangeGraphs", resourceCulture);
            }
        }
        
        internal static string Reports_IncidentGraphs {
            get {
                return ResourceManager.GetString("Reports_IncidentGraphs", resourceCulture);
            }
        }
        
        internal static string Reports_IncidentSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_IncidentSummaryGraph", resourceCulture);
            }
        }
        
        internal static string Reports_NoneAvailable {
            get {
                return ResourceManager.GetString("Reports_NoneAvailable", resourceCulture);
            }
        }
        
        internal static string Reports_ReportsCenter {
            get {
                return ResourceManager.GetString("Reports_ReportsCenter", resourceCulture);
            }
        }
        
        internal static string Reports_RequirementGraphs {
            get {
                return ResourceManager.GetString("Reports_RequirementGraphs", resourceCulture);
            }
        }
        
        internal static string Reports_RequirementSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_RequirementSummaryGraph", resourceCulture);
            }
        }
    }
}
