<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" Inherits="Branonor.ElsaLix.Web.PageBase" Title="ElsaLix" %>
<%@ Import Namespace="Branonor.ElsaLix.Business" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<%-- The system home page (UrlRoots.NavigationLinkEnum.SystemHome) that the start page leads to: the user's projects, and the message a page that turned the user away hands on --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        int userId = (int)System.Web.Security.Membership.GetUser().ProviderUserKey;
        rptProjects.DataSource = new ProjectManager().RetrieveForUser(userId);
        rptProjects.DataBind();
        if (Request.QueryString[GlobalFunctions.PARAMETER_ERROR_MESSAGE] != null)
        {
            lblMessage.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Request.QueryString[GlobalFunctions.PARAMETER_ERROR_MESSAGE]);
            lblMessage.Type = Branonor.ElsaLix.Web.ServerControls.MessageBox.MessageType.Error;
        }
    }
</script>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:MessageBox ID="lblMessage" runat="server" />
    <h2><%= Server.HtmlEncode(System.Web.Security.Membership.GetUser().UserName) %></h2>
    <ul class="Projects">
        <asp:Repeater ID="rptProjects" runat="server">
            <ItemTemplate>
                <li><a href="<%# ResolveUrl(UrlRoots.RetrieveURL(UrlRoots.NavigationLinkEnum.ProjectHome, (int)Eval("ProjectId"))) %>"><%# Server.HtmlEncode((string)Eval("Name")) %></a></li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
</asp:Content>
