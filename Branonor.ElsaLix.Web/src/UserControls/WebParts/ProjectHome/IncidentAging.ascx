<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="IncidentAging.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.IncidentAging" %>
<tstsc:GridViewEx ID="grdIncidentAging" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,CreationDate %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="#" />
    </Columns>
</tstsc:GridViewEx>
