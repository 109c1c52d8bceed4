<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="RequirementsList.aspx.cs" Inherits="Branonor.ElsaLix.Web.RequirementsList" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<%@ Import Namespace="Branonor.ElsaLix.Web.Classes" %>
<%@ Register TagPrefix="tstuc" TagName="QuickFilterPanel" Src="~/UserControls/QuickFilterPanel.ascx" %>
<asp:Content ID="cntHead" ContentPlaceHolderID="cplHead" runat="server">
</asp:Content>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
    <div class="Sidebar">
        <tstsc:SidebarPanel ID="pnlQuickFilters" runat="server" HeaderCaption="<%$ Resources:Dialogs,SidebarPanel_QuickFilters %>">
            <tstuc:QuickFilterPanel ID="ucQuickFilterPanel" runat="server" ArtifactType="Requirement" />
        </tstsc:SidebarPanel>
        <tstsc:SidebarPanel ID="pnlCharts" runat="server" HeaderCaption="<%$ Resources:Dialogs,SidebarPanel_Charts %>" />
    </div>
    <div class="MainPanel">
        <h2><asp:Localize runat="server" Text="<%$ Resources:Main,SiteMap_Requirements %>" /></h2>
        <asp:PlaceHolder ID="plcListBoardSelector" runat="server">
            <div class="ListBoardSelector">
                <tstsc:HyperLinkEx ID="lnkListView" runat="server" Text="<%$ Resources:Main,Global_List %>"
                    NavigateUrl="<%# UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.RequirementsList, ProjectId) %>" />
            </div>
        </asp:PlaceHolder>
        <div class="Toolbar">
            <tstsc:DropMenu ID="btnInsert" runat="server" Text="<%$ Resources:Buttons,Insert %>" />
            <tstsc:DropMenu ID="btnDelete" runat="server" Text="<%$ Resources:Buttons,Delete %>" />
            <tstsc:DropMenu ID="btnRefresh" runat="server" Text="<%$ Resources:Buttons,Refresh %>" />
            <tstsc:DropMenu ID="btnFilters" runat="server" Text="<%$ Resources:Buttons,Filter %>" />
            <tstsc:DropMenu ID="btnCLone" runat="server" Text="<%$ Resources:Buttons,Clone %>" />
            <tstsc:DropMenu ID="btnEdit" runat="server" Text="<%$ Resources:Buttons,Edit %>" />
            <tstsc:DropMenu ID="btnTools" runat="server" Text="<%$ Resources:Buttons,Tools %>" />
            <tstsc:DropDownListEx ID="ddlShowHideColumns" runat="server" DataTextField="Value" DataValueField="Key"
                NoValueItem="true" NoValueItemText="<%$ Resources:Dialogs,Global_ShowHideColumns %>" AutoPostBack="true" OnSelectedIndexChanged="ddlShowHideColumns_SelectedIndexChanged" />
        </div>
        <div class="ListInfo">
            <asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Main,Global_Displaying %>" />
            <asp:Label ID="lblVisibleCount" runat="server" />
            <asp:Localize ID="Localize2" runat="server" Text="<%$ Resources:Main,Global_OutOf %>" />
            <asp:Label ID="lblTotalCount" runat="server" />
            <asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,Global_Items %>" />
            <tstsc:LabelEx ID="lblFilterInfo" runat="server" />
        </div>
        <tstsc:MessageBox ID="divMessage" runat="server" />
        <tstsc:SortedGrid ID="grdRequirementsList" runat="server" AutoLoad="true" WebServiceClass="Branonor.ElsaLix.Web.Services.Ajax.RequirementsService" />
        <asp:Button ID="btnEnterCatch" runat="server" />
    </div>
</asp:Content>
