<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TasksLateFinishing.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.TasksLateFinishing" %>
<tstsc:GridViewEx ID="grdTasksLateFinishing" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="TaskId" HeaderText="<%$ Resources:Fields,ID %>" HtmlEncode="true" />
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="OwnerName" HeaderText="<%$ Resources:Fields,Owner %>" HtmlEncode="true" />
        <asp:BoundField DataField="StartDate" HeaderText="<%$ Resources:Fields,StartDate %>" DataFormatString="{0:d-MMM-yyyy}" />
        <asp:BoundField DataField="EndDate" HeaderText="<%$ Resources:Fields,EndDate %>" DataFormatString="{0:d-MMM-yyyy}" />
    </Columns>
</tstsc:GridViewEx>
