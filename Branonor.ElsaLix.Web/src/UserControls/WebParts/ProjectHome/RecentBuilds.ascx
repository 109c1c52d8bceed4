<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RecentBuilds.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RecentBuilds" %>
<tstsc:GridViewEx ID="grdRecentBuilds" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="ReleaseVersionNumber" HeaderText="<%$ Resources:Fields,Release %>" HtmlEncode="true" />
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="BuildStatusName" HeaderText="<%$ Resources:Fields,Status %>" HtmlEncode="true" />
        <asp:BoundField DataField="LastUpdateDate" HeaderText="<%$ Resources:Fields,LastUpdateDate %>" DataFormatString="{0:d-MMM-yyyy HH:mm}" />
    </Columns>
</tstsc:GridViewEx>
