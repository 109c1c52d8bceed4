<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="OpenIssues.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.OpenIssues" %>
<tstsc:GridViewEx ID="grdOpenIssues" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="IncidentId" HeaderText="<%$ Resources:Fields,ID %>" HtmlEncode="true" />
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="PriorityName" HeaderText="<%$ Resources:Fields,Priority %>" HtmlEncode="true" />
        <asp:BoundField DataField="SeverityName" HeaderText="<%$ Resources:Fields,Severity %>" HtmlEncode="true" />
        <asp:BoundField DataField="IncidentStatusName" HeaderText="<%$ Resources:Fields,Status %>" HtmlEncode="true" />
        <asp:BoundField DataField="OwnerName" HeaderText="<%$ Resources:Fields,Owner %>" HtmlEncode="true" />
    </Columns>
</tstsc:GridViewEx>
