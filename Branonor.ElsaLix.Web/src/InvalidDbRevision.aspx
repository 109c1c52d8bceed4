<%@ Page Language="C#" MasterPageFile="~/MasterPages/Login.master" AutoEventWireup="true" CodeBehind="InvalidDbRevision.aspx.cs" Inherits="Branonor.ElsaLix.Web.InvalidDbRevision" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <p class="Failure"><asp:Literal ID="ltrMessage" runat="server" /></p>
    <asp:HyperLink ID="lnkLogin" runat="server" NavigateUrl="~/Login.aspx" Text="<%$ Resources:Buttons,Continue %>" />
</asp:Content>
