namespace Resources {
    internal partial class Main {
        
        internal static string Task_RunningLate {
            get {
                return ResourceManager.GetString("Task_RunningLate", resourceCulture);
            }
        }
        
        internal static string Task_StartingLate {
            get {
                return ResourceManager.GetString("Task_StartingLate", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_AddNewParameterToTestCase {
            get {
                return ResourceManager.GetString("TestCaseDetails_AddNewParameterToTestCase", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_AutomatedSectionIntro {
            get {
                return ResourceManager.GetString("TestCaseDetails_AutomatedSectionIntro", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_BackToList {
            get {
                return ResourceManager.GetString("TestCaseDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_EditTestCaseParameters {
            get {
                return ResourceManager.GetString("TestCaseDetails_EditTestCaseParameters", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_Incidents {
            get {
                return ResourceManager.GetString("TestCaseDetails_Incidents", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_ObjectsPath {
            get {
                return ResourceManager.GetString("TestCaseDetails_ObjectsPath", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_ParametersDefinedForTestCase {
            get {
                return ResourceManager.GetString("TestCaseDetails_ParametersDefinedForTestCase", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_ProjectFile {
            get {
                return ResourceManager.GetString("TestCaseDetails_ProjectFile", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_Repository {
            get {
                return ResourceManager.GetString("TestCaseDetails_Repository", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_ScriptPath {
            get {
                return ResourceManager.GetString("TestCaseDetails_ScriptPath", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_TestSets {
            get {
                return ResourceManager.GetString("TestCaseDetails_TestSets", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_Title {
            get {
                return ResourceManager.GetString("TestCaseDetails_Title", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_ToChangeOrder {
            get {
                return ResourceManager.GetString("TestCaseDetails_ToChangeOrder", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_UserFunctionsPath {
            get {
                return ResourceManager.GetString("TestCaseDetails_UserFunctionsPath", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ActualResult {
            get {
                return ResourceManager.GetString("TestCaseExecution_ActualResult", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ActualResult2 {
            get {
                return ResourceManager.GetString("TestCaseExecution_ActualResult2", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_AddNewAttachment {
            get {
                return ResourceManager.GetString("TestCaseExecution_AddNewAttachment", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_AlwaysShowTestCase {
            get {
                return ResourceManager.GetString("TestCaseExecution_AlwaysShowTestCase", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_BackToTests {
            get {
                return ResourceManager.GetString("TestCaseExecution_BackToTests", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ChooseRelease {
            get {
                return ResourceManager.GetString("TestCaseExecution_ChooseRelease", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ChooseReleaseAndCustomProps {
            get {
                return ResourceManager.GetString("TestCaseExecution_ChooseReleaseAndCustomProps", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ChooseTestStep1 {
            get {
                return ResourceManager.GetString("TestCaseExecution_ChooseTestStep1", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ChooseTestStep2 {
            get {
                return ResourceManager.GetString("TestCaseExecution_ChooseTestStep2", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ChooseTestStep3 {
            get {
                return ResourceManager.GetString("TestCaseExecution_ChooseTestStep3", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_Complete {
            get {
                return ResourceManager.GetString("TestCaseExecution_Complete", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_CustomPropertiesPresetLegend {
            get {
                return ResourceManager.GetString("TestCaseExecution_CustomPropertiesPresetLegend", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_EnterIncidentInfo {
            get {
                return ResourceManager.GetString("TestCaseExecution_EnterIncidentInfo", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ExistingIncidents {
            get {
                return ResourceManager.GetString("TestCaseExecution_ExistingIncidents", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ExpectedResult {
            get {
                return ResourceManager.GetString("TestCaseExecution_ExpectedResult", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_FollowDirections {
            get {
                return ResourceManager.GetString("TestCaseExecution_FollowDirections", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_IncidentCustomProperties {
            get {
                return ResourceManager.GetString("TestCaseExecution_IncidentCustomProperties", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_LastResult {
            get {
                return ResourceManager.GetString("TestCaseExecution_LastResult", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_LinkExisting {
            get {
                return ResourceManager.GetString("TestCaseExecution_LinkExisting", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_LinkExistingAttachment {
            get {
                return ResourceManager.GetString("TestCaseExecution_LinkExistingAttachment", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_Navigation {
            get {
                return ResourceManager.GetString("TestCaseExecution_Navigation", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_NoExistingIncident {
            get {
                return ResourceManager.GetString("TestCaseExecution_NoExistingIncident", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_NoStepsAvailableForTestCase {
            get {
                return ResourceManager.GetString("TestCaseExecution_NoStepsAvailableForTestCase", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_NoStepSelected {
            get {
                return ResourceManager.GetString("TestCaseExecution_NoStepSelected", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_SampleData {
            get {
                return ResourceManager.GetString("TestCaseExecution_SampleData", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_SetTaskDescriptionFromTestStep {
            get {
                return ResourceManager.GetString("TestCaseExecution_SetTaskDescriptionFromTestStep", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ShowCaseDescription {
            get {
                return ResourceManager.GetString("TestCaseExecution_ShowCaseDescription", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ShowCustomProperties {
            get {
                return ResourceManager.GetString("TestCaseExecution_ShowCustomProperties", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ShowExpectedResult {
            get {
                return ResourceManager.GetString("TestCaseExecution_ShowExpectedResult", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ShowLastResult {
            get {
                return ResourceManager.GetString("TestCaseExecution_ShowLastResult", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_ShowSampleData {
            get {
                return ResourceManager.GetString("TestCaseExecution_ShowSampleData", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_TestCaseInfo {
            get {
                return ResourceManager.GetString("TestCaseExecution_TestCaseInfo", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_TestExecutionResume {
            get {
                return ResourceManager.GetString("TestCaseExecution_TestExecutionResume", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_TestExecutionWizard {
            get {
                return ResourceManager.GetString("TestCaseExecution_TestExecutionWizard", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_TestRunCustomProperties {
            get {
                return ResourceManager.GetString("TestCaseExecution_TestRunCustomProperties", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_TestStepInfo {
            get {
                return ResourceManager.GetString("TestCaseExecution_TestStepInfo", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_Title {
            get {
                return ResourceManager.GetString("TestCaseExecution_Title", resourceCulture);
            }
        }
        
        internal static string TestCaseList_TestCasesForProject {
            get {
                return ResourceManager.GetString("TestCaseList_TestCasesForProject", resourceCulture);
            }
        }
        
        internal static string TestCaseList_TestCasesForRelease {
            get {
                return ResourceManager.GetString("TestCaseList_TestCasesForRelease", resourceCulture);
            }
        }
        
        internal static string TestCaseList_TestCasesNotAssociatedWithRelease {
            get {
                return ResourceManager.GetString("TestCaseList_TestCasesNotAssociatedWithRelease", resourceCulture);
            }
        }
        
        internal static string TestCasePriorities_Intro {
            get {
                return ResourceManager.GetString("TestCasePriorities_Intro", resourceCulture);
            }
        }
        
        internal static string TestCasePriorities_Title {
            get {
                return ResourceManager.GetString("TestCasePriorities_Title", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_AvailableTestCases {
            get {
                return ResourceManager.GetString("TestCaseSelector_AvailableTestCases", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_CreateTestCaseFromRequirement {
            get {
                return ResourceManager.GetString("TestCaseSelector_CreateTestCaseFromRequirement", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_CreateTestCaseFromRequirementTooltip {
            get {
                return ResourceManager.GetString("TestCaseSelector_CreateTestCaseFromRequirementTooltip", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_CreateTestSetFromRelease {
            get {
                return ResourceManager.GetString("TestCaseSelector_CreateTestSetFromRelease", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_CreateTestSetFromReleaseTooltip {
            get {
                return ResourceManager.GetString("TestCaseSelector_CreateTestSetFromReleaseTooltip", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_ReleaseLegend1 {
            get {
                return ResourceManager.GetString("TestCaseSelector_ReleaseLegend1", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_ReleaseLegend2 {
            get {
                return ResourceManager.GetString("TestCaseSelector_ReleaseLegend2", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_ReleaseLegend3 {
            get {
                return ResourceManager.GetString("TestCaseSelector_ReleaseLegend3", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_RequirementLegend1 {
            get {
                return ResourceManager.GetString("TestCaseSelector_RequirementLegend1", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_RequirementLegend2 {
            get {
                return ResourceManager.GetString("TestCaseSelector_RequirementLegend2", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_RequirementLegend3 {
            get {
                return ResourceManager.GetString("TestCaseSelector_RequirementLegend3", resourceCulture);
            }
        }
        
        internal static string TestCaseSelector_TestCoverage {
            get {
                return ResourceManager.GetString("TestCaseSelector_TestCoverage", resourceCulture);
            }
        }
        
        internal static string TestCases_AllTestCases {
            get {
                return ResourceManager.GetString("TestCases_AllTestCases", resourceCulture);
            }
        }
        
        internal static string TestCaseTypes_Intro {
            get {
                return ResourceManager.GetString("TestCaseTypes_Intro", resourceCulture);
            }
        }
        
        internal static string TestCaseTypes_Title {
            get {
                return ResourceManager.GetString("TestCaseTypes_Title", resourceCulture);
            }
        }
        
        internal static string TestConfigurationDetails_BackToList {
            get {
                return ResourceManager.GetString("TestConfigurationDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string TestConfigurationDetails_TestConfigurationEntries {
            get {
                return ResourceManager.GetString("TestConfigurationDetails_TestConfigurationEntries", resourceCulture);
            }
        }
        
        internal static string TestConfigurationDetails_TestSets {
            get {
                return ResourceManager.GetString("TestConfigurationDetails_TestSets", resourceCulture);
            }
        }
        
        internal static string TestConfigurationDetails_Title {
            get {
                return ResourceManager.GetString("TestConfigurationDetails_Title", resourceCulture);
            }
        }
        
        internal static string TestConfigurationSets_NewTestConfigurationSet {
            get {
                return ResourceManager.GetString("TestConfigurationSets_NewTestConfigurationSet", resourceCulture);
            }
        }
        
        internal static string TestConfigurations_TestConfigurationsForProject {
            get {
                return ResourceManager.GetString("TestConfigurations_TestConfigurationsForProject", resourceCulture);
            }
        }
        
        internal static string TestConfiguration_NewTestConfigurationSet {
            get {
                return ResourceManager.GetString("TestConfiguration_NewTestConfigurationSet", resourceCulture);
            }
        }
        
        internal static string TestExecutionService_IncidentText_ActualResult {
            get {
                return ResourceManager.GetString("TestExecutionService_IncidentText_ActualResult", resourceCulture);
            }
        }
        
        internal static string TestExecutionService_IncidentText_Description {
            get {
                return ResourceManager.GetString("TestExecutionService_IncidentText_Description", resourceCulture);
            }
        }
        
        internal static string TestExecutionService_IncidentText_ExpectedResult {
            get {
                return ResourceManager.GetString("TestExecutionService_IncidentText_ExpectedResult", resourceCulture);
            }
        }
        
        internal static string TestExecutionStatus_DailyRunCount {
            get {
                return ResourceManager.GetString("TestExecutionStatus_DailyRunCount", resourceCulture);
            }
        }
        
        internal static string TestExecutionStatus_TotalNumRuns {
            get {
                return ResourceManager.GetString("TestExecutionStatus_TotalNumRuns", resourceCulture);
            }
        }
        
        internal static string TestingSettings_CreateDefaultTestStep {
            get {
                return ResourceManager.GetString("TestingSettings_CreateDefaultTestStep", resourceCulture);
            }
        }
        
        internal static string TestingSettings_CreateDefaultTestStepNotes {
            get {
                return ResourceManager.GetString("TestingSettings_CreateDefaultTestStepNotes", resourceCulture);
            }
        }
        
        internal static string TestingSettings_Legend1 {
            get {
                return ResourceManager.GetString("TestingSettings_Legend1", resourceCulture);
            }
        }
        
        internal static string TestingSettings_Legend2 {
            get {
                return ResourceManager.GetString("TestingSettings_Legend2", resourceCulture);
            }
        }
        
        internal static string TestingSettings_Title {
            get {
                return ResourceManager.GetString("TestingSettings_Title", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ActualDuration {
            get {
                return ResourceManager.GetString("TestRunDetails_ActualDuration", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ActualDurationWithHours {
            get {
                return ResourceManager.GetString("TestRunDetails_ActualDurationWithHours", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_AutomationHost {
            get {
                return ResourceManager.GetString("TestRunDetails_AutomationHost", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_BackToList {
            get {
                return ResourceManager.GetString("TestRunDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ChangeTestSet {
            get {
                return ResourceManager.GetString("TestRunDetails_ChangeTestSet", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ChangeTestSet_Intro {
            get {
                return ResourceManager.GetString("TestRunDetails_ChangeTestSet_Intro", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_EstimatedDuration {
            get {
                return ResourceManager.GetString("TestRunDetails_EstimatedDuration", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_EstimatedDurationWithHours {
            get {
                return ResourceManager.GetString("TestRunDetails_EstimatedDurationWithHours", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ExecutionDate {
            get {
                return ResourceManager.GetString("TestRunDetails_ExecutionDate", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ExecutionStatus {
            get {
                return ResourceManager.GetString("TestRunDetails_ExecutionStatus", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_Incidents {
            get {
                return ResourceManager.GetString("TestRunDetails_Incidents", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_LinkExisting {
            get {
                return ResourceManager.GetString("TestRunDetails_LinkExisting", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_NothingReported {
            get {
                return ResourceManager.GetString("TestRunDetails_NothingReported", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_Release {
            get {
                return ResourceManager.GetString("TestRunDetails_Release", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_TestCase {
            get {
                return ResourceManager.GetString("TestRunDetails_TestCase", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_TestCaseAndTestStep {
            get {
                return ResourceManager.GetString("TestRunDetails_TestCaseAndTestStep", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_TesterName {
            get {
                return ResourceManager.GetString("TestRunDetails_TesterName", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_TestRunType {
            get {
                return ResourceManager.GetString("TestRunDetails_TestRunType", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_TestSet {
            get {
                return ResourceManager.GetString("TestRunDetails_TestSet", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_Title {
            get {
                return ResourceManager.GetString("TestRunDetails_Title", resourceCulture);
            }
        }
        
        internal static string TestRunDetails_ViewIncidents {
            get {
                return ResourceManager.GetString("TestRunDetails_ViewIncidents", resourceCulture);
            }
        }
        
        internal static string TestRunListPanel_TestRuns {
            get {
                return ResourceManager.GetString("TestRunListPanel_TestRuns", resourceCulture);
            }
        }
        
        internal static string TestRunList_TestRunsForProject {
            get {
                return ResourceManager.GetString("TestRunList_TestRunsForProject", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_AddParameterValue {
            get {
                return ResourceManager.GetString("TestSetDetails_AddParameterValue", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_BackToList {
            get {
                return ResourceManager.GetString("TestSetDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_Incidents {
            get {
                return ResourceManager.GetString("TestSetDetails_Incidents", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_ParametersIntro {
            get {
                return ResourceManager.GetString("TestSetDetails_ParametersIntro", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_RecurrenceNone {
            get {
                return ResourceManager.GetString("TestSetDetails_RecurrenceNone", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_TestCaseDragDropLegend {
            get {
                return ResourceManager.GetString("TestSetDetails_TestCaseDragDropLegend", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_TestSetValue {
            get {
                return ResourceManager.GetString("TestSetDetails_TestSetValue", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_Title {
            get {
                return ResourceManager.GetString("TestSetDetails_Title", resourceCulture);
            }
        }
        
        internal static string TestSetList_TestSetsForProject {
            get {
                return ResourceManager.GetString("TestSetList_TestSetsForProject", resourceCulture);
            }
        }
        
        internal static string TestSetStatus_OverdueTestSets {
            get {
                return ResourceManager.GetString("TestSetStatus_OverdueTestSets", resourceCulture);
            }
        }
        
        internal static string TestStepDetails_BackToList {
            get {
                return ResourceManager.GetString("TestStepDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string TestStepDetails_Incidents {
            get {
                return ResourceManager.GetString("TestStepDetails_Incidents", resourceCulture);
            }
        }
        
        internal static string TestStepDetails_Title {
            get {
                return ResourceManager.GetString("TestStepDetails_Title", resourceCulture);
            }
        }
        
        internal static string TestStepService_Call {
            get {
                return ResourceManager.GetString("TestStepService_Call", resourceCulture);
            }
        }
        
        internal static string TestStepService_With {
            get {
                return ResourceManager.GetString("TestStepService_With", resourceCulture);
            }
        }
        
        internal static string Timecard_InstructionText {
            get {
                return ResourceManager.GetString("Timecard_InstructionText", resourceCulture);
            }
        }
        
        internal static string UserDetails_AddEditUser {
            get {
                return ResourceManager.GetString("UserDetails_AddEditUser", resourceCulture);
            }
        }
        
        internal static string UserDetails_AddEditUser_Legend {
            get {
                return ResourceManager.GetString("UserDetails_AddEditUser_Legend", resourceCulture);
            }
        }
        
        internal static string UserDetails_AddUser {
            get {
                return ResourceManager.GetString("UserDetails_AddUser", resourceCulture);
            }
        }
        
        internal static string UserDetails_ChangePassword {
            get {
                return ResourceManager.GetString("UserDetails_ChangePassword", resourceCulture);
            }
        }
        
        internal static string UserDetails_ChangePasswordQuestionAnswer {
            get {
                return ResourceManager.GetString("UserDetails_ChangePasswordQuestionAnswer", resourceCulture);
            }
        }
        
        internal static string UserDetails_EditUser {
            get {
                return ResourceManager.GetString("UserDetails_EditUser", resourceCulture);
            }
        }
        
        internal static string UserDetails_LdapManagedUser {
            get {
                return ResourceManager.GetString("UserDetails_LdapManagedUser", resourceCulture);
            }
        }
        
        internal static string UserDetails_MembershipMapping {
            get {
                return ResourceManager.GetString("UserDetails_MembershipMapping", resourceCulture);
            }
        }
        
        internal static string UserDetails_NewUser {
            get {
                return ResourceManager.GetString("UserDetails_NewUser", resourceCulture);
            }
        }
        
        internal static string UserDetails_TabDataMapping {
            get {
                return ResourceManager.GetString("UserDetails_TabDataMapping", resourceCulture);
            }
        }
        
        internal static string UserDetails_ToChangeCultureSettings {
            get {
                return ResourceManager.GetString("UserDetails_ToChangeCultureSettings", resourceCulture);
            }
        }
        
        internal static string UserDetails_UserInformation {
            get {
                return ResourceManager.GetString("UserDetails_UserInformation", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_BackToUserList {
            get {
                return ResourceManager.GetString("UserLdapImport_BackToUserList", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_LdapConfigLink {
            get {
                return ResourceManager.GetString("UserLdapImport_LdapConfigLink", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_Legend1 {
            get {
                return ResourceManager.GetString("UserLdapImport_Legend1", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_Legend2 {
            get {
                return ResourceManager.GetString("UserLdapImport_Legend2", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_Legend3 {
            get {
                return ResourceManager.GetString("UserLdapImport_Legend3", resourceCulture);
            }
        }
        
        internal static string UserLdapImport_Title {
            get {
                return ResourceManager.GetString("UserLdapImport_Title", resourceCulture);
            }
        }
        
        internal static string UserList_ImportFromLDAP {
            get {
                return ResourceManager.GetString("UserList_ImportFromLDAP", resourceCulture);
            }
        }
        
        internal static string UserList_Legend1 {
            get {
                return ResourceManager.GetString("UserList_Legend1", resourceCulture);
            }
        }
        
        internal static string UserList_Legend2 {
            get {
                return ResourceManager.GetString("UserList_Legend2", resourceCulture);
            }
        }
        
        internal static string UserList_Title {
            get {
                return ResourceManager.GetString("UserList_Title", resourceCulture);
            }
        }
        
        internal static string UserProfile_Avatar {
            get {
                return ResourceManager.GetString("UserProfile_Avatar", resourceCulture);
            }
        }
        
        internal static string UserProfile_Avatar_DeleteExisting {
            get {
                return ResourceManager.GetString("UserProfile_Avatar_DeleteExisting", resourceCulture);
            }
        }
        
        internal static string UserProfile_Avatar_Notes {
            get {
                return ResourceManager.GetString("UserProfile_Avatar_Notes", resourceCulture);
            }
        }
        
        internal static string UserProfile_Avatar_UploadNew {
            get {
                return ResourceManager.GetString("UserProfile_Avatar_UploadNew", resourceCulture);
            }
        }
        
        internal static string UserProfile_Avatar_UploadNewTooltip {
            get {
                return ResourceManager.GetString("UserProfile_Avatar_UploadNewTooltip", resourceCulture);
            }
        }
        
        internal static string UserProfile_ChangeLogoTitle {
            get {
                return ResourceManager.GetString("UserProfile_ChangeLogoTitle", resourceCulture);
            }
        }
        
        internal static string UserProfile_ChangePasswordQuestionAnswer {
            get {
                return ResourceManager.GetString("UserProfile_ChangePasswordQuestionAnswer", resourceCulture);
            }
        }
        
        internal static string UserProfile_ConfirmNewPassword {
            get {
                return ResourceManager.GetString("UserProfile_ConfirmNewPassword", resourceCulture);
            }
        }
        
        internal static string UserProfile_CurrentPassword {
            get {
                return ResourceManager.GetString("UserProfile_CurrentPassword", resourceCulture);
            }
        }
        
        internal static string UserProfile_Department {
            get {
                return ResourceManager.GetString("UserProfile_Department", resourceCulture);
            }
        }
        
        internal static string UserProfile_EmailAddress {
            get {
                return ResourceManager.GetString("UserProfile_EmailAddress", resourceCulture);
            }
        }
        
        internal static string UserProfile_EnableNotifications {
            get {
                return ResourceManager.GetString("UserProfile_EnableNotifications", resourceCulture);
            }
        }
        
        internal static string UserProfile_EnableRSSFeeds {
            get {
                return ResourceManager.GetString("UserProfile_EnableRSSFeeds", resourceCulture);
            }
        }
        
        internal static string UserProfile_FirstName {
            get {
                return ResourceManager.GetString("UserProfile_FirstName", resourceCulture);
            }
        }
        
        internal static string UserProfile_LastName {
            get {
                return ResourceManager.GetString("UserProfile_LastName", resourceCulture);
            }
        }
        
        internal static string UserProfile_LDAPDN {
            get {
                return ResourceManager.GetString("UserProfile_LDAPDN", resourceCulture);
            }
        }
        
        internal static string UserProfile_Logo {
            get {
                return ResourceManager.GetString("UserProfile_Logo", resourceCulture);
            }
        }
        
        internal static string UserProfile_MiddleInitial {
            get {
                return ResourceManager.GetString("UserProfile_MiddleInitial", resourceCulture);
            }
        }
        
        internal static string UserProfile_NameId {
            get {
                return ResourceManager.GetString("UserProfile_NameId", resourceCulture);
            }
        }
        
        internal static string UserProfile_NewPassword {
            get {
                return ResourceManager.GetString("UserProfile_NewPassword", resourceCulture);
            }
        }
        
        internal static string UserProfile_Organization {
            get {
                return ResourceManager.GetString("UserProfile_Organization", resourceCulture);
            }
        }
        
        internal static string UserProfile_PasswordNoNames {
            get {
                return ResourceManager.GetString("UserProfile_PasswordNoNames", resourceCulture);
            }
        }
        
        internal static string UserProfile_RegionalSettings {
            get {
                return ResourceManager.GetString("UserProfile_RegionalSettings", resourceCulture);
            }
        }
        
        internal static string UserProfile_RssToken {
            get {
                return ResourceManager.GetString("UserProfile_RssToken", resourceCulture);
            }
        }
        
        internal static string UserProfile_StartPage {
            get {
                return ResourceManager.GetString("UserProfile_StartPage", resourceCulture);
            }
        }
        
        internal static string UserProfile_StartPage_MyPage {
            get {
                return ResourceManager.GetString("UserProfile_StartPage_MyPage", resourceCulture);
            }
        }
        
        internal static string UserProfile_StartPage_ProjectGroupHome {
            get {
                return ResourceManager.GetString("UserProfile_StartPage_ProjectGroupHome", resourceCulture);
            }
        }
        
        internal static string UserProfile_StartPage_ProjectHome {
            get {
                return ResourceManager.GetString("UserProfile_StartPage_ProjectHome", resourceCulture);
            }
        }
        
        internal static string UserProfile_TabChangePassword {
            get {
                return ResourceManager.GetString("UserProfile_TabChangePassword", resourceCulture);
            }
        }
        
        internal static string UserProfile_TabEmailPreferences {
            get {
                return ResourceManager.GetString("UserProfile_TabEmailPreferences", resourceCulture);
            }
        }
        
        internal static string UserProfile_TabLDAPSettings {
            get {
                return ResourceManager.GetString("UserProfile_TabLDAPSettings", resourceCulture);
            }
        }
        
        internal static string UserProfile_TabPasswords {
            get {
                return ResourceManager.GetString("UserProfile_TabPasswords", resourceCulture);
            }
        }
        
        internal static string UserProfile_TabTaraV {
            get {
                return ResourceManager.GetString("UserProfile_TabTaraV", resourceCulture);
            }
        }
        
        internal static string UserProfile_TaravaultClickToShowPass {
            get {
                return ResourceManager.GetString("UserProfile_TaravaultClickToShowPass", resourceCulture);
            }
        }
        
        internal static string UserProfile_TaravaultConn {
            get {
                return ResourceManager.GetString("UserProfile_TaravaultConn", resourceCulture);
            }
        }
        
        internal static string UserProfile_TaravaultPass {
            get {
                return ResourceManager.GetString("UserProfile_TaravaultPass", resourceCulture);
            }
        }
        
        internal static string UserProfile_TaravaultUser {
            get {
                return ResourceManager.GetString("UserProfile_TaravaultUser", resourceCulture);
            }
        }
        
        internal static string UserProfile_UserCulture {
            get {
                return ResourceManager.GetString("UserProfile_UserCulture", resourceCulture);
            }
        }
        
        internal static string UserProfile_UserTimezone {
            get {
                return ResourceManager.GetString("UserProfile_UserTimezone", resourceCulture);
            }
        }
        
        internal static string UserRequests_Legend {
            get {
                return ResourceManager.GetString("UserRequests_Legend", resourceCulture);
            }
        }
    }
}
