<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration._Default" %>
<%@ Register TagPrefix="tstuc" TagName="LockedOutUsers" Src="~/UserControls/WebParts/Administration/LockedOutUsers.ascx" %>
<%@ Import Namespace="Branonor.ElsaLix.Business" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <tstsc:WebPartManagerEx ID="prtManager" runat="server" />
    <tstsc:WebPartZoneEx ID="prtZone" runat="server">
        <ZoneTemplate>
            <tstuc:LockedOutUsers ID="ucLockedOutUsers" runat="server" Title="<%$ Resources:Main,Admin_LockedOutUsers %>" />
        </ZoneTemplate>
    </tstsc:WebPartZoneEx>
    <ul>
        <li><a href="<%= ResolveUrl("~/Administration/TestingSettings.aspx") %>"><asp:Localize ID="locTestingSettings" runat="server" Text="<%$ Resources:Main,TestingSettings_Title %>" /></a></li>
    </ul>
    <h3><asp:Localize ID="locTemplates" runat="server" Text="<%$ Resources:Main,Admin_ViewEditProjectTemplates %>" /></h3>
    <asp:Repeater ID="rptTemplates" runat="server">
        <ItemTemplate>
            <h4><%# Server.HtmlEncode((string)Eval("Name")) %></h4>
            <ul>
                <li><a href="<%# ResolveUrl(UrlRoots.RetrieveTemplateAdminUrl((int)Eval("ProjectTemplateId"), "TaskWorkflows")) %>"><asp:Localize ID="locTaskWorkflows" runat="server" Text="<%$ Resources:Main,Admin_EditTaskWorkflows_Title %>" /></a></li>
                <asp:Repeater ID="rptReleaseWorkflows" runat="server" DataSource='<%# new ReleaseWorkflowManager().Workflow_Retrieve((int)Eval("ProjectTemplateId"), false) %>'>
                    <ItemTemplate>
                        <li><a href="<%# ResolveUrl(UrlRoots.RetrieveTemplateAdminUrl((int)Eval("ProjectTemplateId"), "ReleaseWorkflowDetails")) + "?workflowId=" + Eval("ReleaseWorkflowId") %>"><asp:Localize ID="locReleaseWorkflow" runat="server" Text="<%$ Resources:Main,Admin_EditReleaseWorkflows_Title %>" />: <%# Server.HtmlEncode((string)Eval("Name")) %></a></li>
                    </ItemTemplate>
                </asp:Repeater>
                <asp:Repeater ID="rptRiskWorkflows" runat="server" DataSource='<%# new RiskWorkflowManager().Workflow_Retrieve((int)Eval("ProjectTemplateId"), false) %>'>
                    <ItemTemplate>
                        <li><a href="<%# ResolveUrl(UrlRoots.RetrieveTemplateAdminUrl((int)Eval("ProjectTemplateId"), "RiskWorkflowDetails")) + "?workflowId=" + Eval("RiskWorkflowId") %>"><asp:Localize ID="locRiskWorkflow" runat="server" Text="<%$ Resources:Main,Admin_EditRiskWorkflows_Title %>" />: <%# Server.HtmlEncode((string)Eval("Name")) %></a></li>
                    </ItemTemplate>
                </asp:Repeater>
                <asp:Repeater ID="rptDocumentWorkflows" runat="server" DataSource='<%# new DocumentWorkflowManager().Workflow_Retrieve((int)Eval("ProjectTemplateId"), false) %>'>
                    <ItemTemplate>
                        <li><asp:Localize ID="locDocumentWorkflow" runat="server" Text="<%$ Resources:Main,Admin_EditDocumentWorkflows_Title %>" />: <%# Server.HtmlEncode((string)Eval("Name")) %>
                            <ul>
                                <asp:Repeater ID="rptDocumentTransitions" runat="server" DataSource='<%# new DocumentWorkflowManager().Workflow_RetrieveById((int)Eval("DocumentWorkflowId"), true).Transitions %>'>
                                    <ItemTemplate>
                                        <li><a href="<%# ResolveUrl(UrlRoots.RetrieveTemplateAdminUrl((int)DataBinder.Eval(Container.Parent.Parent, "DataItem.ProjectTemplateId"), "DocumentWorkflowTransition")) + "?workflowId=" + Eval("DocumentWorkflowId") + "&amp;workflowTransitionId=" + Eval("WorkflowTransitionId") %>"><%# Server.HtmlEncode((string)Eval("Name")) %></a></li>
                                    </ItemTemplate>
                                </asp:Repeater>
                            </ul>
                        </li>
                    </ItemTemplate>
                </asp:Repeater>
            </ul>
        </ItemTemplate>
    </asp:Repeater>
    <h3><asp:Localize ID="locPrograms" runat="server" Text="<%$ Resources:Main,Admin_ViewEditPrograms %>" /></h3>
    <ul>
        <asp:Repeater ID="rptPrograms" runat="server">
            <ItemTemplate>
                <li><%# Server.HtmlEncode((string)Eval("Name")) %>: <a href="<%# ResolveUrl(UrlRoots.RetrieveGroupAdminUrl((int)Eval("ProjectGroupId"), "MembershipAdd")) %>"><asp:Localize ID="locMembershipAdd" runat="server" Text="<%$ Resources:Main,Admin_ProjectGroupMembershipAdd_Title %>" /></a></li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
</asp:Content>
