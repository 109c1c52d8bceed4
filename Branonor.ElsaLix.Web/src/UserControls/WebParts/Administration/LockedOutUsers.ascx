<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LockedOutUsers.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.Administration.LockedOutUsers" %>
<tstsc:GridViewEx ID="grdUserManagement" runat="server" AutoGenerateColumns="false" CssClass="DataGrid">
    <Columns>
        <asp:HyperLinkField DataTextField="UserName" DataNavigateUrlFields="UserId" DataNavigateUrlFormatString="~/Administration/UserDetailsEdit.aspx?userId={0}" HeaderText="<%$ Resources:Fields,UserName %>" />
        <asp:BoundField DataField="FullName" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
        <asp:BoundField DataField="LastLockoutDate" HeaderText="<%$ Resources:Fields,LockedOut %>" DataFormatString="{0:d-MMM-yyyy HH:mm}" />
    </Columns>
</tstsc:GridViewEx>
