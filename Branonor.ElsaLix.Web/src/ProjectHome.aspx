<%@ Page Language="C#" MasterPageFile="~/MasterPages/Dashboard.master" AutoEventWireup="true" CodeBehind="ProjectHome.aspx.cs" Inherits="Branonor.ElsaLix.Web.ProjectHome3" %>
<%@ Register TagPrefix="wp" Namespace="System.Web.UI.WebControls.WebParts" Assembly="Branonor.ElsaLix.Stubs" %>
<%@ Register TagPrefix="tstuc" TagName="ProjectOverview" Src="~/UserControls/WebParts/ProjectHome/ProjectOverview.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="ActivityFeed" Src="~/UserControls/WebParts/ProjectHome/ActivityFeed.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="ReleaseTaskProgress" Src="~/UserControls/WebParts/ProjectHome/ReleaseTaskProgress.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RequirementGraphs" Src="~/UserControls/WebParts/ProjectHome/RequirementGraphs.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="TasksLateFinishing" Src="~/UserControls/WebParts/ProjectHome/TasksLateFinishing.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="TaskGraphs" Src="~/UserControls/WebParts/ProjectHome/TaskGraphs.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="TasksLateStarting" Src="~/UserControls/WebParts/ProjectHome/TasksLateStarting.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="OpenIssues" Src="~/UserControls/WebParts/ProjectHome/OpenIssues.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RecentBuilds" Src="~/UserControls/WebParts/ProjectHome/RecentBuilds.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="SourceCodeCommits" Src="~/UserControls/WebParts/ProjectHome/SourceCodeCommits.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="IncidentSummary" Src="~/UserControls/WebParts/ProjectHome/IncidentSummary.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="IncidentOpenCount" Src="~/UserControls/WebParts/ProjectHome/IncidentOpenCount.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RequirementsSummary" Src="~/UserControls/WebParts/ProjectHome/RequirementsSummary.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RequirementIncidentCount" Src="~/UserControls/WebParts/ProjectHome/RequirementIncidentCount.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="IncidentAging" Src="~/UserControls/WebParts/ProjectHome/IncidentAging.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RequirementsCoverageNew" Src="~/UserControls/WebParts/ProjectHome/RequirementsCoverageNew.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="OpenRisks" Src="~/UserControls/WebParts/ProjectHome/OpenRisks.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="TestExecutionStatus" Src="~/UserControls/WebParts/ProjectHome/TestExecutionStatus.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="ReleaseTestSummary" Src="~/UserControls/WebParts/ProjectHome/ReleaseTestSummary.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="TestSetStatus" Src="~/UserControls/WebParts/ProjectHome/TestSetStatus.ascx" %>
<%@ Register TagPrefix="tstuc" TagName="RisksSummary" Src="~/UserControls/WebParts/ProjectHome/RisksSummary.ascx" %>
<asp:Content ID="cntHead" ContentPlaceHolderID="cplHead" runat="server">
</asp:Content>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
    <div class="DashboardHeader">
        <h2>
            <asp:Label ID="lblProjectName" runat="server" />
            <asp:Label ID="lblProjectId" runat="server" CssClass="ArtifactId" />
        </h2>
        <div class="DashboardViews">
            <tstsc:HyperLinkEx ID="lnkGeneral" runat="server" Text="<%$ Resources:Main,Global_Home %>" />
            <tstsc:HyperLinkEx ID="lnkDevelopment" runat="server" Text="<%$ Resources:Main,ProjectHome_ForDevelopment %>" />
            <tstsc:HyperLinkEx ID="lnkTesting" runat="server" Text="<%$ Resources:Main,ProjectHome_ForTesting %>" />
        </div>
        <div class="Toolbar">
            <tstsc:UnityDropDownHierarchy ID="ddlSelectRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId"
                NoValueItem="true" AutoPostBack="true" />
            <tstsc:LinkButtonEx ID="btnBrowseView" runat="server" Text="<%$ Resources:Main,ProjectHome_ReturntoNormalView %>" />
            <tstsc:LinkButtonEx ID="btnDesignView" runat="server" Text="<%$ Resources:Main,ProjectHome_ModifyLayoutSettings %>" />
            <tstsc:LinkButtonEx ID="btnCustomize" runat="server" Text="<%$ Resources:Main,ProjectHome_AddItems %>" />
        </div>
    </div>
    <tstsc:MessageBox ID="lblMessage" runat="server" />
    <tstsc:WebPartManagerEx ID="prtManager" runat="server" OnInit="prtManager_Init" OnAuthorizeWebPart="prtManager_AuthorizeWebPart" />
    <tstsc:UpdatePanelEx ID="ajaxWebParts" runat="server">
        <ContentTemplate>
            <wp:CatalogZone ID="prtCatalogZone" runat="server">
                <ZoneTemplate>
                    <wp:PageCatalogPart ID="prtPageCatalog" runat="server" />
                    <wp:DeclarativeCatalogPart ID="prtDeclarativeCatalog" runat="server">
                        <WebPartsTemplate>
                            <tstuc:RequirementsCoverageNew ID="ucRequirementsCoverageNew" runat="server" Title="<%$ Resources:Main,ProjectHome_RequirementsCoverage %>" />
                            <tstuc:OpenRisks ID="ucOpenRisks" runat="server" Title="<%$ Resources:Main,ProjectHome_TopOpenRisks %>" />
                            <tstuc:TestExecutionStatus ID="ucTestExecutionStatus" runat="server" Title="<%$ Resources:Main,ProjectHome_TestExecutionStatus %>" />
                            <tstuc:ReleaseTestSummary ID="ucReleaseTestSummary" runat="server" Title="<%$ Resources:Main,ProjectHome_ReleaseTestSummary %>" />
                            <tstuc:TestSetStatus ID="ucTestSetStatus" runat="server" Title="<%$ Resources:Main,ProjectHome_TestSetStatus %>" />
                            <tstuc:RisksSummary ID="ucRisksSummary" runat="server" Title="<%$ Resources:Main,ProjectHome_RiskSummary %>" />
                        </WebPartsTemplate>
                    </wp:DeclarativeCatalogPart>
                </ZoneTemplate>
            </wp:CatalogZone>
            <wp:EditorZone ID="prtEditorZone" runat="server">
                <ZoneTemplate>
                    <wp:PropertyGridEditorPart ID="prtPropertyGridEditor" runat="server" />
                </ZoneTemplate>
            </wp:EditorZone>
            <div class="DashboardZones">
                <tstsc:WebPartZoneEx ID="prtLeftZone" runat="server">
                    <ZoneTemplate>
                        <tstuc:ProjectOverview ID="ucProjectOverview" runat="server" Title="<%$ Resources:Main,ProjectHome_ProjectOverview %>" />
                        <tstuc:ActivityFeed ID="ucActivityFeed" runat="server" Title="<%$ Resources:Main,ProjectHome_ActivityStream %>" />
                        <tstuc:ReleaseTaskProgress ID="ucReleaseTaskProgress" runat="server" Title="<%$ Resources:Main,ProjectHome_ReleaseTaskProgress %>" />
                        <tstuc:RequirementGraphs ID="ucRequirementGraphs" runat="server" Title="<%$ Resources:Fields,Requirement %>" />
                        <tstuc:TasksLateFinishing ID="ucTasksLateFinishing" runat="server" Title="<%$ Resources:Main,ProjectHome_LateFinishingTasks %>" />
                        <tstuc:TaskGraphs ID="ucTaskReports" runat="server" Title="<%$ Resources:Fields,Tasks %>" />
                        <tstuc:TasksLateStarting ID="ucTasksLateStarting" runat="server" Title="<%$ Resources:Main,ProjectHome_LateStartingTasks %>" />
                    </ZoneTemplate>
                </tstsc:WebPartZoneEx>
                <tstsc:WebPartZoneEx ID="prtRightZone" runat="server">
                    <ZoneTemplate>
                        <tstuc:OpenIssues ID="ucOpenIssues" runat="server" Title="<%$ Resources:Main,ProjectHome_TopOpenIssues %>" />
                        <tstuc:RecentBuilds ID="ucRecentBuilds" runat="server" Title="<%$ Resources:Main,ProjectHome_RecentBuilds %>" />
                        <tstuc:SourceCodeCommits ID="ucSourceCodeCommits" runat="server" Title="<%$ Resources:Main,ProjectHome_SourceCodeCommits %>" />
                        <tstuc:IncidentSummary ID="ucIncidentSummary" runat="server" Title="<%$ Resources:Main,ProjectHome_IncidentSummary %>" />
                        <tstuc:IncidentOpenCount ID="ucIncidentOpenCount" runat="server" Title="<%$ Resources:Main,ProjectHome_IncidentOpenCount %>" />
                        <tstuc:RequirementsSummary ID="ucRequirementsSummary" runat="server" Title="<%$ Resources:Main,ProjectHome_RequirementsSummary %>" />
                        <tstuc:RequirementIncidentCount ID="ucRequirementIncidentCount" runat="server" Title="<%$ Resources:Main,ProjectHome_RequirementIncidentCount %>" />
                        <tstuc:IncidentAging ID="ucIncidentAging" runat="server" Title="<%$ Resources:Main,ProjectHome_IncidentAging %>" />
                    </ZoneTemplate>
                </tstsc:WebPartZoneEx>
            </div>
        </ContentTemplate>
    </tstsc:UpdatePanelEx>
</asp:Content>
