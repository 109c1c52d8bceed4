<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TestExecutionStatus.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.TestExecutionStatus" %>
<tstsc:GridViewEx ID="grdTestExecutionStatus" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Status %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" />
    </Columns>
</tstsc:GridViewEx>
