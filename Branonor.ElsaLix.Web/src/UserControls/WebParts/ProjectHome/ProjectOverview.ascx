<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ProjectOverview.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ProjectOverview" %>
<tstsc:LabelEx ID="lblProjectDescription" runat="server" />
<tstsc:GridViewEx ID="grdProjectOverview" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" HtmlEncode="true" />
    </Columns>
</tstsc:GridViewEx>
