<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="OpenRisks.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.OpenRisks" %>
<tstsc:GridViewEx ID="grdOpenRisks" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="RiskId" HeaderText="<%$ Resources:Fields,ID %>" HtmlEncode="true" />
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="Status" HeaderText="<%$ Resources:Fields,Status %>" HtmlEncode="true" />
        <asp:BoundField DataField="CreationDate" HeaderText="<%$ Resources:Fields,CreationDate %>" DataFormatString="{0:d-MMM-yyyy}" />
    </Columns>
</tstsc:GridViewEx>
