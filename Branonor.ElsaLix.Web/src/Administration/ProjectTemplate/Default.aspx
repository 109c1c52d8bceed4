<%@ Page Language="C#" AutoEventWireup="true" %>
<%-- The home of a template's administration (UrlRoots.RetrieveTemplateAdminUrl(projectTemplateId, "Default")): the administration home, with the address's values --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Server.Transfer("~/Administration/Default.aspx");
    }
</script>
