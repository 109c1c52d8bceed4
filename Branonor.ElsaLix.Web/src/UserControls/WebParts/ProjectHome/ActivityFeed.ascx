<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ActivityFeed.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ActivityFeed" %>
<tstsc:GridViewEx ID="grdActivityFeed" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="ChangeDate" HeaderText="<%$ Resources:Fields,Date %>" DataFormatString="{0:d-MMM-yyyy HH:mm}" />
        <asp:BoundField DataField="ArtifactDesc" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
    </Columns>
</tstsc:GridViewEx>
