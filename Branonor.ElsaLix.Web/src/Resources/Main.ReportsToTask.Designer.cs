namespace Resources {
    
    
    internal partial class Main {

        /// <summary>
        ///   Returns the string of the Reports_SavedReports key
        /// </summary>
        internal static string Reports_SavedReports {
            get {
                return ResourceManager.GetString("Reports_SavedReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TaskGraphs key
        /// </summary>
        internal static string Reports_TaskGraphs {
            get {
                return ResourceManager.GetString("Reports_TaskGraphs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TaskSummaryGraph key
        /// </summary>
        internal static string Reports_TaskSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_TaskSummaryGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TestCaseSummaryGraph key
        /// </summary>
        internal static string Reports_TestCaseSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_TestCaseSummaryGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TestingDateRangeGraphs key
        /// </summary>
        internal static string Reports_TestingDateRangeGraphs {
            get {
                return ResourceManager.GetString("Reports_TestingDateRangeGraphs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TestRunSummaryGraph key
        /// </summary>
        internal static string Reports_TestRunSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_TestRunSummaryGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_TestSetSummaryGraph key
        /// </summary>
        internal static string Reports_TestSetSummaryGraph {
            get {
                return ResourceManager.GetString("Reports_TestSetSummaryGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Reports_XAxis key
        /// </summary>
        internal static string Reports_XAxis {
            get {
                return ResourceManager.GetString("Reports_XAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ReportViewer_BackToReportConfiguration key
        /// </summary>
        internal static string ReportViewer_BackToReportConfiguration {
            get {
                return ResourceManager.GetString("ReportViewer_BackToReportConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string of the ReportViewer_ClickToDisplayReport key
        /// </summary>
        internal static string ReportViewer_ClickToDisplayReport {
            get {
                return ResourceManager.GetString("ReportViewer_ClickToDisplayReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string of the ReportViewer_ClickToRegenerateReport key
        /// </summary>
        internal static string ReportViewer_ClickToRegenerateReport {
            get {
                return ResourceManager.GetString("ReportViewer_ClickToRegenerateReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string of the ReportViewer_GenerationComplete key
        /// </summary>
        internal static string ReportViewer_GenerationComplete {
            get {
                return ResourceManager.GetString("ReportViewer_GenerationComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ReportViewer_ReportBeingGenerated key
        /// </summary>
        internal static string ReportViewer_ReportBeingGenerated {
            get {
                return ResourceManager.GetString("ReportViewer_ReportBeingGenerated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementDetails_BackToList key
        /// </summary>
        internal static string RequirementDetails_BackToList {
            get {
                return ResourceManager.GetString("RequirementDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementDetails_SplitRequirement key
        /// </summary>
        internal static string RequirementDetails_SplitRequirement {
            get {
                return ResourceManager.GetString("RequirementDetails_SplitRequirement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementDetails_SplitRequirement_Intro key
        /// </summary>
        internal static string RequirementDetails_SplitRequirement_Intro {
            get {
                return ResourceManager.GetString("RequirementDetails_SplitRequirement_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementDetails_SplitRequirement_Notes key
        /// </summary>
        internal static string RequirementDetails_SplitRequirement_Notes {
            get {
                return ResourceManager.GetString("RequirementDetails_SplitRequirement_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementDetails_Title key
        /// </summary>
        internal static string RequirementDetails_Title {
            get {
                return ResourceManager.GetString("RequirementDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementImportances_Intro key
        /// </summary>
        internal static string RequirementImportances_Intro {
            get {
                return ResourceManager.GetString("RequirementImportances_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementImportances_Title key
        /// </summary>
        internal static string RequirementImportances_Title {
            get {
                return ResourceManager.GetString("RequirementImportances_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementIncidentCount_OnlyIncludeOpenSetting key
        /// </summary>
        internal static string RequirementIncidentCount_OnlyIncludeOpenSetting {
            get {
                return ResourceManager.GetString("RequirementIncidentCount_OnlyIncludeOpenSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementIncidentCount_OnlyIncludeOpenSettingTooltip key
        /// </summary>
        internal static string RequirementIncidentCount_OnlyIncludeOpenSettingTooltip {
            get {
                return ResourceManager.GetString("RequirementIncidentCount_OnlyIncludeOpenSettingTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementsDocument_PackageSelector key
        /// </summary>
        internal static string RequirementsDocument_PackageSelector {
            get {
                return ResourceManager.GetString("RequirementsDocument_PackageSelector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_AvailableRequirements key
        /// </summary>
        internal static string RequirementSelector_AvailableRequirements {
            get {
                return ResourceManager.GetString("RequirementSelector_AvailableRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_CreateRequirementFromTestCase key
        /// </summary>
        internal static string RequirementSelector_CreateRequirementFromTestCase {
            get {
                return ResourceManager.GetString("RequirementSelector_CreateRequirementFromTestCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_CreateRequirementFromTestCaseTooltip key
        /// </summary>
        internal static string RequirementSelector_CreateRequirementFromTestCaseTooltip {
            get {
                return ResourceManager.GetString("RequirementSelector_CreateRequirementFromTestCaseTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_Legend1 key
        /// </summary>
        internal static string RequirementSelector_Legend1 {
            get {
                return ResourceManager.GetString("RequirementSelector_Legend1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_Legend2 key
        /// </summary>
        internal static string RequirementSelector_Legend2 {
            get {
                return ResourceManager.GetString("RequirementSelector_Legend2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_Legend3 key
        /// </summary>
        internal static string RequirementSelector_Legend3 {
            get {
                return ResourceManager.GetString("RequirementSelector_Legend3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementSelector_RequirementsCoverage key
        /// </summary>
        internal static string RequirementSelector_RequirementsCoverage {
            get {
                return ResourceManager.GetString("RequirementSelector_RequirementsCoverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementsMap_IncludeAssociations key
        /// </summary>
        internal static string RequirementsMap_IncludeAssociations {
            get {
                return ResourceManager.GetString("RequirementsMap_IncludeAssociations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementStep_End key
        /// </summary>
        internal static string RequirementStep_End {
            get {
                return ResourceManager.GetString("RequirementStep_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementStep_Start key
        /// </summary>
        internal static string RequirementStep_Start {
            get {
                return ResourceManager.GetString("RequirementStep_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Requirements_RequirementsForProject key
        /// </summary>
        internal static string Requirements_RequirementsForProject {
            get {
                return ResourceManager.GetString("Requirements_RequirementsForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementTaskPanel_Items key
        /// </summary>
        internal static string RequirementTaskPanel_Items {
            get {
                return ResourceManager.GetString("RequirementTaskPanel_Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementTypes_Intro key
        /// </summary>
        internal static string RequirementTypes_Intro {
            get {
                return ResourceManager.GetString("RequirementTypes_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RequirementTypes_Title key
        /// </summary>
        internal static string RequirementTypes_Title {
            get {
                return ResourceManager.GetString("RequirementTypes_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_AnswerQuestionInstructions key
        /// </summary>
        internal static string ResetPassword_AnswerQuestionInstructions {
            get {
                return ResourceManager.GetString("ResetPassword_AnswerQuestionInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_EnterUserNameText key
        /// </summary>
        internal static string ResetPassword_EnterUserNameText {
            get {
                return ResourceManager.GetString("ResetPassword_EnterUserNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_ForgotPassword key
        /// </summary>
        internal static string ResetPassword_ForgotPassword {
            get {
                return ResourceManager.GetString("ResetPassword_ForgotPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_ForgotYourPassword key
        /// </summary>
        internal static string ResetPassword_ForgotYourPassword {
            get {
                return ResourceManager.GetString("ResetPassword_ForgotYourPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_IdentityConfirmation key
        /// </summary>
        internal static string ResetPassword_IdentityConfirmation {
            get {
                return ResourceManager.GetString("ResetPassword_IdentityConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_ReturnLink key
        /// </summary>
        internal static string ResetPassword_ReturnLink {
            get {
                return ResourceManager.GetString("ResetPassword_ReturnLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_SuccessTitle key
        /// </summary>
        internal static string ResetPassword_SuccessTitle {
            get {
                return ResourceManager.GetString("ResetPassword_SuccessTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResetPassword_Title key
        /// </summary>
        internal static string ResetPassword_Title {
            get {
                return ResourceManager.GetString("ResetPassword_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_BackToList key
        /// </summary>
        internal static string ResourceDetails_BackToList {
            get {
                return ResourceManager.GetString("ResourceDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_CurrentPlanningSettings key
        /// </summary>
        internal static string ResourceDetails_CurrentPlanningSettings {
            get {
                return ResourceManager.GetString("ResourceDetails_CurrentPlanningSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_DaysPerWeek key
        /// </summary>
        internal static string ResourceDetails_DaysPerWeek {
            get {
                return ResourceManager.GetString("ResourceDetails_DaysPerWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_HousePerDay key
        /// </summary>
        internal static string ResourceDetails_HousePerDay {
            get {
                return ResourceManager.GetString("ResourceDetails_HousePerDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_NonWorkHoursPerMonth key
        /// </summary>
        internal static string ResourceDetails_NonWorkHoursPerMonth {
            get {
                return ResourceManager.GetString("ResourceDetails_NonWorkHoursPerMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_ResourceDetails key
        /// </summary>
        internal static string ResourceDetails_ResourceDetails {
            get {
                return ResourceManager.GetString("ResourceDetails_ResourceDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceDetails_Title key
        /// </summary>
        internal static string ResourceDetails_Title {
            get {
                return ResourceManager.GetString("ResourceDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceList_AllProjectsIn key
        /// </summary>
        internal static string ResourceList_AllProjectsIn {
            get {
                return ResourceManager.GetString("ResourceList_AllProjectsIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceList_DisplayingResourceUsage key
        /// </summary>
        internal static string ResourceList_DisplayingResourceUsage {
            get {
                return ResourceManager.GetString("ResourceList_DisplayingResourceUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the ResourceList_ResourcesInGroupOrProject key
        /// </summary>
        internal static string ResourceList_ResourcesInGroupOrProject {
            get {
                return ResourceManager.GetString("ResourceList_ResourcesInGroupOrProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Resources_ResourceList key
        /// </summary>
        internal static string Resources_ResourceList {
            get {
                return ResourceManager.GetString("Resources_ResourceList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskDetails_BackToList key
        /// </summary>
        internal static string RiskDetails_BackToList {
            get {
                return ResourceManager.GetString("RiskDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskDetails_Title key
        /// </summary>
        internal static string RiskDetails_Title {
            get {
                return ResourceManager.GetString("RiskDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskDetails_YouNeedTo key
        /// </summary>
        internal static string RiskDetails_YouNeedTo {
            get {
                return ResourceManager.GetString("RiskDetails_YouNeedTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskDetails_YouNeedToEnding key
        /// </summary>
        internal static string RiskDetails_YouNeedToEnding {
            get {
                return ResourceManager.GetString("RiskDetails_YouNeedToEnding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskImpacts_Intro key
        /// </summary>
        internal static string RiskImpacts_Intro {
            get {
                return ResourceManager.GetString("RiskImpacts_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskImpacts_Title key
        /// </summary>
        internal static string RiskImpacts_Title {
            get {
                return ResourceManager.GetString("RiskImpacts_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskList_RisksForProject key
        /// </summary>
        internal static string RiskList_RisksForProject {
            get {
                return ResourceManager.GetString("RiskList_RisksForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskProbabilities_Intro key
        /// </summary>
        internal static string RiskProbabilities_Intro {
            get {
                return ResourceManager.GetString("RiskProbabilities_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskProbabilities_Title key
        /// </summary>
        internal static string RiskProbabilities_Title {
            get {
                return ResourceManager.GetString("RiskProbabilities_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskStatuses_Intro key
        /// </summary>
        internal static string RiskStatuses_Intro {
            get {
                return ResourceManager.GetString("RiskStatuses_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskStatuses_Title key
        /// </summary>
        internal static string RiskStatuses_Title {
            get {
                return ResourceManager.GetString("RiskStatuses_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskTypes_Intro key
        /// </summary>
        internal static string RiskTypes_Intro {
            get {
                return ResourceManager.GetString("RiskTypes_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RiskTypes_Title key
        /// </summary>
        internal static string RiskTypes_Title {
            get {
                return ResourceManager.GetString("RiskTypes_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RoleDetails_ActiveNotes key
        /// </summary>
        internal static string RoleDetails_ActiveNotes {
            get {
                return ResourceManager.GetString("RoleDetails_ActiveNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RoleDetails_AdminNotes key
        /// </summary>
        internal static string RoleDetails_AdminNotes {
            get {
                return ResourceManager.GetString("RoleDetails_AdminNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RoleDetails_LimitedView key
        /// </summary>
        internal static string RoleDetails_LimitedView {
            get {
                return ResourceManager.GetString("RoleDetails_LimitedView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RoleDetails_LimitedViewNotes key
        /// </summary>
        internal static string RoleDetails_LimitedViewNotes {
            get {
                return ResourceManager.GetString("RoleDetails_LimitedViewNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the RoleDetails_TemplateAdminNotes key
        /// </summary>
        internal static string RoleDetails_TemplateAdminNotes {
            get {
                return ResourceManager.GetString("RoleDetails_TemplateAdminNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AllowedDomains key
        /// </summary>
        internal static string SecuritySettings_AllowedDomains {
            get {
                return ResourceManager.GetString("SecuritySettings_AllowedDomains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AllowedDomainsNotes key
        /// </summary>
        internal static string SecuritySettings_AllowedDomainsNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_AllowedDomainsNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AllowUserRegistration key
        /// </summary>
        internal static string SecuritySettings_AllowUserRegistration {
            get {
                return ResourceManager.GetString("SecuritySettings_AllowUserRegistration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AllowUserRegistrationNotes key
        /// </summary>
        internal static string SecuritySettings_AllowUserRegistrationNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_AllowUserRegistrationNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AuthenticationExpiration key
        /// </summary>
        internal static string SecuritySettings_AuthenticationExpiration {
            get {
                return ResourceManager.GetString("SecuritySettings_AuthenticationExpiration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AuthenticationExpirationNotes key
        /// </summary>
        internal static string SecuritySettings_AuthenticationExpirationNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_AuthenticationExpirationNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AuthenticationExpirationRememberMe key
        /// </summary>
        internal static string SecuritySettings_AuthenticationExpirationRememberMe {
            get {
                return ResourceManager.GetString("SecuritySettings_AuthenticationExpirationRememberMe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_AuthenticationExpirationRememberMeNotes key
        /// </summary>
        internal static string SecuritySettings_AuthenticationExpirationRememberMeNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_AuthenticationExpirationRememberMeNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_ChangePasswordOnFirstLogin key
        /// </summary>
        internal static string SecuritySettings_ChangePasswordOnFirstLogin {
            get {
                return ResourceManager.GetString("SecuritySettings_ChangePasswordOnFirstLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_ChangePasswordOnFirstLogin_Notes key
        /// </summary>
        internal static string SecuritySettings_ChangePasswordOnFirstLogin_Notes {
            get {
                return ResourceManager.GetString("SecuritySettings_ChangePasswordOnFirstLogin_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_Legend1 key
        /// </summary>
        internal static string SecuritySettings_Legend1 {
            get {
                return ResourceManager.GetString("SecuritySettings_Legend1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_Legend2 key
        /// </summary>
        internal static string SecuritySettings_Legend2 {
            get {
                return ResourceManager.GetString("SecuritySettings_Legend2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MaxInvalidPasswordAttempts key
        /// </summary>
        internal static string SecuritySettings_MaxInvalidPasswordAttempts {
            get {
                return ResourceManager.GetString("SecuritySettings_MaxInvalidPasswordAttempts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MaxInvalidPasswordAttemptsNotes key
        /// </summary>
        internal static string SecuritySettings_MaxInvalidPasswordAttemptsNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_MaxInvalidPasswordAttemptsNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MinRequiredNonalphanumericCharacters key
        /// </summary>
        internal static string SecuritySettings_MinRequiredNonalphanumericCharacters {
            get {
                return ResourceManager.GetString("SecuritySettings_MinRequiredNonalphanumericCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MinRequiredNonalphanumericCharactersNotes key
        /// </summary>
        internal static string SecuritySettings_MinRequiredNonalphanumericCharactersNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_MinRequiredNonalphanumericCharactersNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MinRequiredPasswordLength key
        /// </summary>
        internal static string SecuritySettings_MinRequiredPasswordLength {
            get {
                return ResourceManager.GetString("SecuritySettings_MinRequiredPasswordLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_MinRequiredPasswordLengthNotes key
        /// </summary>
        internal static string SecuritySettings_MinRequiredPasswordLengthNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_MinRequiredPasswordLengthNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordAttemptWindow key
        /// </summary>
        internal static string SecuritySettings_PasswordAttemptWindow {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordAttemptWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordAttemptWindowNotes key
        /// </summary>
        internal static string SecuritySettings_PasswordAttemptWindowNotes {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordAttemptWindowNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordChangeInterval key
        /// </summary>
        internal static string SecuritySettings_PasswordChangeInterval {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordChangeInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordChangeInterval_Notes key
        /// </summary>
        internal static string SecuritySettings_PasswordChangeInterval_Notes {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordChangeInterval_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordContainNoNames key
        /// </summary>
        internal static string SecuritySettings_PasswordContainNoNames {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordContainNoNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_PasswordContainNoNames_Notes key
        /// </summary>
        internal static string SecuritySettings_PasswordContainNoNames_Notes {
            get {
                return ResourceManager.GetString("SecuritySettings_PasswordContainNoNames_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SecuritySettings_Title key
        /// </summary>
        internal static string SecuritySettings_Title {
            get {
                return ResourceManager.GetString("SecuritySettings_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Settings key
        /// </summary>
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_AutomationHosts key
        /// </summary>
        internal static string SiteMap_AutomationHosts {
            get {
                return ResourceManager.GetString("SiteMap_AutomationHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Documents key
        /// </summary>
        internal static string SiteMap_Documents {
            get {
                return ResourceManager.GetString("SiteMap_Documents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_EditRoleDetails key
        /// </summary>
        internal static string SiteMap_EditRoleDetails {
            get {
                return ResourceManager.GetString("SiteMap_EditRoleDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_IncidentBoard key
        /// </summary>
        internal static string SiteMap_IncidentBoard {
            get {
                return ResourceManager.GetString("SiteMap_IncidentBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Incidents key
        /// </summary>
        internal static string SiteMap_Incidents {
            get {
                return ResourceManager.GetString("SiteMap_Incidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Iterations key
        /// </summary>
        internal static string SiteMap_Iterations {
            get {
                return ResourceManager.GetString("SiteMap_Iterations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_MyPage key
        /// </summary>
        internal static string SiteMap_MyPage {
            get {
                return ResourceManager.GetString("SiteMap_MyPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_MyTimecard key
        /// </summary>
        internal static string SiteMap_MyTimecard {
            get {
                return ResourceManager.GetString("SiteMap_MyTimecard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Planning key
        /// </summary>
        internal static string SiteMap_Planning {
            get {
                return ResourceManager.GetString("SiteMap_Planning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_PlanningBoard key
        /// </summary>
        internal static string SiteMap_PlanningBoard {
            get {
                return ResourceManager.GetString("SiteMap_PlanningBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_ProgramHome key
        /// </summary>
        internal static string SiteMap_ProgramHome {
            get {
                return ResourceManager.GetString("SiteMap_ProgramHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_ProjectGroupHome key
        /// </summary>
        internal static string SiteMap_ProjectGroupHome {
            get {
                return ResourceManager.GetString("SiteMap_ProjectGroupHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_ProjectHome key
        /// </summary>
        internal static string SiteMap_ProjectHome {
            get {
                return ResourceManager.GetString("SiteMap_ProjectHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Releases key
        /// </summary>
        internal static string SiteMap_Releases {
            get {
                return ResourceManager.GetString("SiteMap_Releases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Reporting key
        /// </summary>
        internal static string SiteMap_Reporting {
            get {
                return ResourceManager.GetString("SiteMap_Reporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Requirements key
        /// </summary>
        internal static string SiteMap_Requirements {
            get {
                return ResourceManager.GetString("SiteMap_Requirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_RequirementsBoard key
        /// </summary>
        internal static string SiteMap_RequirementsBoard {
            get {
                return ResourceManager.GetString("SiteMap_RequirementsBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_RequirementsDocument key
        /// </summary>
        internal static string SiteMap_RequirementsDocument {
            get {
                return ResourceManager.GetString("SiteMap_RequirementsDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_RequirementsMap key
        /// </summary>
        internal static string SiteMap_RequirementsMap {
            get {
                return ResourceManager.GetString("SiteMap_RequirementsMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Resources key
        /// </summary>
        internal static string SiteMap_Resources {
            get {
                return ResourceManager.GetString("SiteMap_Resources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Risks key
        /// </summary>
        internal static string SiteMap_Risks {
            get {
                return ResourceManager.GetString("SiteMap_Risks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_SourceCode key
        /// </summary>
        internal static string SiteMap_SourceCode {
            get {
                return ResourceManager.GetString("SiteMap_SourceCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TaskBoard key
        /// </summary>
        internal static string SiteMap_TaskBoard {
            get {
                return ResourceManager.GetString("SiteMap_TaskBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Tasks key
        /// </summary>
        internal static string SiteMap_Tasks {
            get {
                return ResourceManager.GetString("SiteMap_Tasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TestCases key
        /// </summary>
        internal static string SiteMap_TestCases {
            get {
                return ResourceManager.GetString("SiteMap_TestCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TestConfigurations key
        /// </summary>
        internal static string SiteMap_TestConfigurations {
            get {
                return ResourceManager.GetString("SiteMap_TestConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TestConfigurationsDesc key
        /// </summary>
        internal static string SiteMap_TestConfigurationsDesc {
            get {
                return ResourceManager.GetString("SiteMap_TestConfigurationsDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Testing key
        /// </summary>
        internal static string SiteMap_Testing {
            get {
                return ResourceManager.GetString("SiteMap_Testing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TestRuns key
        /// </summary>
        internal static string SiteMap_TestRuns {
            get {
                return ResourceManager.GetString("SiteMap_TestRuns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_TestSets key
        /// </summary>
        internal static string SiteMap_TestSets {
            get {
                return ResourceManager.GetString("SiteMap_TestSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_Tracking key
        /// </summary>
        internal static string SiteMap_Tracking {
            get {
                return ResourceManager.GetString("SiteMap_Tracking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SiteMap_ViewEditRoles key
        /// </summary>
        internal static string SiteMap_ViewEditRoles {
            get {
                return ResourceManager.GetString("SiteMap_ViewEditRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeCommits_PleaseEnableSourceCode key
        /// </summary>
        internal static string SourceCodeCommits_PleaseEnableSourceCode {
            get {
                return ResourceManager.GetString("SourceCodeCommits_PleaseEnableSourceCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeFileDetails_BackToList key
        /// </summary>
        internal static string SourceCodeFileDetails_BackToList {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeFileDetails_SourceCodeFile key
        /// </summary>
        internal static string SourceCodeFileDetails_SourceCodeFile {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_SourceCodeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeFileDetails_Title key
        /// </summary>
        internal static string SourceCodeFileDetails_Title {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CheckoutIntro key
        /// </summary>
        internal static string SourceCodeList_CheckoutIntro {
            get {
                return ResourceManager.GetString("SourceCodeList_CheckoutIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CheckoutTitle key
        /// </summary>
        internal static string SourceCodeList_CheckoutTitle {
            get {
                return ResourceManager.GetString("SourceCodeList_CheckoutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CloneIntro key
        /// </summary>
        internal static string SourceCodeList_CloneIntro {
            get {
                return ResourceManager.GetString("SourceCodeList_CloneIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CloneOrCheckout key
        /// </summary>
        internal static string SourceCodeList_CloneOrCheckout {
            get {
                return ResourceManager.GetString("SourceCodeList_CloneOrCheckout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CloneTitle key
        /// </summary>
        internal static string SourceCodeList_CloneTitle {
            get {
                return ResourceManager.GetString("SourceCodeList_CloneTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CopyToClipboard key
        /// </summary>
        internal static string SourceCodeList_CopyToClipboard {
            get {
                return ResourceManager.GetString("SourceCodeList_CopyToClipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_CurrentBranch key
        /// </summary>
        internal static string SourceCodeList_CurrentBranch {
            get {
                return ResourceManager.GetString("SourceCodeList_CurrentBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_Files key
        /// </summary>
        internal static string SourceCodeList_Files {
            get {
                return ResourceManager.GetString("SourceCodeList_Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_NoFolderSelected key
        /// </summary>
        internal static string SourceCodeList_NoFolderSelected {
            get {
                return ResourceManager.GetString("SourceCodeList_NoFolderSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_OtherOperations key
        /// </summary>
        internal static string SourceCodeList_OtherOperations {
            get {
                return ResourceManager.GetString("SourceCodeList_OtherOperations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_RepositoryBrowser key
        /// </summary>
        internal static string SourceCodeList_RepositoryBrowser {
            get {
                return ResourceManager.GetString("SourceCodeList_RepositoryBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_RevisionLog key
        /// </summary>
        internal static string SourceCodeList_RevisionLog {
            get {
                return ResourceManager.GetString("SourceCodeList_RevisionLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_Title key
        /// </summary>
        internal static string SourceCodeList_Title {
            get {
                return ResourceManager.GetString("SourceCodeList_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_VersionControlConnectIntro key
        /// </summary>
        internal static string SourceCodeList_VersionControlConnectIntro {
            get {
                return ResourceManager.GetString("SourceCodeList_VersionControlConnectIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeList_VersionControlConnectTitle key
        /// </summary>
        internal static string SourceCodeList_VersionControlConnectTitle {
            get {
                return ResourceManager.GetString("SourceCodeList_VersionControlConnectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisionDetails_BackToList key
        /// </summary>
        internal static string SourceCodeRevisionDetails_BackToList {
            get {
                return ResourceManager.GetString("SourceCodeRevisionDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisionDetails_SourceCodeRevision key
        /// </summary>
        internal static string SourceCodeRevisionDetails_SourceCodeRevision {
            get {
                return ResourceManager.GetString("SourceCodeRevisionDetails_SourceCodeRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisionDetails_Title key
        /// </summary>
        internal static string SourceCodeRevisionDetails_Title {
            get {
                return ResourceManager.GetString("SourceCodeRevisionDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisions_BackToRepository key
        /// </summary>
        internal static string SourceCodeRevisions_BackToRepository {
            get {
                return ResourceManager.GetString("SourceCodeRevisions_BackToRepository", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisions_Revisions key
        /// </summary>
        internal static string SourceCodeRevisions_Revisions {
            get {
                return ResourceManager.GetString("SourceCodeRevisions_Revisions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SourceCodeRevisions_Title key
        /// </summary>
        internal static string SourceCodeRevisions_Title {
            get {
                return ResourceManager.GetString("SourceCodeRevisions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Syndication_SavedSearchesDescription key
        /// </summary>
        internal static string Syndication_SavedSearchesDescription {
            get {
                return ResourceManager.GetString("Syndication_SavedSearchesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the SystemInfo_NumberProjects key
        /// </summary>
        internal static string SystemInfo_NumberProjects {
            get {
                return ResourceManager.GetString("SystemInfo_NumberProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer key
        /// </summary>
        internal static string System_About_ApplicationServer {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_ApplPath key
        /// </summary>
        internal static string System_About_ApplicationServer_ApplPath {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_ApplPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_IISVersion key
        /// </summary>
        internal static string System_About_ApplicationServer_IISVersion {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_IISVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_OSVersion key
        /// </summary>
        internal static string System_About_ApplicationServer_OSVersion {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_OSVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_Protocol key
        /// </summary>
        internal static string System_About_ApplicationServer_Protocol {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_Protocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_RuntimeVersion key
        /// </summary>
        internal static string System_About_ApplicationServer_RuntimeVersion {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_RuntimeVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_ApplicationServer_ServerName key
        /// </summary>
        internal static string System_About_ApplicationServer_ServerName {
            get {
                return ResourceManager.GetString("System_About_ApplicationServer_ServerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_BrowserDetected key
        /// </summary>
        internal static string System_About_BrowserDetected {
            get {
                return ResourceManager.GetString("System_About_BrowserDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer key
        /// </summary>
        internal static string System_About_DatabaseServer {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer_Database key
        /// </summary>
        internal static string System_About_DatabaseServer_Database {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer_Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer_Language key
        /// </summary>
        internal static string System_About_DatabaseServer_Language {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer_Name key
        /// </summary>
        internal static string System_About_DatabaseServer_Name {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer_User key
        /// </summary>
        internal static string System_About_DatabaseServer_User {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_DatabaseServer_Version key
        /// </summary>
        internal static string System_About_DatabaseServer_Version {
            get {
                return ResourceManager.GetString("System_About_DatabaseServer_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_Intro key
        /// </summary>
        internal static string System_About_Intro {
            get {
                return ResourceManager.GetString("System_About_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_Libraries key
        /// </summary>
        internal static string System_About_Libraries {
            get {
                return ResourceManager.GetString("System_About_Libraries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_Unknown key
        /// </summary>
        internal static string System_About_Unknown {
            get {
                return ResourceManager.GetString("System_About_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the System_About_Version key
        /// </summary>
        internal static string System_About_Version {
            get {
                return ResourceManager.GetString("System_About_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskBoard_AddTask key
        /// </summary>
        internal static string TaskBoard_AddTask {
            get {
                return ResourceManager.GetString("TaskBoard_AddTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_BackToList key
        /// </summary>
        internal static string TaskDetails_BackToList {
            get {
                return ResourceManager.GetString("TaskDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_ChangeRequirement key
        /// </summary>
        internal static string TaskDetails_ChangeRequirement {
            get {
                return ResourceManager.GetString("TaskDetails_ChangeRequirement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_ChangeRequirement_Intro key
        /// </summary>
        internal static string TaskDetails_ChangeRequirement_Intro {
            get {
                return ResourceManager.GetString("TaskDetails_ChangeRequirement_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_SplitTask key
        /// </summary>
        internal static string TaskDetails_SplitTask {
            get {
                return ResourceManager.GetString("TaskDetails_SplitTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_SplitTask_Intro key
        /// </summary>
        internal static string TaskDetails_SplitTask_Intro {
            get {
                return ResourceManager.GetString("TaskDetails_SplitTask_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_SplitTask_Notes key
        /// </summary>
        internal static string TaskDetails_SplitTask_Notes {
            get {
                return ResourceManager.GetString("TaskDetails_SplitTask_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskDetails_Title key
        /// </summary>
        internal static string TaskDetails_Title {
            get {
                return ResourceManager.GetString("TaskDetails_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string of the TaskListPanel_Tasks key
        /// </summary>
        internal static string TaskListPanel_Tasks {
            get {
                return ResourceManager.GetString("TaskListPanel_Tasks", resourceCulture);
            }
        }

        /// <summary>
        ///   Returns the string of the TaskList_TasksForProject key
        /// </summary>
        internal static string TaskList_TasksForProject {
            get {
                return ResourceManager.GetString("TaskList_TasksForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskPriorities_Intro key
        /// </summary>
        internal static string TaskPriorities_Intro {
            get {
                return ResourceManager.GetString("TaskPriorities_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskPriorities_Title key
        /// </summary>
        internal static string TaskPriorities_Title {
            get {
                return ResourceManager.GetString("TaskPriorities_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Tasks_AllTasks key
        /// </summary>
        internal static string Tasks_AllTasks {
            get {
                return ResourceManager.GetString("Tasks_AllTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskTypes_Intro key
        /// </summary>
        internal static string TaskTypes_Intro {
            get {
                return ResourceManager.GetString("TaskTypes_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the TaskTypes_Title key
        /// </summary>
        internal static string TaskTypes_Title {
            get {
                return ResourceManager.GetString("TaskTypes_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Task_NotStarted key
        /// </summary>
        internal static string Task_NotStarted {
            get {
                return ResourceManager.GetString("Task_NotStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the string of the Task_OnSchedule key
        /// </summary>
        internal static string Task_OnSchedule {
            get {
                return ResourceManager.GetString("Task_OnSchedule", resourceCulture);
            }
        }
    }
}
