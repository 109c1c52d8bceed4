<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RequirementIncidentCount.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RequirementIncidentCount" %>
<tstsc:GridViewEx ID="grdRequirementIncidentCount" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="RequirementId" HeaderText="<%$ Resources:Fields,ID %>" HtmlEncode="true" />
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" />
    </Columns>
</tstsc:GridViewEx>
