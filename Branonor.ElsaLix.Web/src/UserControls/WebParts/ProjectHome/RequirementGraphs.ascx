<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RequirementGraphs.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RequirementGraphs" %>
<tstsc:GridViewEx ID="grdRequirementGraphs" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Type %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" />
    </Columns>
</tstsc:GridViewEx>
