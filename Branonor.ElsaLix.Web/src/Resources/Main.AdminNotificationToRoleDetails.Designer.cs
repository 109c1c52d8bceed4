namespace Resources {
    internal partial class Main {
        
        internal static string Admin_Notification_ArtifactFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactFieldsIntro", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactNotificationEnabled {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactNotificationEnabled", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactOpener {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactOpener", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactOwner {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactOwner", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactPrefix {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactPrefix", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactType {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactType", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactTypeNotes {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactTypeNotes", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactUsers {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactUsers", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactUsersIntro {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactUsersIntro", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ArtifactUsersRoles {
            get {
                return ResourceManager.GetString("Admin_Notification_ArtifactUsersRoles", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_BackToNotificationList {
            get {
                return ResourceManager.GetString("Admin_Notification_BackToNotificationList", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_DisplayTokens {
            get {
                return ResourceManager.GetString("Admin_Notification_DisplayTokens", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_EditTemplate_Tokens {
            get {
                return ResourceManager.GetString("Admin_Notification_EditTemplate_Tokens", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_EMailServerSettings {
            get {
                return ResourceManager.GetString("Admin_Notification_EMailServerSettings", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_EmailTokens {
            get {
                return ResourceManager.GetString("Admin_Notification_EmailTokens", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_EventName {
            get {
                return ResourceManager.GetString("Admin_Notification_EventName", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_Intro {
            get {
                return ResourceManager.GetString("Admin_Notification_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_IsActiveNotes {
            get {
                return ResourceManager.GetString("Admin_Notification_IsActiveNotes", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_NavHeader {
            get {
                return ResourceManager.GetString("Admin_Notification_NavHeader", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_NewEvent {
            get {
                return ResourceManager.GetString("Admin_Notification_NewEvent", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_NotifyOnChange {
            get {
                return ResourceManager.GetString("Admin_Notification_NotifyOnChange", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_OnCreation {
            get {
                return ResourceManager.GetString("Admin_Notification_OnCreation", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_OnCreationNotes {
            get {
                return ResourceManager.GetString("Admin_Notification_OnCreationNotes", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ProjectRoles {
            get {
                return ResourceManager.GetString("Admin_Notification_ProjectRoles", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ReturnToTemplateList {
            get {
                return ResourceManager.GetString("Admin_Notification_ReturnToTemplateList", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_SubjectLine {
            get {
                return ResourceManager.GetString("Admin_Notification_SubjectLine", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_SubjectLineNotes {
            get {
                return ResourceManager.GetString("Admin_Notification_SubjectLineNotes", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ViewEditNotification {
            get {
                return ResourceManager.GetString("Admin_Notification_ViewEditNotification", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ViewEditNotificationEvent {
            get {
                return ResourceManager.GetString("Admin_Notification_ViewEditNotificationEvent", resourceCulture);
            }
        }
        
        internal static string Admin_Notification_ViewNotificationTemplates {
            get {
                return ResourceManager.GetString("Admin_Notification_ViewNotificationTemplates", resourceCulture);
            }
        }
        
        internal static string Admin_Planning {
            get {
                return ResourceManager.GetString("Admin_Planning", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_AutoCreateTasks {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_AutoCreateTasks", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_AutoCreateTasksLabel {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_AutoCreateTasksLabel", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_DataCaching {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_DataCaching", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_DefaultEffort {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_DefaultEffort", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_DefaultEffort_Requirements {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_DefaultEffort_Requirements", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_DefaultEffort_Tasks {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_DefaultEffort_Tasks", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_DefaultEstimate {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_DefaultEstimate", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_EffortCalculations {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_EffortCalculations", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_EnabledForIncidents {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_EnabledForIncidents", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_EnabledForTasks {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_EnabledForTasks", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_General {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_General", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_IncludeIncidentEffort {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_IncludeIncidentEffort", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_IncludeTaskEffort {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_IncludeTaskEffort", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_IncludeTestCaseEffort {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_IncludeTestCaseEffort", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_NonWorkingHoursPerMonth {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_NonWorkingHoursPerMonth", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_PointEffort {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_PointEffort", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_PointEffortNotes {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_PointEffortNotes", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_PointEffortSuggestExplanation {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_PointEffortSuggestExplanation", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusAutoPlanned {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusAutoPlanned", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusAutoPlannedLabel {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusAutoPlannedLabel", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusChangedByTasks {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusChangedByTasks", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusChangedByTasksLabel {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusChangedByTasksLabel", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusChangedByTestCase {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusChangedByTestCase", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_ReqStatusChangedByTestCaseLabel {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_ReqStatusChangedByTestCaseLabel", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_Requirements {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_Requirements", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_String1 {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_String1", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_String2 {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_String2", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_String3 {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_String3", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_TasksIncidents {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_TasksIncidents", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_TimeTracking {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_TimeTracking", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_Title {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_Title", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_WorkDaysPerWeek {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_WorkDaysPerWeek", resourceCulture);
            }
        }
        
        internal static string Admin_PlanningOptions_WorkHoursPerDay {
            get {
                return ResourceManager.GetString("Admin_PlanningOptions_WorkHoursPerDay", resourceCulture);
            }
        }
        
        internal static string Admin_Priority_Title {
            get {
                return ResourceManager.GetString("Admin_Priority_Title", resourceCulture);
            }
        }
        
        internal static string Admin_Probability_Title {
            get {
                return ResourceManager.GetString("Admin_Probability_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProductDetails_BackToHome {
            get {
                return ResourceManager.GetString("Admin_ProductDetails_BackToHome", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramCreate_Title {
            get {
                return ResourceManager.GetString("Admin_ProgramCreate_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProgramDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramDetails_ProjectTemplateNotes {
            get {
                return ResourceManager.GetString("Admin_ProgramDetails_ProjectTemplateNotes", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramEditDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProgramEditDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramEditDetails_Title {
            get {
                return ResourceManager.GetString("Admin_ProgramEditDetails_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProgramList_Title {
            get {
                return ResourceManager.GetString("Admin_ProgramList_Title", resourceCulture);
            }
        }
        
        internal static string Admin_Programs {
            get {
                return ResourceManager.GetString("Admin_Programs", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_AddAssociation {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_AddAssociation", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_AddAssociation_Intro {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_AddAssociation_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_ArtifactTypes {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_ArtifactTypes", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_EditAssociation {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_EditAssociation", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_EditAssociation_Intro {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_EditAssociation_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_Intro {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectAssociations_Notes {
            get {
                return ResourceManager.GetString("Admin_ProjectAssociations_Notes", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectCreate_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectCreate_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_BasedOnNotes {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_BasedOnNotes", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_NewProject {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_NewProject", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_TemplateDefault {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_TemplateDefault", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_TemplateExistingProject {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_TemplateExistingProject", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_TemplateNewProject {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_TemplateNewProject", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_TemplateNotes {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_TemplateNotes", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_TemplateNotes2 {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_TemplateNotes2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectDetails_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectDetails_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupDetails_NewProjectGroup {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupDetails_NewProjectGroup", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupDetails_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupDetails_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupDetails_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupDetails_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupDetails_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupDetails_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupMembershipAdd_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupMembershipAdd_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupMembershipAdd_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupMembershipAdd_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupMembershipAdd_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupMembershipAdd_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroupMembershipAdd_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectGroupMembershipAdd_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroups_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroups_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroups_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectGroups_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectGroups_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectGroups_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembership {
            get {
                return ResourceManager.GetString("Admin_ProjectMembership", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembershipAdd_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProjectMembershipAdd_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembershipAdd_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectMembershipAdd_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembershipAdd_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectMembershipAdd_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembershipAdd_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectMembershipAdd_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembership_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectMembership_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembership_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectMembership_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectMembership_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectMembership_Title", resourceCulture);
            }
        }
        
        internal static string Admin_Projects {
            get {
                return ResourceManager.GetString("Admin_Projects", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplateCreate_BasedOnNotes {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplateCreate_BasedOnNotes", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplateCreate_ExistingTemplate {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplateCreate_ExistingTemplate", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplateCreate_NewTemplate {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplateCreate_NewTemplate", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplateCreate_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplateCreate_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplates_String1 {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplates_String1", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplates_String2 {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplates_String2", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplate_Edit_BackToList {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplate_Edit_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplate_Edit_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplate_Edit_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ProjectTemplate_Home_Title {
            get {
                return ResourceManager.GetString("Admin_ProjectTemplate_Home_Title", resourceCulture);
            }
        }
        
        internal static string Admin_Project_BackToHome {
            get {
                return ResourceManager.GetString("Admin_Project_BackToHome", resourceCulture);
            }
        }
        
        internal static string Admin_Project_Home_Title {
            get {
                return ResourceManager.GetString("Admin_Project_Home_Title", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseTypes_Intro {
            get {
                return ResourceManager.GetString("Admin_ReleaseTypes_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowDetails_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowStep_ReleaseCustomProperties {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowStep_ReleaseCustomProperties", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowStep_ReleaseCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowStep_ReleaseCustomPropertiesIntro", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowStep_ReleaseFields {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowStep_ReleaseFields", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowStep_ReleaseFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowStep_ReleaseFieldsIntro", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflows_Intro {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflows_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowTransition_CreatorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowTransition_CreatorExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_ReleaseWorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_ReleaseWorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails {
            get {
                return ResourceManager.GetString("Admin_ReportDetails", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_AddNewCustomSection {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_AddNewCustomSection", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_AddNewStandardSection {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_AddNewStandardSection", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_BackToList {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_BackToList", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_CustomSections {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_CustomSections", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_ReportDetails_StandardSections {
            get {
                return ResourceManager.GetString("Admin_ReportDetails_StandardSections", resourceCulture);
            }
        }
        
        internal static string Admin_Reporting {
            get {
                return ResourceManager.GetString("Admin_Reporting", resourceCulture);
            }
        }
        
        internal static string Admin_Reports {
            get {
                return ResourceManager.GetString("Admin_Reports", resourceCulture);
            }
        }
        
        internal static string Admin_Reports_AddNewGraph {
            get {
                return ResourceManager.GetString("Admin_Reports_AddNewGraph", resourceCulture);
            }
        }
        
        internal static string Admin_Reports_AddNewReport {
            get {
                return ResourceManager.GetString("Admin_Reports_AddNewReport", resourceCulture);
            }
        }
        
        internal static string Admin_Reports_Intro {
            get {
                return ResourceManager.GetString("Admin_Reports_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_Requirements {
            get {
                return ResourceManager.GetString("Admin_Requirements", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementTypes_Intro {
            get {
                return ResourceManager.GetString("Admin_RequirementTypes_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowDetails_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowStep_RequirementCustomProperties {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowStep_RequirementCustomProperties", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowStep_RequirementCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowStep_RequirementCustomPropertiesIntro", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowStep_RequirementFields {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowStep_RequirementFields", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowStep_RequirementFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowStep_RequirementFieldsIntro", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflows_Intro {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflows_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowTransition_AuthorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowTransition_AuthorExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_RequirementWorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_RequirementWorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowDetails_Intro {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowDetails_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowStep_RiskCustomProperties {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowStep_RiskCustomProperties", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowStep_RiskCustomPropertiesIntro {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowStep_RiskCustomPropertiesIntro", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowStep_RiskFields {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowStep_RiskFields", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowStep_RiskFieldsIntro {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowStep_RiskFieldsIntro", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflows_Intro {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflows_Intro", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflows_Intro1 {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflows_Intro1", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowTransition_AuthorExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowTransition_AuthorExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_RiskWorkflowTransition_OwnerExecuteLabel {
            get {
                return ResourceManager.GetString("Admin_RiskWorkflowTransition_OwnerExecuteLabel", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_ArtifactPermissions {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_ArtifactPermissions", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_OtherPermissions {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_OtherPermissions", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_Text1 {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_Text1", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_Text2 {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_Text2", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_Text3 {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_Text3", resourceCulture);
            }
        }
        
        internal static string Admin_RoleDetails_Text4 {
            get {
                return ResourceManager.GetString("Admin_RoleDetails_Text4", resourceCulture);
            }
        }
    }
}
