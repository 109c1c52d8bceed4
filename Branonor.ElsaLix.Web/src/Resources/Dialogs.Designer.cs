namespace Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Dialogs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Dialogs() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Dialogs", global::System.Reflection.Assembly.Load("App_GlobalResources"));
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
        
        internal static string Administration_GeneralSettings_DefaultCultureNoValue {
            get {
                return ResourceManager.GetString("Administration_GeneralSettings_DefaultCultureNoValue", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_SuggestPointMetric {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_SuggestPointMetric", resourceCulture);
            }
        }
        
        internal static string Admin_ProductList_CloneProduct {
            get {
                return ResourceManager.GetString("Admin_ProductList_CloneProduct", resourceCulture);
            }
        }
        
        internal static string Admin_ProductList_CloneProductAndTemplate {
            get {
                return ResourceManager.GetString("Admin_ProductList_CloneProductAndTemplate", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_AddNewQuery {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_AddNewQuery", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_CreateDefaultTemplate {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_CreateDefaultTemplate", resourceCulture);
            }
        }

        internal static string Admin_ReportDetails_CustomQueryLegend {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_CustomQueryLegend", resourceCulture);
            }
        }

        internal static string Admin_ReportDetails_CustomTemplateLegend {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_CustomTemplateLegend", resourceCulture);
            }
        }

        internal static string Admin_ReportDetails_PreviewResults {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_PreviewResults", resourceCulture);
            }
        }

        internal static string Admin_ReportDetails_StandardTemplateLegend {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_StandardTemplateLegend", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_AddAssociation {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_AddAssociation", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_AddNewAssociation {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_AddNewAssociation", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_ChooseArtifact {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_ChooseArtifact", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_ChooseFromList {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_ChooseFromList", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_ChooseTypeOfArtifact {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_ChooseTypeOfArtifact", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_CreateRequirementFromIncident {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_CreateRequirementFromIncident", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_DeleteAssociation {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_DeleteAssociation", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_EnterArtifactId {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_EnterArtifactId", resourceCulture);
            }
        }

        internal static string ArtifactLinkPanel_IncludeSourceCodeRevisions {
            get {
                return ResourceManager.GetString("ArtifactLinkPanel_IncludeSourceCodeRevisions", resourceCulture);
            }
        }

        internal static string ArtifactUploadDialog_NoJava {
            get {
                return ResourceManager.GetString("ArtifactUploadDialog_NoJava", resourceCulture);
            }
        }

        internal static string ArtifactUploadDialog_PasteImageFromClipboard {
            get {
                return ResourceManager.GetString("ArtifactUploadDialog_PasteImageFromClipboard", resourceCulture);
            }
        }

        internal static string AttachmentPanel_AddAttachment {
            get {
                return ResourceManager.GetString("AttachmentPanel_AddAttachment", resourceCulture);
            }
        }

        internal static string AttachmentPanel_AddExisting {
            get {
                return ResourceManager.GetString("AttachmentPanel_AddExisting", resourceCulture);
            }
        }
        
        internal static string AttachmentPanel_AddExistingDocument {
            get {
                return ResourceManager.GetString("AttachmentPanel_AddExistingDocument", resourceCulture);
            }
        }
        
        internal static string AttachmentPanel_AddNew {
            get {
                return ResourceManager.GetString("AttachmentPanel_AddNew", resourceCulture);
            }
        }
        
        internal static string AttachmentPanel_ChooseTypeOfExisting {
            get {
                return ResourceManager.GetString("AttachmentPanel_ChooseTypeOfExisting", resourceCulture);
            }
        }
        
        internal static string AttachmentPanel_IncludeSourceCodeDocuments {
            get {
                return ResourceManager.GetString("AttachmentPanel_IncludeSourceCodeDocuments", resourceCulture);
            }
        }

        internal static string AutomationHosts_NewHost {
            get {
                return ResourceManager.GetString("AutomationHosts_NewHost", resourceCulture);
            }
        }

        internal static string DocumentDetails_Cancel {
            get {
                return ResourceManager.GetString("DocumentDetails_Cancel", resourceCulture);
            }
        }

        internal static string DocumentDetails_CreatedBy {
            get {
                return ResourceManager.GetString("DocumentDetails_CreatedBy", resourceCulture);
            }
        }

        internal static string DocumentDetails_Description {
            get {
                return ResourceManager.GetString("DocumentDetails_Description", resourceCulture);
            }
        }

        internal static string DocumentDetails_DocumentID {
            get {
                return ResourceManager.GetString("DocumentDetails_DocumentID", resourceCulture);
            }
        }

        internal static string DocumentDetails_DocumentType {
            get {
                return ResourceManager.GetString("DocumentDetails_DocumentType", resourceCulture);
            }
        }

        internal static string DocumentDetails_EditedBy {
            get {
                return ResourceManager.GetString("DocumentDetails_EditedBy", resourceCulture);
            }
        }

        internal static string DocumentDetails_Filename {
            get {
                return ResourceManager.GetString("DocumentDetails_Filename", resourceCulture);
            }
        }

        internal static string DocumentDetails_FileType {
            get {
                return ResourceManager.GetString("DocumentDetails_FileType", resourceCulture);
            }
        }

        internal static string DocumentDetails_Tags {
            get {
                return ResourceManager.GetString("DocumentDetails_Tags", resourceCulture);
            }
        }

        internal static string DocumentDetails_Version {
            get {
                return ResourceManager.GetString("DocumentDetails_Version", resourceCulture);
            }
        }

        internal static string DocumentDetails_ViewDetails {
            get {
                return ResourceManager.GetString("DocumentDetails_ViewDetails", resourceCulture);
            }
        }

        internal static string Documents_AddDocument {
            get {
                return ResourceManager.GetString("Documents_AddDocument", resourceCulture);
            }
        }

        internal static string FileUploadDialog_AddNewDocument {
            get {
                return ResourceManager.GetString("FileUploadDialog_AddNewDocument", resourceCulture);
            }
        }

        internal static string FileUpload_DragAndDrop {
            get {
                return ResourceManager.GetString("FileUpload_DragAndDrop", resourceCulture);
            }
        }

        internal static string FileUpload_SelectFiles {
            get {
                return ResourceManager.GetString("FileUpload_SelectFiles", resourceCulture);
            }
        }

        internal static string Global_All {
            get {
                return ResourceManager.GetString("Global_All", resourceCulture);
            }
        }

        internal static string Global_AllActive {
            get {
                return ResourceManager.GetString("Global_AllActive", resourceCulture);
            }
        }
        
        internal static string Global_AllButDeleted {
            get {
                return ResourceManager.GetString("Global_AllButDeleted", resourceCulture);
            }
        }

        internal static string Global_AllItems {
            get {
                return ResourceManager.GetString("Global_AllItems", resourceCulture);
            }
        }
        
        internal static string Global_AllLevels {
            get {
                return ResourceManager.GetString("Global_AllLevels", resourceCulture);
            }
        }
        
        internal static string Global_AllProjects {
            get {
                return ResourceManager.GetString("Global_AllProjects", resourceCulture);
            }
        }

        internal static string Global_AllReleases {
            get {
                return ResourceManager.GetString("Global_AllReleases", resourceCulture);
            }
        }

        internal static string Global_AllReleases2 {
            get {
                return ResourceManager.GetString("Global_AllReleases2", resourceCulture);
            }
        }

        internal static string Global_ChooseProject {
            get {
                return ResourceManager.GetString("Global_ChooseProject", resourceCulture);
            }
        }

        internal static string Global_CollapseAll {
            get {
                return ResourceManager.GetString("Global_CollapseAll", resourceCulture);
            }
        }

        internal static string Global_Deleted {
            get {
                return ResourceManager.GetString("Global_Deleted", resourceCulture);
            }
        }

        internal static string Global_DropDownAll {
            get {
                return ResourceManager.GetString("Global_DropDownAll", resourceCulture);
            }
        }

        internal static string Global_ExpandAll {
            get {
                return ResourceManager.GetString("Global_ExpandAll", resourceCulture);
            }
        }

        internal static string Global_ExportToExcel {
            get {
                return ResourceManager.GetString("Global_ExportToExcel", resourceCulture);
            }
        }

        internal static string Global_ExportToPdf {
            get {
                return ResourceManager.GetString("Global_ExportToPdf", resourceCulture);
            }
        }

        internal static string Global_ExportToProject {
            get {
                return ResourceManager.GetString("Global_ExportToProject", resourceCulture);
            }
        }

        internal static string Global_ExportToWord {
            get {
                return ResourceManager.GetString("Global_ExportToWord", resourceCulture);
            }
        }

        internal static string Global_Filter {
            get {
                return ResourceManager.GetString("Global_Filter", resourceCulture);
            }
        }

        internal static string Global_Hide {
            get {
                return ResourceManager.GetString("Global_Hide", resourceCulture);
            }
        }

        internal static string Global_Host {
            get {
                return ResourceManager.GetString("Global_Host", resourceCulture);
            }
        }

        internal static string Global_ItemsInFolder {
            get {
                return ResourceManager.GetString("Global_ItemsInFolder", resourceCulture);
            }
        }

        internal static string Global_Level {
            get {
                return ResourceManager.GetString("Global_Level", resourceCulture);
            }
        }

        internal static string Global_NewCustomList {
            get {
                return ResourceManager.GetString("Global_NewCustomList", resourceCulture);
            }
        }

        internal static string Global_NewDocumentType {
            get {
                return ResourceManager.GetString("Global_NewDocumentType", resourceCulture);
            }
        }
        
        internal static string Global_NewFolder {
            get {
                return ResourceManager.GetString("Global_NewFolder", resourceCulture);
            }
        }
        
        internal static string Global_NewHost {
            get {
                return ResourceManager.GetString("Global_NewHost", resourceCulture);
            }
        }

        internal static string Global_NewIncident {
            get {
                return ResourceManager.GetString("Global_NewIncident", resourceCulture);
            }
        }

        internal static string Global_NewIteration {
            get {
                return ResourceManager.GetString("Global_NewIteration", resourceCulture);
            }
        }

        internal static string Global_NewPhase {
            get {
                return ResourceManager.GetString("Global_NewPhase", resourceCulture);
            }
        }
        
        internal static string Global_NewRelease {
            get {
                return ResourceManager.GetString("Global_NewRelease", resourceCulture);
            }
        }

        internal static string Global_NewRisk {
            get {
                return ResourceManager.GetString("Global_NewRisk", resourceCulture);
            }
        }

        internal static string Global_NewSubFolder {
            get {
                return ResourceManager.GetString("Global_NewSubFolder", resourceCulture);
            }
        }

        internal static string Global_NewTask {
            get {
                return ResourceManager.GetString("Global_NewTask", resourceCulture);
            }
        }

        internal static string Global_NewTestCase {
            get {
                return ResourceManager.GetString("Global_NewTestCase", resourceCulture);
            }
        }

        internal static string Global_NewTestSet {
            get {
                return ResourceManager.GetString("Global_NewTestSet", resourceCulture);
            }
        }

        internal static string Global_NewValue {
            get {
                return ResourceManager.GetString("Global_NewValue", resourceCulture);
            }
        }

        internal static string Global_NoneDropDown {
            get {
                return ResourceManager.GetString("Global_NoneDropDown", resourceCulture);
            }
        }

        internal static string Global_PleaseSelectDropDown {
            get {
                return ResourceManager.GetString("Global_PleaseSelectDropDown", resourceCulture);
            }
        }

        internal static string Global_PrintItems {
            get {
                return ResourceManager.GetString("Global_PrintItems", resourceCulture);
            }
        }

        internal static string Global_RootFolderDropDown {
            get {
                return ResourceManager.GetString("Global_RootFolderDropDown", resourceCulture);
            }
        }

        internal static string Global_SelectRole {
            get {
                return ResourceManager.GetString("Global_SelectRole", resourceCulture);
            }
        }

        internal static string Global_Show {
            get {
                return ResourceManager.GetString("Global_Show", resourceCulture);
            }
        }
        
        internal static string Global_ShowHideColumns {
            get {
                return ResourceManager.GetString("Global_ShowHideColumns", resourceCulture);
            }
        }

        internal static string Global_ShowLevel {
            get {
                return ResourceManager.GetString("Global_ShowLevel", resourceCulture);
            }
        }

        internal static string Global_SortedAscending {
            get {
                return ResourceManager.GetString("Global_SortedAscending", resourceCulture);
            }
        }

        internal static string Global_SortedDescending {
            get {
                return ResourceManager.GetString("Global_SortedDescending", resourceCulture);
            }
        }

        internal static string Global_UnknownDropDownValue {
            get {
                return ResourceManager.GetString("Global_UnknownDropDownValue", resourceCulture);
            }
        }

        internal static string IncidentList_CloneIncident {
            get {
                return ResourceManager.GetString("IncidentList_CloneIncident", resourceCulture);
            }
        }

        internal static string IncidentList_CopyIncident {
            get {
                return ResourceManager.GetString("IncidentList_CopyIncident", resourceCulture);
            }
        }
        
        internal static string IncidentList_DeleteIncident {
            get {
                return ResourceManager.GetString("IncidentList_DeleteIncident", resourceCulture);
            }
        }
        
        internal static string IncidentList_NewIncident {
            get {
                return ResourceManager.GetString("IncidentList_NewIncident", resourceCulture);
            }
        }

        internal static string Incidents_CreateRequirement {
            get {
                return ResourceManager.GetString("Incidents_CreateRequirement", resourceCulture);
            }
        }

        internal static string InsertTestLink_CreateNewTestCase {
            get {
                return ResourceManager.GetString("InsertTestLink_CreateNewTestCase", resourceCulture);
            }
        }

        internal static string InsertTestLink_LinkExistingTestCase {
            get {
                return ResourceManager.GetString("InsertTestLink_LinkExistingTestCase", resourceCulture);
            }
        }

        internal static string InsertTestLink_LinkTypeLegend {
            get {
                return ResourceManager.GetString("InsertTestLink_LinkTypeLegend", resourceCulture);
            }
        }
        
        internal static string IterationPlan_InsertTask {
            get {
                return ResourceManager.GetString("IterationPlan_InsertTask", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_DetailsPage_NextTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_DetailsPage_NextTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_DetailsPage_PreviousTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_DetailsPage_PreviousTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_DetailsPage_Save {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_DetailsPage_Save", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_DetailsPage_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_DetailsPage_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalAction_NewIncident {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalAction_NewIncident", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalAction_Refresh {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalAction_Refresh", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalAction_ShortcutReference {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalAction_ShortcutReference", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalAction_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalAction_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_Administration {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Administration", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_AutomationHosts {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_AutomationHosts", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_Documents {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Documents", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_Incidents {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Incidents", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_MyPage {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_MyPage", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_Note {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Note", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_OpenArtifacts {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_OpenArtifacts", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_OpenUser {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_OpenUser", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_OpenWorkspace {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_OpenWorkspace", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_PlanningBoard {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_PlanningBoard", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_ProjectGroupHome {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ProjectGroupHome", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_ProjectHome {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ProjectHome", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_Releases {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Releases", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_Reporting {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Reporting", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_Requirements {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Requirements", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_Resources {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Resources", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_SourceCode {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_SourceCode", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_Tasks {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Tasks", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_TestCases {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_TestCases", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_TestRuns {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_TestRuns", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_TestSets {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_TestSets", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_ToggleAdminMenu {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ToggleAdminMenu", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalNav_ToggleArtifactMenu {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ToggleArtifactMenu", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_ToggleUserMenu {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ToggleUserMenu", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_ToggleWorkspaceMenu {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_ToggleWorkspaceMenu", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalNav_UserProfile {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalNav_UserProfile", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalSearch_GoToFirstResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_GoToFirstResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalSearch_GoToSecondResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_GoToSecondResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalSearch_GoToThirdResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_GoToThirdResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalSearch_Search {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_Search", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_GlobalSearch_ShowResults {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_ShowResults", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_GlobalSearch_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_GlobalSearch_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_Instructions {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_Instructions", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_ListPage_NextRow {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_NextRow", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_ListPage_OpenItem {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_OpenItem", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_ListPage_OpenItemNewWindow {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_OpenItemNewWindow", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_ListPage_PreviousRow {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_PreviousRow", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_ListPage_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_ListPage_ToggleCheckRow {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_ToggleCheckRow", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_ListPage_ToggleNav {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_ListPage_ToggleNav", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_Modal_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_Modal_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_GroupByComponent {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_GroupByComponent", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_GroupByPackage {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_GroupByPackage", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_GroupByPriority {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_GroupByPriority", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_GroupByStatus {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_GroupByStatus", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_ToggleDetails {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_ToggleDetails", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_ToggleIncidents {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_ToggleIncidents", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_ToggleTasks {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_ToggleTasks", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_PlanningBoard_ToggleTestCases {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_PlanningBoard_ToggleTestCases", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_AddStep {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_AddStep", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_CloneStep {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_CloneStep", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_DeleteStep {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_DeleteStep", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditCaseDescription {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditCaseDescription", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditCaseName {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditCaseName", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditStepActualResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditStepActualResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditStepDescription {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditStepDescription", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditStepExpectedResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditStepExpectedResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_EditStepSampleData {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_EditStepSampleData", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_HeaderChangeStatus {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_HeaderChangeStatus", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_HeaderEdit {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_HeaderEdit", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_MoveStepDown {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_MoveStepDown", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_MoveStepUp {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_MoveStepUp", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_ShowCaseDescription {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_ShowCaseDescription", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_ShowExpectedResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_ShowExpectedResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_ShowLastResult {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_ShowLastResult", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_ShowSampleData {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_ShowSampleData", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_TasksTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_TasksTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecutionExploratory_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecutionExploratory_Title", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_AddResults {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_AddResults", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_AttachmentsTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_AttachmentsTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_Blocked {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_Blocked", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_Caution {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_Caution", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_Fail {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_Fail", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_HeaderActions {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_HeaderActions", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_HeaderDisplay {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_HeaderDisplay", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_HeaderInspector {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_HeaderInspector", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_HeaderNavigate {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_HeaderNavigate", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_IncidentsTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_IncidentsTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_MiniView {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_MiniView", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_NextRun {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_NextRun", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_NextStep {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_NextStep", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_NotApplicable {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_NotApplicable", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_Pass {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_Pass", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_PreviousRun {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_PreviousRun", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_PreviousStep {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_PreviousStep", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_ResultsTab {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_ResultsTab", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_ShowCustomProperties {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_ShowCustomProperties", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_ShowRun {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_ShowRun", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_SplitView {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_SplitView", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_SubViewLeft {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_SubViewLeft", resourceCulture);
            }
        }

        internal static string KeyBoardShortcuts_TestExecution_SubViewRight {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_SubViewRight", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_TestExecution_TableView {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_TableView", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_TestExecution_Title {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_Title", resourceCulture);
            }
        }
        
        internal static string KeyBoardShortcuts_TestExecution_TogglePausePlay {
            get {
                return ResourceManager.GetString("KeyBoardShortcuts_TestExecution_TogglePausePlay", resourceCulture);
            }
        }

        internal static string PendingTestRuns_Reassign_Intro {
            get {
                return ResourceManager.GetString("PendingTestRuns_Reassign_Intro", resourceCulture);
            }
        }
        
        internal static string Project_ChangeTemplate {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_Intro {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_Intro", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_TypeConfirm {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_TypeConfirm", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_Warning1 {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_Warning1", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_Warning_CatchAll {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_Warning_CatchAll", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_Warning_StandardFieldsNotOk {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_Warning_StandardFieldsNotOk", resourceCulture);
            }
        }

        internal static string Project_ChangeTemplate_Warning_StandardFieldsOK {
            get {
                return ResourceManager.GetString("Project_ChangeTemplate_Warning_StandardFieldsOK", resourceCulture);
            }
        }

        internal static string ReleasesService_NoTestsMapped {
            get {
                return ResourceManager.GetString("ReleasesService_NoTestsMapped", resourceCulture);
            }
        }

        internal static string Releases_ChildIteration {
            get {
                return ResourceManager.GetString("Releases_ChildIteration", resourceCulture);
            }
        }

        internal static string Releases_ChildRelease {
            get {
                return ResourceManager.GetString("Releases_ChildRelease", resourceCulture);
            }
        }

        internal static string Releases_CreateTestSet {
            get {
                return ResourceManager.GetString("Releases_CreateTestSet", resourceCulture);
            }
        }

        internal static string Releases_NewIteration {
            get {
                return ResourceManager.GetString("Releases_NewIteration", resourceCulture);
            }
        }

        internal static string Releases_NewRelease {
            get {
                return ResourceManager.GetString("Releases_NewRelease", resourceCulture);
            }
        }

        internal static string RequirementDetails_SameAsCurrentRequirement {
            get {
                return ResourceManager.GetString("RequirementDetails_SameAsCurrentRequirement", resourceCulture);
            }
        }

        internal static string RequirementList_ChildRequirement {
            get {
                return ResourceManager.GetString("RequirementList_ChildRequirement", resourceCulture);
            }
        }

        internal static string RequirementList_NewRequirement {
            get {
                return ResourceManager.GetString("RequirementList_NewRequirement", resourceCulture);
            }
        }
        
        internal static string Requirements_CreateTestCases {
            get {
                return ResourceManager.GetString("Requirements_CreateTestCases", resourceCulture);
            }
        }

        internal static string Requirements_CreateTestSet {
            get {
                return ResourceManager.GetString("Requirements_CreateTestSet", resourceCulture);
            }
        }

        internal static string Requirements_FocusOn {
            get {
                return ResourceManager.GetString("Requirements_FocusOn", resourceCulture);
            }
        }

        internal static string RiskList_CloneRisk {
            get {
                return ResourceManager.GetString("RiskList_CloneRisk", resourceCulture);
            }
        }

        internal static string RiskList_DeleteRisk {
            get {
                return ResourceManager.GetString("RiskList_DeleteRisk", resourceCulture);
            }
        }

        internal static string RiskList_NewRisk {
            get {
                return ResourceManager.GetString("RiskList_NewRisk", resourceCulture);
            }
        }
        
        internal static string SidebarPanel_Charts {
            get {
                return ResourceManager.GetString("SidebarPanel_Charts", resourceCulture);
            }
        }

        internal static string SidebarPanel_QuickFilters {
            get {
                return ResourceManager.GetString("SidebarPanel_QuickFilters", resourceCulture);
            }
        }

        internal static string TaskDetails_SameAsCurrentTask {
            get {
                return ResourceManager.GetString("TaskDetails_SameAsCurrentTask", resourceCulture);
            }
        }

        internal static string TaskList_CloneTask {
            get {
                return ResourceManager.GetString("TaskList_CloneTask", resourceCulture);
            }
        }

        internal static string TaskList_CopyTask {
            get {
                return ResourceManager.GetString("TaskList_CopyTask", resourceCulture);
            }
        }
        
        internal static string TaskList_DeleteTask {
            get {
                return ResourceManager.GetString("TaskList_DeleteTask", resourceCulture);
            }
        }

        internal static string TaskList_InsertTask {
            get {
                return ResourceManager.GetString("TaskList_InsertTask", resourceCulture);
            }
        }

        internal static string TaskList_NewTask {
            get {
                return ResourceManager.GetString("TaskList_NewTask", resourceCulture);
            }
        }

        internal static string TestCaseDetails_AddLinkedTestCase {
            get {
                return ResourceManager.GetString("TestCaseDetails_AddLinkedTestCase", resourceCulture);
            }
        }

        internal static string TestCaseDetails_ChooseTestCaseForLink {
            get {
                return ResourceManager.GetString("TestCaseDetails_ChooseTestCaseForLink", resourceCulture);
            }
        }

        internal static string TestCaseDetails_ChooseTestCaseToImport {
            get {
                return ResourceManager.GetString("TestCaseDetails_ChooseTestCaseToImport", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_CreateTestCaseForLink {
            get {
                return ResourceManager.GetString("TestCaseDetails_CreateTestCaseForLink", resourceCulture);
            }
        }

        internal static string TestCaseDetails_EditLinkedTestParameters {
            get {
                return ResourceManager.GetString("TestCaseDetails_EditLinkedTestParameters", resourceCulture);
            }
        }
        
        internal static string TestCaseDetails_EditParameters {
            get {
                return ResourceManager.GetString("TestCaseDetails_EditParameters", resourceCulture);
            }
        }

        internal static string TestCaseDetails_EnterParameters {
            get {
                return ResourceManager.GetString("TestCaseDetails_EnterParameters", resourceCulture);
            }
        }

        internal static string TestCaseDetails_ImportStepsFromTestCase {
            get {
                return ResourceManager.GetString("TestCaseDetails_ImportStepsFromTestCase", resourceCulture);
            }
        }

        internal static string TestCaseDetails_InsertLink {
            get {
                return ResourceManager.GetString("TestCaseDetails_InsertLink", resourceCulture);
            }
        }

        internal static string TestCaseDetails_InsertStep {
            get {
                return ResourceManager.GetString("TestCaseDetails_InsertStep", resourceCulture);
            }
        }

        internal static string TestCaseDetails_PleaseFillOutParameters {
            get {
                return ResourceManager.GetString("TestCaseDetails_PleaseFillOutParameters", resourceCulture);
            }
        }
        
        internal static string TestCaseExecution_NoReleasesDropDown {
            get {
                return ResourceManager.GetString("TestCaseExecution_NoReleasesDropDown", resourceCulture);
            }
        }

        internal static string TestCaseList_AddToRelease {
            get {
                return ResourceManager.GetString("TestCaseList_AddToRelease", resourceCulture);
            }
        }

        internal static string TestCaseList_AddToRequirement {
            get {
                return ResourceManager.GetString("TestCaseList_AddToRequirement", resourceCulture);
            }
        }

        internal static string TestCaseList_AddToTestSet {
            get {
                return ResourceManager.GetString("TestCaseList_AddToTestSet", resourceCulture);
            }
        }

        internal static string TestCaseList_ExecuteTests {
            get {
                return ResourceManager.GetString("TestCaseList_ExecuteTests", resourceCulture);
            }
        }

        internal static string TestCaseList_NewChildTestCase {
            get {
                return ResourceManager.GetString("TestCaseList_NewChildTestCase", resourceCulture);
            }
        }

        internal static string TestCaseList_NewTestCase {
            get {
                return ResourceManager.GetString("TestCaseList_NewTestCase", resourceCulture);
            }
        }

        internal static string TestCaseList_RemoveFromRelease {
            get {
                return ResourceManager.GetString("TestCaseList_RemoveFromRelease", resourceCulture);
            }
        }

        internal static string TestCases_BlockTestCases {
            get {
                return ResourceManager.GetString("TestCases_BlockTestCases", resourceCulture);
            }
        }

        internal static string TestCases_UnBlockTestCases {
            get {
                return ResourceManager.GetString("TestCases_UnBlockTestCases", resourceCulture);
            }
        }

        internal static string TestRunDetails_IncidentList {
            get {
                return ResourceManager.GetString("TestRunDetails_IncidentList", resourceCulture);
            }
        }

        internal static string TestRunDetails_LinkExistingIncidentIntro {
            get {
                return ResourceManager.GetString("TestRunDetails_LinkExistingIncidentIntro", resourceCulture);
            }
        }

        internal static string TestSetDetails_AddTestCaseLegend {
            get {
                return ResourceManager.GetString("TestSetDetails_AddTestCaseLegend", resourceCulture);
            }
        }

        internal static string TestSetDetails_AddTestCaseTitle {
            get {
                return ResourceManager.GetString("TestSetDetails_AddTestCaseTitle", resourceCulture);
            }
        }

        internal static string TestSetDetails_AddTests {
            get {
                return ResourceManager.GetString("TestSetDetails_AddTests", resourceCulture);
            }
        }

        internal static string TestSetDetails_EditParameters {
            get {
                return ResourceManager.GetString("TestSetDetails_EditParameters", resourceCulture);
            }
        }

        internal static string TestSetDetails_ExecuteTests {
            get {
                return ResourceManager.GetString("TestSetDetails_ExecuteTests", resourceCulture);
            }
        }

        internal static string TestSetDetails_InsertTests {
            get {
                return ResourceManager.GetString("TestSetDetails_InsertTests", resourceCulture);
            }
        }

        internal static string TestSetDetails_RemoveTests {
            get {
                return ResourceManager.GetString("TestSetDetails_RemoveTests", resourceCulture);
            }
        }

        internal static string TestSetDetails_TestCaseParametersLegend {
            get {
                return ResourceManager.GetString("TestSetDetails_TestCaseParametersLegend", resourceCulture);
            }
        }

        internal static string TestSetDetails_TestCaseParametersNone {
            get {
                return ResourceManager.GetString("TestSetDetails_TestCaseParametersNone", resourceCulture);
            }
        }
        
        internal static string TestSetDetails_TestCaseParametersTitle {
            get {
                return ResourceManager.GetString("TestSetDetails_TestCaseParametersTitle", resourceCulture);
            }
        }
        
        internal static string TestSetList_NewChildTestSet {
            get {
                return ResourceManager.GetString("TestSetList_NewChildTestSet", resourceCulture);
            }
        }

        internal static string TestSetList_NewTestSet {
            get {
                return ResourceManager.GetString("TestSetList_NewTestSet", resourceCulture);
            }
        }

        internal static string TestStepDetails_EnterId {
            get {
                return ResourceManager.GetString("TestStepDetails_EnterId", resourceCulture);
            }
        }

        internal static string TestStepDetails_LinkExistingIncident {
            get {
                return ResourceManager.GetString("TestStepDetails_LinkExistingIncident", resourceCulture);
            }
        }

        internal static string TestStepDetails_LinkExistingIncidentIntro {
            get {
                return ResourceManager.GetString("TestStepDetails_LinkExistingIncidentIntro", resourceCulture);
            }
        }
        
        internal static string TestStepDetails_SavedChanges {
            get {
                return ResourceManager.GetString("TestStepDetails_SavedChanges", resourceCulture);
            }
        }

        internal static string Timecard_SubmitConfirm {
            get {
                return ResourceManager.GetString("Timecard_SubmitConfirm", resourceCulture);
            }
        }

        internal static string Timecard_SubmitSuccess {
            get {
                return ResourceManager.GetString("Timecard_SubmitSuccess", resourceCulture);
            }
        }

        internal static string UserProfile_UserCultureNoValue {
            get {
                return ResourceManager.GetString("UserProfile_UserCultureNoValue", resourceCulture);
            }
        }

        internal static string WebParts_AvailableWidgets {
            get {
                return ResourceManager.GetString("WebParts_AvailableWidgets", resourceCulture);
            }
        }

        internal static string WebParts_ClosedWidgets {
            get {
                return ResourceManager.GetString("WebParts_ClosedWidgets", resourceCulture);
            }
        }

        internal static string WebParts_EditWidgetSettings {
            get {
                return ResourceManager.GetString("WebParts_EditWidgetSettings", resourceCulture);
            }
        }
    }
}
