namespace Resources {
    using System;
    
    
    internal partial class Main {
        
        /// <summary>
        ///   Looks up a localized string similar to Your user account may be associated with more than one role.  When managing members of a project, you will be able to select a list of roles that a specific member belongs to..
        /// </summary>
        internal static string Admin_RoleList_Intro {
            get {
                return ResourceManager.GetString("Admin_RoleList_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Project Role.
        /// </summary>
        internal static string Admin_RoleList_NewProjectRole {
            get {
                return ResourceManager.GetString("Admin_RoleList_NewProjectRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Severity Levels.
        /// </summary>
        internal static string Admin_Severity_Title {
            get {
                return ResourceManager.GetString("Admin_Severity_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Menu.
        /// </summary>
        internal static string Admin_Sidebar_OpenMenu {
            get {
                return ResourceManager.GetString("Admin_Sidebar_OpenMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status Values.
        /// </summary>
        internal static string Admin_Statuses_Title {
            get {
                return ResourceManager.GetString("Admin_Statuses_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string Admin_System {
            get {
                return ResourceManager.GetString("Admin_System", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Information.
        /// </summary>
        internal static string Admin_SystemInfo {
            get {
                return ResourceManager.GetString("Admin_SystemInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Value.
        /// </summary>
        internal static string Admin_System_CustomListValue_AddValue {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_AddValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this value?.
        /// </summary>
        internal static string Admin_System_CustomListValue_ConfirmDeleteValue {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_ConfirmDeleteValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some users may have used them in the past and may expect to see them in the dropdown..
        /// </summary>
        internal static string Admin_System_CustomListValue_Description {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name field is required.
        /// </summary>
        internal static string Admin_System_CustomListValue_ErrorNameRequired {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_ErrorNameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value field is required.
        /// </summary>
        internal static string Admin_System_CustomListValue_ErrorValueRequired {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_ErrorValueRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected list is invalid, list may have been deleted..
        /// </summary>
        internal static string Admin_System_CustomListValue_Error_CustomListNameExists {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Error_CustomListNameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name field is required.
        /// </summary>
        internal static string Admin_System_CustomListValue_Error_CustomListNameIsEmpty {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Error_CustomListNameIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving properties in the database..
        /// </summary>
        internal static string Admin_System_CustomListValue_Error_SavingCustomList {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Error_SavingCustomList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is already a value with this name in the list..
        /// </summary>
        internal static string Admin_System_CustomListValue_Error_ValueNameIsDuplicate {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Error_ValueNameIsDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name field is required.
        /// </summary>
        internal static string Admin_System_CustomListValue_Error_ValueNameIsEmpty {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_Error_ValueNameIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Id.
        /// </summary>
        internal static string Admin_System_CustomListValue_HeaderValueId {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_HeaderValueId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Name.
        /// </summary>
        internal static string Admin_System_CustomListValue_HeaderValueName {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_HeaderValueName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no values defined.
        /// </summary>
        internal static string Admin_System_CustomListValue_NoValuesDefined {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_NoValuesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort values by.
        /// </summary>
        internal static string Admin_System_CustomListValue_SortBy {
            get {
                return ResourceManager.GetString("Admin_System_CustomListValue_SortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add List.
        /// </summary>
        internal static string Admin_System_CustomList_AddList {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_AddList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actions.
        /// </summary>
        internal static string Admin_System_CustomList_HeaderActions {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_HeaderActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Values.
        /// </summary>
        internal static string Admin_System_CustomList_HeaderActions_ActionEditValue {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_HeaderActions_ActionEditValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Name.
        /// </summary>
        internal static string Admin_System_CustomList_HeaderDisplayName {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_HeaderDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List Id.
        /// </summary>
        internal static string Admin_System_CustomList_HeaderListId {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_HeaderListId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values.
        /// </summary>
        internal static string Admin_System_CustomList_HeaderValues {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_HeaderValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are currently no custom lists defined.
        /// </summary>
        internal static string Admin_System_CustomList_NoListsDefined {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_NoListsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please press the button below to creat a new custom list..
        /// </summary>
        internal static string Admin_System_CustomList_NoListsDefinedDrop {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_NoListsDefinedDrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All default list have been deleted..
        /// </summary>
        internal static string Admin_System_CustomList_NoListsDefinedDrop1 {
            get {
                return ResourceManager.GetString("Admin_System_CustomList_NoListsDefinedDrop1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Accounts.
        /// </summary>
        internal static string Admin_TaraVaultConfig {
            get {
                return ResourceManager.GetString("Admin_TaraVaultConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the Branonor TaraVault™ center.  Use this page to configure your TaraVault™ options. .
        /// </summary>
        internal static string Admin_TaraVaultConfig_Intro1 {
            get {
                return ResourceManager.GetString("Admin_TaraVaultConfig_Intro1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Name is the name of the project in SpiraPlan® that will be connected using TaraVault™..
        /// </summary>
        internal static string Admin_TaraVaultConfig_Intro2 {
            get {
                return ResourceManager.GetString("Admin_TaraVaultConfig_Intro2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Type is the type of software used for version control.  Each project has a specific repository that needs to be connected with SpiraPlan® in order to be used with TaraVault™..
        /// </summary>
        internal static string Admin_TaraVaultConfig_Intro3 {
            get {
                return ResourceManager.GetString("Admin_TaraVaultConfig_Intro3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Active.
        /// </summary>
        internal static string Admin_TaraVaultConfig_IsActive {
            get {
                return ResourceManager.GetString("Admin_TaraVaultConfig_IsActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Users.
        /// </summary>
        internal static string Admin_TaraVaultUsers {
            get {
                return ResourceManager.GetString("Admin_TaraVaultUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the TaraVault™️ User center. Here you will find a list of users that have access to TaraVault™️. 
        /// </summary>
        internal static string Admin_TaraVaultUsers_Intro {
            get {
                return ResourceManager.GetString("Admin_TaraVaultUsers_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        internal static string Admin_TaraVault_BackToHome {
            get {
                return ResourceManager.GetString("Admin_TaraVault_BackToHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Name.
        /// </summary>
        internal static string Admin_TaraVault_Config_AccountName {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_AccountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active:.
        /// </summary>
        internal static string Admin_TaraVault_Config_Active {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Users (Click to View List).
        /// </summary>
        internal static string Admin_TaraVault_Config_ActiveUsers {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ActiveUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View List.
        /// </summary>
        internal static string Admin_TaraVault_Config_ActiveUsers_ViewList {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ActiveUsers_ViewList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No users have been activated..
        /// </summary>
        internal static string Admin_TaraVault_Config_NoUsersActivated {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_NoUsersActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no users activated..
        /// </summary>
        internal static string Admin_TaraVault_Config_NoUsersEnabled {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_NoUsersEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Users.
        /// </summary>
        internal static string Admin_TaraVault_Config_NumberUsers {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_NumberUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Active.
        /// </summary>
        internal static string Admin_TaraVault_Config_ProjActive {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ProjActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Connected.
        /// </summary>
        internal static string Admin_TaraVault_Config_ProjConnect {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ProjConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Name.
        /// </summary>
        internal static string Admin_TaraVault_Config_ProjName {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ProjName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Type.
        /// </summary>
        internal static string Admin_TaraVault_Config_ProjType {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ProjType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Users.
        /// </summary>
        internal static string Admin_TaraVault_Config_ProjUsers {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Config_ProjUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you would like to deactivate your Branonor TaraVault™ account?.
        /// </summary>
        internal static string Admin_TaraVault_Confirm_Deactivate {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Confirm_Deactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you would like to activate this project using Branonor TaraVault™ account?.
        /// </summary>
        internal static string Admin_TaraVault_Confirm_ProjActivate {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Confirm_ProjActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you would like to deactivate this project from your Branonor TaraVault™ account?.
        /// </summary>
        internal static string Admin_TaraVault_Confirm_ProjDeactivate {
            get {
                return ResourceManager.GetString("Admin_TaraVault_Confirm_ProjDeactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Users.
        /// </summary>
        internal static string Admin_TaraVault_MaxUsers {
            get {
                return ResourceManager.GetString("Admin_TaraVault_MaxUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Members.
        /// </summary>
        internal static string Admin_TaraVault_ProjectMembers {
            get {
                return ResourceManager.GetString("Admin_TaraVault_ProjectMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Project Summary.
        /// </summary>
        internal static string Admin_TaraVault_ProjectSummary {
            get {
                return ResourceManager.GetString("Admin_TaraVault_ProjectSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        internal static string Admin_TaraVault_SelectProject {
            get {
                return ResourceManager.GetString("Admin_TaraVault_SelectProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SpiraPlan® Account.
        /// </summary>
        internal static string Admin_TaraVault_SystemSummary {
            get {
                return ResourceManager.GetString("Admin_TaraVault_SystemSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault User List.
        /// </summary>
        internal static string Admin_TaraVault_UserList {
            get {
                return ResourceManager.GetString("Admin_TaraVault_UserList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below are the rows in the TaskType database table..
        /// </summary>
        internal static string Admin_TaskTypes_Intro {
            get {
                return ResourceManager.GetString("Admin_TaskTypes_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below are the details of the task workflow..
        /// </summary>
        internal static string Admin_TaskWorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowDetails_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Properties.
        /// </summary>
        internal static string Admin_TaskWorkflowStep_TaskCustomProperties {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowStep_TaskCustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can configure the custom properties of a task that are displayed for this workflow step (the low-level name is enclosed in parentheses).
        /// </summary>
        internal static string Admin_TaskWorkflowStep_TaskCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowStep_TaskCustomPropertiesIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task Fields.
        /// </summary>
        internal static string Admin_TaskWorkflowStep_TaskFields {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowStep_TaskFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can specify the behavior of each field on the task editor for this workflow step..
        /// </summary>
        internal static string Admin_TaskWorkflowStep_TaskFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowStep_TaskFieldsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following workflows are associated with the chosen project and task type.
        /// </summary>
        internal static string Admin_TaskWorkflows_Intro {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflows_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Author.
        /// </summary>
        internal static string Admin_TaskWorkflowTransition_AuthorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowTransition_AuthorExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Owner(s).
        /// </summary>
        internal static string Admin_TaskWorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_TaskWorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Automation.
        /// </summary>
        internal static string Admin_TestAutomation {
            get {
                return ResourceManager.GetString("Admin_TestAutomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below are the rows in the TestCaseType database table. Test Case types indicate the overall behavior of the test case in Spira..
        /// </summary>
        internal static string Admin_TestCaseTypes_Intro {
            get {
                return ResourceManager.GetString("Admin_TestCaseTypes_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below are the details of the test case workflow.
        /// </summary>
        internal static string Admin_TestCaseWorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowDetails_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Properties.
        /// </summary>
        internal static string Admin_TestCaseWorkflowStep_TestCaseCustomProperties {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowStep_TestCaseCustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can configure the custom properties of a test case that are displayed for this workflow step (the low-level name is enclosed in parentheses).
        /// </summary>
        internal static string Admin_TestCaseWorkflowStep_TestCaseCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowStep_TestCaseCustomPropertiesIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Case Fields.
        /// </summary>
        internal static string Admin_TestCaseWorkflowStep_TestCaseFields {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowStep_TestCaseFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can specify the behavior of each field on the test case editor for this workflow step..
        /// </summary>
        internal static string Admin_TestCaseWorkflowStep_TestCaseFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowStep_TestCaseFieldsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following workflows are associated with the chosen project and test case type.
        /// </summary>
        internal static string Admin_TestCaseWorkflows_Intro {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflows_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Creator.
        /// </summary>
        internal static string Admin_TestCaseWorkflowTransition_CreatorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowTransition_CreatorExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Owner(s).
        /// </summary>
        internal static string Admin_TestCaseWorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_TestCaseWorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Testing.
        /// </summary>
        internal static string Admin_Testing {
            get {
                return ResourceManager.GetString("Admin_Testing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Build Selector During Test Execution.
        /// </summary>
        internal static string Admin_TestingSettings_DisplayBuildDuringExecution {
            get {
                return ResourceManager.GetString("Admin_TestingSettings_DisplayBuildDuringExecution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Artifact Types.
        /// </summary>
        internal static string Admin_Types_Title {
            get {
                return ResourceManager.GetString("Admin_Types_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to User Details.
        /// </summary>
        internal static string Admin_UserDetailsAddProjectMembership_BackToUserDetails {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddProjectMembership_BackToUserDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the project to assign to this TaraVault™ user.
        /// </summary>
        internal static string Admin_UserDetailsAddProjectMembership_Legend1 {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddProjectMembership_Legend1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After clicking the Add Project button, TaraVault™ will create the project and provision the user(s).
        /// </summary>
        internal static string Admin_UserDetailsAddProjectMembership_Legend2 {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddProjectMembership_Legend2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add project membership.
        /// </summary>
        internal static string Admin_UserDetailsAddProjectMembership_Title {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddProjectMembership_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select projects you plan to add project membership.
        /// </summary>
        internal static string Admin_UserDetailsAddTaraVaultProject_Legend1 {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddTaraVaultProject_Legend1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After clicking the Add Projects button, TaraVault™ will create a project membership using the selected projects.
        /// </summary>
        internal static string Admin_UserDetailsAddTaraVaultProject_Legend2 {
            get {
                return ResourceManager.GetString("Admin_UserDetailsAddTaraVaultProject_Legend2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault.
        /// </summary>
        internal static string Admin_UserDetails_TabTaraVault {
            get {
                return ResourceManager.GetString("Admin_UserDetails_TabTaraVault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Accounts.
        /// </summary>
        internal static string Admin_Users {
            get {
                return ResourceManager.GetString("Admin_Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are currently no TaraVault projects assigned to this user..
        /// </summary>
        internal static string Admin_User_NoTaraProjects {
            get {
                return ResourceManager.GetString("Admin_User_NoTaraProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is TaraVault Enabled.
        /// </summary>
        internal static string Admin_User_TaraEnable {
            get {
                return ResourceManager.GetString("Admin_User_TaraEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Login.
        /// </summary>
        internal static string Admin_User_TaraVaultLogin {
            get {
                return ResourceManager.GetString("Admin_User_TaraVaultLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Password.
        /// </summary>
        internal static string Admin_User_TaraVaultPass {
            get {
                return ResourceManager.GetString("Admin_User_TaraVaultPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault Projects.
        /// </summary>
        internal static string Admin_User_TaraVaultProjects {
            get {
                return ResourceManager.GetString("Admin_User_TaraVaultProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Project.
        /// </summary>
        internal static string Admin_User_TaraVault_AddProject {
            get {
                return ResourceManager.GetString("Admin_User_TaraVault_AddProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Control.
        /// </summary>
        internal static string Admin_VersionControl {
            get {
                return ResourceManager.GetString("Admin_VersionControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Active for Project.
        /// </summary>
        internal static string Admin_VersionControlProject_ActiveForProject {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_ActiveForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the Branonor Sourcecode Integration center.  .
        /// </summary>
        internal static string Admin_VersionControlProject_Intro1 {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_Intro1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This section allows you to configure and customize specific source code management options.  .
        /// </summary>
        internal static string Admin_VersionControlProject_Intro2 {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_Intro2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Control Project Settings.
        /// </summary>
        internal static string Admin_VersionControlProject_LongTitle {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_LongTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Settings.
        /// </summary>
        internal static string Admin_VersionControlProject_Title {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a source code repository provider from the dropdown..
        /// </summary>
        internal static string Admin_VersionControlProject_Unselected {
            get {
                return ResourceManager.GetString("Admin_VersionControlProject_Unselected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Code Provider Home.
        /// </summary>
        internal static string Admin_VersionControlProvider_BackToHome {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_BackToHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Settings.
        /// </summary>
        internal static string Admin_VersionControlProvider_DefaultSettings {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_DefaultSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the Branonor Sourcecode Integration center. 
        ///     Use this page to configure available Sourcecode Management systems. .
        /// </summary>
        internal static string Admin_VersionControlProvider_Intro {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can use these providers to connect your SpiraPlan&lt;sup&gt;®&lt;/sup&gt; projects with version control and source code management providers..
        /// </summary>
        internal static string Admin_VersionControlProvider_Intro2 {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_Intro2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Provider.
        /// </summary>
        internal static string Admin_VersionControlProvider_NewProvider {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_NewProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Code Providers.
        /// </summary>
        internal static string Admin_VersionControlProvider_Title {
            get {
                return ResourceManager.GetString("Admin_VersionControlProvider_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome to the Branonor Sourcecode Integration center.  .
        /// </summary>
        internal static string Admin_VersionControl_Intro {
            get {
                return ResourceManager.GetString("Admin_VersionControl_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This section allows you to configure and customize specific source code management options..
        /// </summary>
        internal static string Admin_VersionControl_Intro2 {
            get {
                return ResourceManager.GetString("Admin_VersionControl_Intro2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TaraVault.
        /// </summary>
        internal static string Admin_VersionControl_TaraVault {
            get {
                return ResourceManager.GetString("Admin_VersionControl_TaraVault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Control Settings.
        /// </summary>
        internal static string Admin_VersionControl_Title {
            get {
                return ResourceManager.GetString("Admin_VersionControl_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Programs.
        /// </summary>
        internal static string Admin_ViewEditPrograms {
            get {
                return ResourceManager.GetString("Admin_ViewEditPrograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Projects.
        /// </summary>
        internal static string Admin_ViewEditProjects {
            get {
                return ResourceManager.GetString("Admin_ViewEditProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Project Templates.
        /// </summary>
        internal static string Admin_ViewEditProjectTemplates {
            get {
                return ResourceManager.GetString("Admin_ViewEditProjectTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        internal static string Admin_WebServices {
            get {
                return ResourceManager.GetString("Admin_WebServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Transition.
        /// </summary>
        internal static string Admin_WorkflowDetails_AddNewTransitionTitle {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_AddNewTransitionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Workflow List.
        /// </summary>
        internal static string Admin_WorkflowDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This workflow is only valid for the selected project and artifact type..
        /// </summary>
        internal static string Admin_WorkflowDetails_Default {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Workflow.
        /// </summary>
        internal static string Admin_WorkflowDetails_Delete {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination Step.
        /// </summary>
        internal static string Admin_WorkflowDetails_DestinationStep {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_DestinationStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can control the details of the workflow status transition.  The options you choose here determine which other options are valid elsewhere in this page..
        /// </summary>
        internal static string Admin_WorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Originating Step.
        /// </summary>
        internal static string Admin_WorkflowDetails_OriginatingStep {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_OriginatingStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Artifact Workflow.
        /// </summary>
        internal static string Admin_WorkflowDetails_Title {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to step list.
        /// </summary>
        internal static string Admin_WorkflowStep_BackToStepsList {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_BackToStepsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Custom Properties.
        /// </summary>
        internal static string Admin_WorkflowStep_IncidentCustomProperties {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_IncidentCustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can configure the custom properties of an incident that are displayed for this workflow step (the low-level name is enclosed in parentheses).
        /// </summary>
        internal static string Admin_WorkflowStep_IncidentCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_IncidentCustomPropertiesIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Fields.
        /// </summary>
        internal static string Admin_WorkflowStep_IncidentFields {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_IncidentFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you can specify the behavior of each field on the incident editor for this workflow step..
        /// </summary>
        internal static string Admin_WorkflowStep_IncidentFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_IncidentFieldsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Workflow Step Details.
        /// </summary>
        internal static string Admin_WorkflowStep_Title {
            get {
                return ResourceManager.GetString("Admin_WorkflowStep_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Workflow.
        /// </summary>
        internal static string Admin_Workflows_AddWorkflow {
            get {
                return ResourceManager.GetString("Admin_Workflows_AddWorkflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following workflows are associated with the chosen project and artifact type.
        /// </summary>
        internal static string Admin_Workflows_Intro {
            get {
                return ResourceManager.GetString("Admin_Workflows_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Workflow.
        /// </summary>
        internal static string Admin_Workflows_NewWorkflowName {
            get {
                return ResourceManager.GetString("Admin_Workflows_NewWorkflowName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Artifact Workflows.
        /// </summary>
        internal static string Admin_Workflows_Title {
            get {
                return ResourceManager.GetString("Admin_Workflows_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to step list.
        /// </summary>
        internal static string Admin_WorkflowTransition_BackToSteps {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_BackToSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Condition Data.
        /// </summary>
        internal static string Admin_WorkflowTransition_ConditionData {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_ConditionData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conditions.
        /// </summary>
        internal static string Admin_WorkflowTransition_Conditions {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_Conditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you configure the conditions required to execute this transition..
        /// </summary>
        internal static string Admin_WorkflowTransition_ConditionsIntro {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_ConditionsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Condition Type.
        /// </summary>
        internal static string Admin_WorkflowTransition_ConditionType {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_ConditionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transition Details.
        /// </summary>
        internal static string Admin_WorkflowTransition_DetailsSection {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_DetailsSection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Users.
        /// </summary>
        internal static string Admin_WorkflowTransition_DetectorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_DetectorExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Users.
        /// </summary>
        internal static string Admin_WorkflowTransition_DetectorNotifyLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_DetectorNotifyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Tokens.
        /// </summary>
        internal static string Admin_WorkflowTransition_DisplayTokens {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_DisplayTokens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following tokens can be used in the notification email..
        /// </summary>
        internal static string Admin_WorkflowTransition_EmailTokens {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_EmailTokens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you are configuring the details of the workflow transition..
        /// </summary>
        internal static string Admin_WorkflowTransition_Intro {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_Intro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification Data.
        /// </summary>
        internal static string Admin_WorkflowTransition_NotificationData {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_NotificationData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notifications.
        /// </summary>
        internal static string Admin_WorkflowTransition_Notifications {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below you configure users or roles to receive an email notification upon the execution of this transition..
        /// </summary>
        internal static string Admin_WorkflowTransition_NotificationsIntro {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_NotificationsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notification Type.
        /// </summary>
        internal static string Admin_WorkflowTransition_NotificationType {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_NotificationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Owner(s).
        /// </summary>
        internal static string Admin_WorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only Owner(s).
        /// </summary>
        internal static string Admin_WorkflowTransition_OwnerNotifyLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_OwnerNotifyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Users with the Following Roles.
        /// </summary>
        internal static string Admin_WorkflowTransition_RolesExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_RolesExecuteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Users with the Following Roles.
        /// </summary>
        internal static string Admin_WorkflowTransition_RolesNotifyLabel {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_RolesNotifyLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Workflow Transition Details.
        /// </summary>
        internal static string Admin_WorkflowTransition_Title {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Addresses.
        /// </summary>
        internal static string ArtifactEmail_EmailAddresses {
            get {
                return ResourceManager.GetString("ArtifactEmail_EmailAddresses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message Subject.
        /// </summary>
        internal static string ArtifactEmail_MessageSubject {
            get {
                return ResourceManager.GetString("ArtifactEmail_MessageSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project users.
        /// </summary>
        internal static string ArtifactEmail_ProjectUser {
            get {
                return ResourceManager.GetString("ArtifactEmail_ProjectUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associations.
        /// </summary>
        internal static string ArtifactLinkPanel_Associations {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_Associations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        internal static string AttachmentPanel_Attachments {
            get {
                return ResourceManager.GetString("AttachmentPanel_Attachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment not found. It may have been deleted..
        /// </summary>
        internal static string Attachment_NotExistError {
            get {
                return ResourceManager.GetString("Attachment_NotExistError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to DE List.
        /// </summary>
        internal static string AutomationHostDetails_BackToList {
            get {
                return ResourceManager.GetString("AutomationHostDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Execution Host.
        /// </summary>
        internal static string AutomationHostDetails_Title {
            get {
                return ResourceManager.GetString("AutomationHostDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execution Hosts associated with project.
        /// </summary>
        internal static string AutomationHosts_AutomationHostsForProject {
            get {
                return ResourceManager.GetString("AutomationHosts_AutomationHostsForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Build List.
        /// </summary>
        internal static string BuildDetails_BackToList {
            get {
                return ResourceManager.GetString("BuildDetails_BackToList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incidents.
        /// </summary>
        internal static string BuildDetails_Incidents {
            get {
                return ResourceManager.GetString("BuildDetails_Incidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Runs.
        /// </summary>
        internal static string BuildDetails_TestRuns {
            get {
                return ResourceManager.GetString("BuildDetails_TestRuns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Details.
        /// </summary>
        internal static string BuildDetails_Title {
            get {
                return ResourceManager.GetString("BuildDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Lists.
        /// </summary>
        internal static string CustomListDetails_BackToLists {
            get {
                return ResourceManager.GetString("CustomListDetails_BackToLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View and modify the details of the custom list. These changes will be reflected throughout the system..
        /// </summary>
        internal static string CustomListDetails_IntroText {
            get {
                return ResourceManager.GetString("CustomListDetails_IntroText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Lists.
        /// </summary>
        internal static string CustomListDetails_Title {
            get {
                return ResourceManager.GetString("CustomListDetails_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alphabetical.
        /// </summary>
        internal static string CustomListSort_Alphabetical {
            get {
                return ResourceManager.GetString("CustomListSort_Alphabetical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Id.
        /// </summary>
        internal static string CustomListSort_ById {
            get {
                return ResourceManager.GetString("CustomListSort_ById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this page to customize the system-wide set of Custom Lists defined in the system..
        /// </summary>
        internal static string CustomLists_IntroText {
            get {
                return ResourceManager.GetString("CustomLists_IntroText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add List.
        /// </summary>
        internal static string CustomLists_NewList {
            get {
                return ResourceManager.GetString("CustomLists_NewList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Lists.
        /// </summary>
        internal static string CustomLists_Title {
            get {
                return ResourceManager.GetString("CustomLists_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Custom Properties.
        /// </summary>
        internal static string CustomProperties_Title {
            get {
                return ResourceManager.GetString("CustomProperties_Title", resourceCulture);
            }
        }
    }
}
