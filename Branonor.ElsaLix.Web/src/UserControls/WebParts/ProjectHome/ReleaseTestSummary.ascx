<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ReleaseTestSummary.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ReleaseTestSummary" %>
<tstsc:GridViewEx ID="grdReleaseTestSummary" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Release %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" />
    </Columns>
</tstsc:GridViewEx>
