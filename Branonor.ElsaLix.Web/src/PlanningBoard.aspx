<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="PlanningBoard.aspx.cs" Inherits="Branonor.ElsaLix.Web.PlanningBoard" %>
<asp:Content ID="cntHead" ContentPlaceHolderID="cplHead" runat="server">
    <tstsc:ThemeStylePlaceHolder ID="themeStylePlaceHolder" runat="server" />
</asp:Content>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
    <tstsc:MessageBox ID="lblMessage" runat="server" />
    <div class="Toolbar">
        <tstsc:LabelEx ID="ddlSelectReleaseLabel" runat="server" AssociatedControlID="ddlSelectRelease" Text="<%$ Resources:Fields,Release %>" />:
        <tstsc:UnityDropDownHierarchy ID="ddlSelectRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId"
            NoValueItem="true" NoValueItemText="<%$ Resources:Main,PlanningBoard_ProductBacklog %>" AutoPostBack="true" OnSelectedIndexChanged="BoardOption_Changed" />
        <tstsc:HyperLinkEx ID="imgRefresh" runat="server" NavigateUrl="javascript:void(0)" Text="<%$ Resources:Buttons,Refresh %>" />
        <tstsc:LabelEx ID="ddlGroupByLabel" runat="server" AssociatedControlID="ddlGroupBy" Text="<%$ Resources:Main,PlanningBoard_GroupBy %>" />:
        <tstsc:UnityDropDownListEx ID="ddlGroupBy" runat="server" DataTextField="Name" DataValueField="Id" AutoPostBack="true" OnSelectedIndexChanged="BoardOption_Changed" />
        <tstsc:CheckBoxEx ID="chkIncludeDetails" runat="server" Text="<%$ Resources:Main,PlanningBoard_IncludeDetails %>" AutoPostBack="true" OnCheckedChanged="BoardOption_Changed" />
        <tstsc:CheckBoxEx ID="chkIncludeIncidents" runat="server" Text="<%$ Resources:Main,IterationPlan_IncludeIncidents %>" AutoPostBack="true" OnCheckedChanged="BoardOption_Changed" />
        <tstsc:CheckBoxEx ID="chkIncludeTasks" runat="server" Text="<%$ Resources:Main,IterationPlan_IncludeTasks %>" AutoPostBack="true" OnCheckedChanged="BoardOption_Changed" />
        <tstsc:CheckBoxEx ID="chkIncludeTestCases" runat="server" Text="<%$ Resources:Main,IterationPlan_IncludeTestCases %>" AutoPostBack="true" OnCheckedChanged="BoardOption_Changed" />
    </div>
    <tstsc:PlanningBoard ID="ajxPlanningBoard" runat="server" />
    <asp:Button ID="btnEnterCatch" runat="server" />
    <div id="dlgNewRequirement" class="DialogBoxPanel">
        <tstsc:MessageBox ID="lblMessage2" runat="server" />
        <div>
            <tstsc:LabelEx ID="txtRequirementNameLabel" runat="server" AssociatedControlID="txtRequirementName" Text="<%$ Resources:Fields,Name %>" />:
            <tstsc:UnityTextBoxEx ID="txtRequirementName" runat="server" MaxLength="255" />
        </div>
        <div>
            <tstsc:LabelEx ID="txtDescriptionLabel" runat="server" AssociatedControlID="txtDescription" Text="<%$ Resources:Fields,Description %>" />:
            <tstsc:RichTextBoxJ ID="txtDescription" runat="server" />
        </div>
        <div>
            <tstsc:LabelEx ID="ddlStatusLabel" runat="server" Text="<%$ Resources:Fields,RequirementStatusId %>" />:
            <tstsc:LabelEx ID="lblRequirementStatusValue" runat="server" />
        </div>
        <div>
            <tstsc:LabelEx ID="ddlTypeLabel" runat="server" AssociatedControlID="ddlType" Text="<%$ Resources:Fields,Type %>" />:
            <tstsc:UnityDropDownListEx ID="ddlType" runat="server" DataTextField="Name" DataValueField="RequirementTypeId" />
        </div>
        <div>
            <tstsc:LabelEx ID="ddlReleaseLabel" runat="server" AssociatedControlID="ddlRelease" Text="<%$ Resources:Fields,Release %>" />:
            <tstsc:UnityDropDownHierarchy ID="ddlRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId" NoValueItem="true" />
        </div>
        <div id="customFieldsUsers" runat="server">
            <tstsc:LabelEx ID="ddlAuthorLabel" runat="server" AssociatedControlID="ddlAuthor" Text="<%$ Resources:Fields,AuthorId %>" />:
            <tstsc:UnityDropDownUserList ID="ddlAuthor" runat="server" DataTextField="FullName" DataValueField="UserId" />
            <tstsc:LabelEx ID="ddlOwnerLabel" runat="server" AssociatedControlID="ddlOwner" Text="<%$ Resources:Fields,OwnerId %>" />:
            <tstsc:UnityDropDownUserList ID="ddlOwner" runat="server" DataTextField="FullName" DataValueField="UserId" NoValueItem="true" />
        </div>
        <div id="customFieldsDefault" runat="server">
            <tstsc:LabelEx ID="ddlImportanceLabel" runat="server" AssociatedControlID="ddlImportance" Text="<%$ Resources:Fields,ImportanceId %>" />:
            <tstsc:UnityDropDownListEx ID="ddlImportance" runat="server" DataTextField="Name" DataValueField="ImportanceId" NoValueItem="true" />
            <tstsc:LabelEx ID="ddlComponentLabel" runat="server" AssociatedControlID="ddlComponent" Text="<%$ Resources:Fields,ComponentId %>" />:
            <tstsc:UnityDropDownListEx ID="ddlComponent" runat="server" DataTextField="Name" DataValueField="ComponentId" NoValueItem="true" />
        </div>
        <div id="customFieldsDates" runat="server">
            <tstsc:LabelEx ID="txtPlannedEffortLabel" runat="server" AssociatedControlID="txtEstimatePoints" Text="<%$ Resources:Fields,EstimatePoints %>" />:
            <tstsc:UnityTextBoxEx ID="txtEstimatePoints" runat="server" MaxLength="9" />
            <tstsc:LabelEx ID="lblEstimatedEffort" runat="server" />
        </div>
        <div id="customFieldsRichText" runat="server"></div>
        <tstsc:ButtonEx ID="btnCreateRequirement" runat="server" Text="<%$ Resources:Buttons,Save %>" OnClick="btnCreateRequirement_Click" />
    </div>
    <tstsc:AjaxFormManager ID="ajxFormManager" runat="server" />
</asp:Content>
