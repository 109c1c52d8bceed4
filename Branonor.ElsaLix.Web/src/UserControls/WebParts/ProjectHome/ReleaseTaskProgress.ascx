<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ReleaseTaskProgress.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ReleaseTaskProgress" %>
<tstsc:GridViewEx ID="grdReleaseTaskProgress" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Release %>" HtmlEncode="true" />
        <asp:BoundField DataField="Count" HeaderText="<%$ Resources:Fields,Tasks %>" />
        <asp:BoundField DataField="LateStarting" HeaderText="<%$ Resources:Main,ProjectHome_LateStartingTasks %>" />
        <asp:BoundField DataField="LateFinishing" HeaderText="<%$ Resources:Main,ProjectHome_LateFinishingTasks %>" />
    </Columns>
</tstsc:GridViewEx>
