namespace Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc. (App_GlobalResources/Messages.resx)
    /// </summary>
    // Strongly typed resource class in the shape of the resource Designer classes; the keys are those its callers read.
    // To add a member, add the key to the .resx and a property here.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Messages", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_ProjectGroupMembershipAdd_UserAlreadyMember.
        /// </summary>
        internal static string Admin_ProjectGroupMembershipAdd_UserAlreadyMember {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupMembershipAdd_UserAlreadyMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_SelectProjectTemplate.
        /// </summary>
        internal static string Admin_SelectProjectTemplate {
            get {
                return ResourceManager.GetString("Admin_SelectProjectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_WorkflowDetails_AddSuccess.
        /// </summary>
        internal static string Admin_WorkflowDetails_AddSuccess {
            get {
                return ResourceManager.GetString("Admin_WorkflowDetails_AddSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_WorkflowTransition_NameRequired.
        /// </summary>
        internal static string Admin_WorkflowTransition_NameRequired {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_NameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_WorkflowTransition_SettingsSaved.
        /// </summary>
        internal static string Admin_WorkflowTransition_SettingsSaved {
            get {
                return ResourceManager.GetString("Admin_WorkflowTransition_SettingsSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_Workflows_Default_CopySuccess.
        /// </summary>
        internal static string Admin_Workflows_Default_CopySuccess {
            get {
                return ResourceManager.GetString("Admin_Workflows_Default_CopySuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_Workflows_Default_DeleteSuccess.
        /// </summary>
        internal static string Admin_Workflows_Default_DeleteSuccess {
            get {
                return ResourceManager.GetString("Admin_Workflows_Default_DeleteSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_Workflows_Default_OneNeedsToBeActive.
        /// </summary>
        internal static string Admin_Workflows_Default_OneNeedsToBeActive {
            get {
                return ResourceManager.GetString("Admin_Workflows_Default_OneNeedsToBeActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin_Workflows_Default_SaveConfirm.
        /// </summary>
        internal static string Admin_Workflows_Default_SaveConfirm {
            get {
                return ResourceManager.GetString("Admin_Workflows_Default_SaveConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AutomationHostsService_AutomationHostNotFound.
        /// </summary>
        internal static string AutomationHostsService_AutomationHostNotFound {
            get {
                return ResourceManager.GetString("AutomationHostsService_AutomationHostNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BuildDetails_BuildNotExists.
        /// </summary>
        internal static string BuildDetails_BuildNotExists {
            get {
                return ResourceManager.GetString("BuildDetails_BuildNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DocumentDetails_ArtifactIdInvalid.
        /// </summary>
        internal static string DocumentDetails_ArtifactIdInvalid {
            get {
                return ResourceManager.GetString("DocumentDetails_ArtifactIdInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DocumentDetails_ArtifactIdRequired.
        /// </summary>
        internal static string DocumentDetails_ArtifactIdRequired {
            get {
                return ResourceManager.GetString("DocumentDetails_ArtifactIdRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DocumentDetails_ArtifactNotExists.
        /// </summary>
        internal static string DocumentDetails_ArtifactNotExists {
            get {
                return ResourceManager.GetString("DocumentDetails_ArtifactNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EmailPassword_GeneralFailureText.
        /// </summary>
        internal static string EmailPassword_GeneralFailureText {
            get {
                return ResourceManager.GetString("EmailPassword_GeneralFailureText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EmailPassword_QuestionFailureText.
        /// </summary>
        internal static string EmailPassword_QuestionFailureText {
            get {
                return ResourceManager.GetString("EmailPassword_QuestionFailureText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EmailPassword_UserNameFailureText.
        /// </summary>
        internal static string EmailPassword_UserNameFailureText {
            get {
                return ResourceManager.GetString("EmailPassword_UserNameFailureText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exception_Unknown.
        /// </summary>
        internal static string Exception_Unknown {
            get {
                return ResourceManager.GetString("Exception_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileUploadDialog_DirectoryNotFound.
        /// </summary>
        internal static string FileUploadDialog_DirectoryNotFound {
            get {
                return ResourceManager.GetString("FileUploadDialog_DirectoryNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileUploadDialog_DirectorySecurityError.
        /// </summary>
        internal static string FileUploadDialog_DirectorySecurityError {
            get {
                return ResourceManager.GetString("FileUploadDialog_DirectorySecurityError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileUploadDialog_ErrorLoadingDialog.
        /// </summary>
        internal static string FileUploadDialog_ErrorLoadingDialog {
            get {
                return ResourceManager.GetString("FileUploadDialog_ErrorLoadingDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileUploadDialog_UploadErrorGeneral.
        /// </summary>
        internal static string FileUploadDialog_UploadErrorGeneral {
            get {
                return ResourceManager.GetString("FileUploadDialog_UploadErrorGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GlobalNavigation_NotHavePermissionToView.
        /// </summary>
        internal static string GlobalNavigation_NotHavePermissionToView {
            get {
                return ResourceManager.GetString("GlobalNavigation_NotHavePermissionToView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global_CannotAddWidgetMoreThanOnce.
        /// </summary>
        internal static string Global_CannotAddWidgetMoreThanOnce {
            get {
                return ResourceManager.GetString("Global_CannotAddWidgetMoreThanOnce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global_TestRunStepDoesNotExist.
        /// </summary>
        internal static string Global_TestRunStepDoesNotExist {
            get {
                return ResourceManager.GetString("Global_TestRunStepDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global_UnableToLoad.
        /// </summary>
        internal static string Global_UnableToLoad {
            get {
                return ResourceManager.GetString("Global_UnableToLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to InvalidDatabase_InvalidRevisionInstalled.
        /// </summary>
        internal static string InvalidDatabase_InvalidRevisionInstalled {
            get {
                return ResourceManager.GetString("InvalidDatabase_InvalidRevisionInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RequirementsFeature_InvalidLicense.
        /// </summary>
        internal static string RequirementsFeature_InvalidLicense {
            get {
                return ResourceManager.GetString("RequirementsFeature_InvalidLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service_ProjectNotFound.
        /// </summary>
        internal static string Service_ProjectNotFound {
            get {
                return ResourceManager.GetString("Service_ProjectNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ArtifactLinkIdMissing.
        /// </summary>
        internal static string Services_ArtifactLinkIdMissing {
            get {
                return ResourceManager.GetString("Services_ArtifactLinkIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ArtifactLinkIdNotNull.
        /// </summary>
        internal static string Services_ArtifactLinkIdNotNull {
            get {
                return ResourceManager.GetString("Services_ArtifactLinkIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ArtifactLinkReadOnly.
        /// </summary>
        internal static string Services_ArtifactLinkReadOnly {
            get {
                return ResourceManager.GetString("Services_ArtifactLinkReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ArtifactNotFound.
        /// </summary>
        internal static string Services_ArtifactNotFound {
            get {
                return ResourceManager.GetString("Services_ArtifactNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AttachmentIdNotNull.
        /// </summary>
        internal static string Services_AttachmentIdNotNull {
            get {
                return ResourceManager.GetString("Services_AttachmentIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AttachmentVersionIdNotNull.
        /// </summary>
        internal static string Services_AttachmentVersionIdNotNull {
            get {
                return ResourceManager.GetString("Services_AttachmentVersionIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AutomationEngineIdMissing.
        /// </summary>
        internal static string Services_AutomationEngineIdMissing {
            get {
                return ResourceManager.GetString("Services_AutomationEngineIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AutomationEngineNotExist.
        /// </summary>
        internal static string Services_AutomationEngineNotExist {
            get {
                return ResourceManager.GetString("Services_AutomationEngineNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AutomationHostIdMissing.
        /// </summary>
        internal static string Services_AutomationHostIdMissing {
            get {
                return ResourceManager.GetString("Services_AutomationHostIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_AutomationHostIdNotNull.
        /// </summary>
        internal static string Services_AutomationHostIdNotNull {
            get {
                return ResourceManager.GetString("Services_AutomationHostIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_BuildIdNotNull.
        /// </summary>
        internal static string Services_BuildIdNotNull {
            get {
                return ResourceManager.GetString("Services_BuildIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CannotConnectToProject.
        /// </summary>
        internal static string Services_CannotConnectToProject {
            get {
                return ResourceManager.GetString("Services_CannotConnectToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ComponentDoesNotExist.
        /// </summary>
        internal static string Services_ComponentDoesNotExist {
            get {
                return ResourceManager.GetString("Services_ComponentDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ComponentIdNotPopulated.
        /// </summary>
        internal static string Services_ComponentIdNotPopulated {
            get {
                return ResourceManager.GetString("Services_ComponentIdNotPopulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListDoesNotExist.
        /// </summary>
        internal static string Services_CustomListDoesNotExist {
            get {
                return ResourceManager.GetString("Services_CustomListDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListIdNotNull.
        /// </summary>
        internal static string Services_CustomListIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomListIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomListNotBelongToProject.
        /// </summary>
        internal static string Services_CustomListNotBelongToProject {
            get {
                return ResourceManager.GetString("Services_CustomListNotBelongToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyDoesNotExist.
        /// </summary>
        internal static string Services_CustomPropertyDoesNotExist {
            get {
                return ResourceManager.GetString("Services_CustomPropertyDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyIdNotNull.
        /// </summary>
        internal static string Services_CustomPropertyIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomPropertyIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyNotBelongToProject.
        /// </summary>
        internal static string Services_CustomPropertyNotBelongToProject {
            get {
                return ResourceManager.GetString("Services_CustomPropertyNotBelongToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_CustomPropertyValueIdNotNull.
        /// </summary>
        internal static string Services_CustomPropertyValueIdNotNull {
            get {
                return ResourceManager.GetString("Services_CustomPropertyValueIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_DocumentNotFound.
        /// </summary>
        internal static string Services_DocumentNotFound {
            get {
                return ResourceManager.GetString("Services_DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_DocumentationUnavailable.
        /// </summary>
        internal static string Services_DocumentationUnavailable {
            get {
                return ResourceManager.GetString("Services_DocumentationUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_HistoryChangeSetNotFound.
        /// </summary>
        internal static string Services_HistoryChangeSetNotFound {
            get {
                return ResourceManager.GetString("Services_HistoryChangeSetNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_IncidentIdMissing.
        /// </summary>
        internal static string Services_IncidentIdMissing {
            get {
                return ResourceManager.GetString("Services_IncidentIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_IncidentIdNotNull.
        /// </summary>
        internal static string Services_IncidentIdNotNull {
            get {
                return ResourceManager.GetString("Services_IncidentIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_IncidentNotFound.
        /// </summary>
        internal static string Services_IncidentNotFound {
            get {
                return ResourceManager.GetString("Services_IncidentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_InvalidLicense.
        /// </summary>
        internal static string Services_InvalidLicense {
            get {
                return ResourceManager.GetString("Services_InvalidLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ItemNotBelongToProject.
        /// </summary>
        internal static string Services_ItemNotBelongToProject {
            get {
                return ResourceManager.GetString("Services_ItemNotBelongToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NoDataProvided.
        /// </summary>
        internal static string Services_NoDataProvided {
            get {
                return ResourceManager.GetString("Services_NoDataProvided", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddAssociations.
        /// </summary>
        internal static string Services_NotAuthorizedAddAssociations {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddAssociations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddContact.
        /// </summary>
        internal static string Services_NotAuthorizedAddContact {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddCustomListValues.
        /// </summary>
        internal static string Services_NotAuthorizedAddCustomListValues {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddCustomListValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddCustomLists.
        /// </summary>
        internal static string Services_NotAuthorizedAddCustomLists {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddCustomLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddDocumentFolders.
        /// </summary>
        internal static string Services_NotAuthorizedAddDocumentFolders {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddDocumentFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddDocuments.
        /// </summary>
        internal static string Services_NotAuthorizedAddDocuments {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddIncidentPriorities.
        /// </summary>
        internal static string Services_NotAuthorizedAddIncidentPriorities {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddIncidentPriorities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddIncidentSeverities.
        /// </summary>
        internal static string Services_NotAuthorizedAddIncidentSeverities {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddIncidentSeverities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddIncidentStatuses.
        /// </summary>
        internal static string Services_NotAuthorizedAddIncidentStatuses {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddIncidentStatuses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedAddIncidentTypes.
        /// </summary>
        internal static string Services_NotAuthorizedAddIncidentTypes {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedAddIncidentTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateAutomationEngines.
        /// </summary>
        internal static string Services_NotAuthorizedCreateAutomationEngines {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateAutomationEngines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateAutomationHosts.
        /// </summary>
        internal static string Services_NotAuthorizedCreateAutomationHosts {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateAutomationHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateIncidents.
        /// </summary>
        internal static string Services_NotAuthorizedCreateIncidents {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateProjectTemplates.
        /// </summary>
        internal static string Services_NotAuthorizedCreateProjectTemplates {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateProjectTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateProjects.
        /// </summary>
        internal static string Services_NotAuthorizedCreateProjects {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateReleases.
        /// </summary>
        internal static string Services_NotAuthorizedCreateReleases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateReleases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateRequirements.
        /// </summary>
        internal static string Services_NotAuthorizedCreateRequirements {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTasks.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTasks {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTestCases.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTestCases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTestCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTestFolders.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTestFolders {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTestFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTestRuns.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTestRuns {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTestRuns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTestSets.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTestSets {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTestSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateTestSteps.
        /// </summary>
        internal static string Services_NotAuthorizedCreateTestSteps {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateTestSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedCreateUsers.
        /// </summary>
        internal static string Services_NotAuthorizedCreateUsers {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedCreateUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedDeleteArtifactType.
        /// </summary>
        internal static string Services_NotAuthorizedDeleteArtifactType {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedDeleteArtifactType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedDeleteDocumentFolders.
        /// </summary>
        internal static string Services_NotAuthorizedDeleteDocumentFolders {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedDeleteDocumentFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedDeleteDocuments.
        /// </summary>
        internal static string Services_NotAuthorizedDeleteDocuments {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedDeleteDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedDeleteProjects.
        /// </summary>
        internal static string Services_NotAuthorizedDeleteProjects {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedDeleteProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyArtifact.
        /// </summary>
        internal static string Services_NotAuthorizedModifyArtifact {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyArtifact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyAutomationHosts.
        /// </summary>
        internal static string Services_NotAuthorizedModifyAutomationHosts {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyAutomationHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyDataSyncs.
        /// </summary>
        internal static string Services_NotAuthorizedModifyDataSyncs {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyDataSyncs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyDocumentFolders.
        /// </summary>
        internal static string Services_NotAuthorizedModifyDocumentFolders {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyDocumentFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyIncidents.
        /// </summary>
        internal static string Services_NotAuthorizedModifyIncidents {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyProject.
        /// </summary>
        internal static string Services_NotAuthorizedModifyProject {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyReleases.
        /// </summary>
        internal static string Services_NotAuthorizedModifyReleases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyReleases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyRequirements.
        /// </summary>
        internal static string Services_NotAuthorizedModifyRequirements {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyTasks.
        /// </summary>
        internal static string Services_NotAuthorizedModifyTasks {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyTestCases.
        /// </summary>
        internal static string Services_NotAuthorizedModifyTestCases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyTestCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyTestSets.
        /// </summary>
        internal static string Services_NotAuthorizedModifyTestSets {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyTestSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyTestSteps.
        /// </summary>
        internal static string Services_NotAuthorizedModifyTestSteps {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyTestSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedModifyUsers.
        /// </summary>
        internal static string Services_NotAuthorizedModifyUsers {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedModifyUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedUpdateComponents.
        /// </summary>
        internal static string Services_NotAuthorizedUpdateComponents {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedUpdateComponents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedUpdateCustomProperties.
        /// </summary>
        internal static string Services_NotAuthorizedUpdateCustomProperties {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedUpdateCustomProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedUpdateProjectTemplates.
        /// </summary>
        internal static string Services_NotAuthorizedUpdateProjectTemplates {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedUpdateProjectTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewAllUsers.
        /// </summary>
        internal static string Services_NotAuthorizedViewAllUsers {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewAllUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewArtifact.
        /// </summary>
        internal static string Services_NotAuthorizedViewArtifact {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewArtifact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewAssociations.
        /// </summary>
        internal static string Services_NotAuthorizedViewAssociations {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewAssociations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewAutomationHosts.
        /// </summary>
        internal static string Services_NotAuthorizedViewAutomationHosts {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewAutomationHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewIncidents.
        /// </summary>
        internal static string Services_NotAuthorizedViewIncidents {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewIncidents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewReleases.
        /// </summary>
        internal static string Services_NotAuthorizedViewReleases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewReleases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewRequirements.
        /// </summary>
        internal static string Services_NotAuthorizedViewRequirements {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewTasks.
        /// </summary>
        internal static string Services_NotAuthorizedViewTasks {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewTestCases.
        /// </summary>
        internal static string Services_NotAuthorizedViewTestCases {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewTestCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewTestRuns.
        /// </summary>
        internal static string Services_NotAuthorizedViewTestRuns {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewTestRuns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewTestSets.
        /// </summary>
        internal static string Services_NotAuthorizedViewTestSets {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewTestSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotAuthorizedViewTestSteps.
        /// </summary>
        internal static string Services_NotAuthorizedViewTestSteps {
            get {
                return ResourceManager.GetString("Services_NotAuthorizedViewTestSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_NotConnectedToProject.
        /// </summary>
        internal static string Services_NotConnectedToProject {
            get {
                return ResourceManager.GetString("Services_NotConnectedToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ProjectAttachmentFolderIdMissing.
        /// </summary>
        internal static string Services_ProjectAttachmentFolderIdMissing {
            get {
                return ResourceManager.GetString("Services_ProjectAttachmentFolderIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ProjectIdMissing.
        /// </summary>
        internal static string Services_ProjectIdMissing {
            get {
                return ResourceManager.GetString("Services_ProjectIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ProjectIdNotNull.
        /// </summary>
        internal static string Services_ProjectIdNotNull {
            get {
                return ResourceManager.GetString("Services_ProjectIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ProjectTemplateIdMissing.
        /// </summary>
        internal static string Services_ProjectTemplateIdMissing {
            get {
                return ResourceManager.GetString("Services_ProjectTemplateIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ProjectTemplateIdNotNull.
        /// </summary>
        internal static string Services_ProjectTemplateIdNotNull {
            get {
                return ResourceManager.GetString("Services_ProjectTemplateIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ReleaseIdMissing.
        /// </summary>
        internal static string Services_ReleaseIdMissing {
            get {
                return ResourceManager.GetString("Services_ReleaseIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ReleaseIdNotNull.
        /// </summary>
        internal static string Services_ReleaseIdNotNull {
            get {
                return ResourceManager.GetString("Services_ReleaseIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_ReleaseNotFound.
        /// </summary>
        internal static string Services_ReleaseNotFound {
            get {
                return ResourceManager.GetString("Services_ReleaseNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_RequirementIdMissing.
        /// </summary>
        internal static string Services_RequirementIdMissing {
            get {
                return ResourceManager.GetString("Services_RequirementIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_RequirementIdNotNull.
        /// </summary>
        internal static string Services_RequirementIdNotNull {
            get {
                return ResourceManager.GetString("Services_RequirementIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_RequirementNotFound.
        /// </summary>
        internal static string Services_RequirementNotFound {
            get {
                return ResourceManager.GetString("Services_RequirementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_RequirementStepIdMissing.
        /// </summary>
        internal static string Services_RequirementStepIdMissing {
            get {
                return ResourceManager.GetString("Services_RequirementStepIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_RunnerNameMissing.
        /// </summary>
        internal static string Services_RunnerNameMissing {
            get {
                return ResourceManager.GetString("Services_RunnerNameMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_SessionNotAuthenticated.
        /// </summary>
        internal static string Services_SessionNotAuthenticated {
            get {
                return ResourceManager.GetString("Services_SessionNotAuthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_SortMissing.
        /// </summary>
        internal static string Services_SortMissing {
            get {
                return ResourceManager.GetString("Services_SortMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TaskIdMissing.
        /// </summary>
        internal static string Services_TaskIdMissing {
            get {
                return ResourceManager.GetString("Services_TaskIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TaskIdNotNull.
        /// </summary>
        internal static string Services_TaskIdNotNull {
            get {
                return ResourceManager.GetString("Services_TaskIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TaskNotFound.
        /// </summary>
        internal static string Services_TaskNotFound {
            get {
                return ResourceManager.GetString("Services_TaskNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestCaseIdMissing.
        /// </summary>
        internal static string Services_TestCaseIdMissing {
            get {
                return ResourceManager.GetString("Services_TestCaseIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestCaseIdNotNull.
        /// </summary>
        internal static string Services_TestCaseIdNotNull {
            get {
                return ResourceManager.GetString("Services_TestCaseIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestCaseParameterIdNotNull.
        /// </summary>
        internal static string Services_TestCaseParameterIdNotNull {
            get {
                return ResourceManager.GetString("Services_TestCaseParameterIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestSetIdMissing.
        /// </summary>
        internal static string Services_TestSetIdMissing {
            get {
                return ResourceManager.GetString("Services_TestSetIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestSetIdNotNull.
        /// </summary>
        internal static string Services_TestSetIdNotNull {
            get {
                return ResourceManager.GetString("Services_TestSetIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestSetNotAutomated.
        /// </summary>
        internal static string Services_TestSetNotAutomated {
            get {
                return ResourceManager.GetString("Services_TestSetNotAutomated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestStepIdMissing.
        /// </summary>
        internal static string Services_TestStepIdMissing {
            get {
                return ResourceManager.GetString("Services_TestStepIdMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestStepIdNotNull.
        /// </summary>
        internal static string Services_TestStepIdNotNull {
            get {
                return ResourceManager.GetString("Services_TestStepIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_TestStepNotBelongToTestCase.
        /// </summary>
        internal static string Services_TestStepNotBelongToTestCase {
            get {
                return ResourceManager.GetString("Services_TestStepNotBelongToTestCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_UserIdIsNull.
        /// </summary>
        internal static string Services_UserIdIsNull {
            get {
                return ResourceManager.GetString("Services_UserIdIsNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_UserIdNotNull.
        /// </summary>
        internal static string Services_UserIdNotNull {
            get {
                return ResourceManager.GetString("Services_UserIdNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_UserIsAlreadyMemberOfProject.
        /// </summary>
        internal static string Services_UserIsAlreadyMemberOfProject {
            get {
                return ResourceManager.GetString("Services_UserIsAlreadyMemberOfProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_UserMembershipNotFound.
        /// </summary>
        internal static string Services_UserMembershipNotFound {
            get {
                return ResourceManager.GetString("Services_UserMembershipNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services_UserNotFound.
        /// </summary>
        internal static string Services_UserNotFound {
            get {
                return ResourceManager.GetString("Services_UserNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeFileDetails_AssociationAlreadyExists.
        /// </summary>
        internal static string SourceCodeFileDetails_AssociationAlreadyExists {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_AssociationAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeFileDetails_FileNotExists.
        /// </summary>
        internal static string SourceCodeFileDetails_FileNotExists {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_FileNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeFileDetails_FolderNotExists.
        /// </summary>
        internal static string SourceCodeFileDetails_FolderNotExists {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_FolderNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeFileDetails_PreviewNotAvailable.
        /// </summary>
        internal static string SourceCodeFileDetails_PreviewNotAvailable {
            get {
                return ResourceManager.GetString("SourceCodeFileDetails_PreviewNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_CacheNotReadyError.
        /// </summary>
        internal static string SourceCodeList_CacheNotReadyError {
            get {
                return ResourceManager.GetString("SourceCodeList_CacheNotReadyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_GeneralError.
        /// </summary>
        internal static string SourceCodeList_GeneralError {
            get {
                return ResourceManager.GetString("SourceCodeList_GeneralError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_InvalidLicense.
        /// </summary>
        internal static string SourceCodeList_InvalidLicense {
            get {
                return ResourceManager.GetString("SourceCodeList_InvalidLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_InvalidRole.
        /// </summary>
        internal static string SourceCodeList_InvalidRole {
            get {
                return ResourceManager.GetString("SourceCodeList_InvalidRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_UnableToAuthenticate.
        /// </summary>
        internal static string SourceCodeList_UnableToAuthenticate {
            get {
                return ResourceManager.GetString("SourceCodeList_UnableToAuthenticate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeList_UnableToLoadProvider.
        /// </summary>
        internal static string SourceCodeList_UnableToLoadProvider {
            get {
                return ResourceManager.GetString("SourceCodeList_UnableToLoadProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeRedirect_CacheInvalid.
        /// </summary>
        internal static string SourceCodeRedirect_CacheInvalid {
            get {
                return ResourceManager.GetString("SourceCodeRedirect_CacheInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeRevisionDetails_NotAuthorizedForRevision.
        /// </summary>
        internal static string SourceCodeRevisionDetails_NotAuthorizedForRevision {
            get {
                return ResourceManager.GetString("SourceCodeRevisionDetails_NotAuthorizedForRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SourceCodeRevisionDetails_RevisionNotExists.
        /// </summary>
        internal static string SourceCodeRevisionDetails_RevisionNotExists {
            get {
                return ResourceManager.GetString("SourceCodeRevisionDetails_RevisionNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestCaseDetails_ArtifactNotExists.
        /// </summary>
        internal static string TestCaseDetails_ArtifactNotExists {
            get {
                return ResourceManager.GetString("TestCaseDetails_ArtifactNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestCaseExecution_NotAuthorizedToResume.
        /// </summary>
        internal static string TestCaseExecution_NotAuthorizedToResume {
            get {
                return ResourceManager.GetString("TestCaseExecution_NotAuthorizedToResume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_ExploratoryDoNotDeleteLastStep.
        /// </summary>
        internal static string TestExecutionService_ExploratoryDoNotDeleteLastStep {
            get {
                return ResourceManager.GetString("TestExecutionService_ExploratoryDoNotDeleteLastStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_ExploratoryNotAuthorized.
        /// </summary>
        internal static string TestExecutionService_ExploratoryNotAuthorized {
            get {
                return ResourceManager.GetString("TestExecutionService_ExploratoryNotAuthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_NeedToProvideIncident.
        /// </summary>
        internal static string TestExecutionService_NeedToProvideIncident {
            get {
                return ResourceManager.GetString("TestExecutionService_NeedToProvideIncident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_NeedToProvideTaskName.
        /// </summary>
        internal static string TestExecutionService_NeedToProvideTaskName {
            get {
                return ResourceManager.GetString("TestExecutionService_NeedToProvideTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_NoTestCaseFound.
        /// </summary>
        internal static string TestExecutionService_NoTestCaseFound {
            get {
                return ResourceManager.GetString("TestExecutionService_NoTestCaseFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_NoTestRunsFound.
        /// </summary>
        internal static string TestExecutionService_NoTestRunsFound {
            get {
                return ResourceManager.GetString("TestExecutionService_NoTestRunsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_NotAuthorizedToUpdateTestRun.
        /// </summary>
        internal static string TestExecutionService_NotAuthorizedToUpdateTestRun {
            get {
                return ResourceManager.GetString("TestExecutionService_NotAuthorizedToUpdateTestRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_PendingTestRunDoesNotExist.
        /// </summary>
        internal static string TestExecutionService_PendingTestRunDoesNotExist {
            get {
                return ResourceManager.GetString("TestExecutionService_PendingTestRunDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_TestRunHasNoSteps.
        /// </summary>
        internal static string TestExecutionService_TestRunHasNoSteps {
            get {
                return ResourceManager.GetString("TestExecutionService_TestRunHasNoSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestExecutionService_TestRunsPendingIdNotProvided.
        /// </summary>
        internal static string TestExecutionService_TestRunsPendingIdNotProvided {
            get {
                return ResourceManager.GetString("TestExecutionService_TestRunsPendingIdNotProvided", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestRunDetails_ArtifactNotExists.
        /// </summary>
        internal static string TestRunDetails_ArtifactNotExists {
            get {
                return ResourceManager.GetString("TestRunDetails_ArtifactNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestSetDetails_ArtifactNotExists.
        /// </summary>
        internal static string TestSetDetails_ArtifactNotExists {
            get {
                return ResourceManager.GetString("TestSetDetails_ArtifactNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestStepDetails_ArtifactNotExists.
        /// </summary>
        internal static string TestStepDetails_ArtifactNotExists {
            get {
                return ResourceManager.GetString("TestStepDetails_ArtifactNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TestingSettings_Success.
        /// </summary>
        internal static string TestingSettings_Success {
            get {
                return ResourceManager.GetString("TestingSettings_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPartBase_NotAuthorizedForProject.
        /// </summary>
        internal static string WebPartBase_NotAuthorizedForProject {
            get {
                return ResourceManager.GetString("WebPartBase_NotAuthorizedForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPartBase_NotAuthorizedForProjectTemplate.
        /// </summary>
        internal static string WebPartBase_NotAuthorizedForProjectTemplate {
            get {
                return ResourceManager.GetString("WebPartBase_NotAuthorizedForProjectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPartBase_NotAuthorizedToEditProjectTemplate.
        /// </summary>
        internal static string WebPartBase_NotAuthorizedToEditProjectTemplate {
            get {
                return ResourceManager.GetString("WebPartBase_NotAuthorizedToEditProjectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The URL needs to be a web address such as http://www.example.com.
        /// </summary>
        internal static string FileUploadDialog_UrlInvalid {
            get {
                return ResourceManager.GetString("FileUploadDialog_UrlInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The version number may only contain letters, digits, dots, dashes and underscores.
        /// </summary>
        internal static string FileUploadDialog_VersionNumberInvalid {
            get {
                return ResourceManager.GetString("FileUploadDialog_VersionNumberInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The tags may only contain letters, digits, spaces, commas, dots and dashes.
        /// </summary>
        internal static string FileUploadDialog_TagsInvalid {
            get {
                return ResourceManager.GetString("FileUploadDialog_TagsInvalid", resourceCulture);
            }
        }
    }
}
