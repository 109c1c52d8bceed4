<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="MembershipAdd.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration.Program.MembershipAdd" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <h2>
        <asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Main,Admin_ProjectGroupMembershipAdd_Title %>" />
        <tstsc:LabelEx ID="lblProjectGroupName" runat="server" />
    </h2>
    <div>
        <tstsc:HyperLinkEx ID="lnkBackToProjectGroupMembership" runat="server" Text="<%$ Resources:Main,Admin_ProjectGroupMembershipAdd_BackToList %>" />
    </div>
    <p>
        <asp:Localize ID="Localize2" runat="server" Text="<%$ Resources:Main,Admin_ProjectGroupMembershipAdd_String1 %>" />
        <asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,Admin_ProjectGroupMembershipAdd_String2 %>" />
    </p>
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <asp:ValidationSummary ID="ValidationSummary" runat="server" CssClass="ValidationMessage" />
    <div class="Toolbar">
        <tstsc:DropMenu ID="btnAdd" runat="server" Text="<%$ Resources:Buttons,Add %>" />
        <tstsc:DropMenu ID="btnCancel" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,Cancel %>" />
        <tstsc:DropMenu ID="btnFilter" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,Filter %>" />
        <tstsc:DropMenu ID="btnClearFilters" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,ClearFilter %>" />
    </div>
    <tstsc:GridViewEx ID="grdUserManagement" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="DataGrid">
        <Columns>
            <tstsc:FilterSortFieldEx DataField="FullName" SortExpression="Profile.FirstName" HeaderText="<%$ Resources:Fields,Name %>" HtmlEncode="true" />
            <tstsc:FilterSortFieldEx DataField="UserName" SortExpression="UserName" HeaderText="<%$ Resources:Fields,UserName %>" HtmlEncode="true" />
            <asp:TemplateField HeaderText="<%$ Resources:Fields,Department %>">
                <ItemTemplate><%# Server.HtmlEncode((string)Eval("Profile.Department")) %></ItemTemplate>
            </asp:TemplateField>
            <tstsc:FilterSortFieldEx DataField="EmailAddress" SortExpression="EmailAddress" HeaderText="<%$ Resources:Fields,EmailAddress %>" HtmlEncode="true" />
            <tstsc:FilterSortFieldEx DataField="UserId" SortExpression="UserId" HeaderText="<%$ Resources:Fields,ID %>" />
            <asp:TemplateField HeaderText="<%$ Resources:Fields,ProjectGroupRole %>">
                <ItemTemplate>
                    <tstsc:DropDownListEx ID="ddlProjectGroupRole" runat="server" NoValueItem="true" NoValueItemText="--"
                        MetaData='<%# Eval("UserId") %>' DataSource="<%# projectGroupRoles %>" DataTextField="Name" DataValueField="ProjectGroupRoleId" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </tstsc:GridViewEx>
</asp:Content>
