<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" Inherits="Branonor.ElsaLix.Web.PageBase" %>
<%@ Register TagPrefix="tstuc" TagName="RecentBuilds" Src="~/UserControls/WebParts/ProjectGroupHome/RecentBuilds.ascx" %>
<%-- The program home (UrlRoots.NavigationLinkEnum.ProjectGroupHome, ~/pg/{projectGroupId}.aspx): the recent builds of the program's projects --%>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:WebPartManagerEx ID="prtManager" runat="server" />
    <tstsc:WebPartZoneEx ID="prtZone" runat="server">
        <ZoneTemplate>
            <tstuc:RecentBuilds ID="ucRecentBuilds" runat="server" Title="<%$ Resources:Main,ProjectHome_RecentBuilds %>" />
        </ZoneTemplate>
    </tstsc:WebPartZoneEx>
</asp:Content>
