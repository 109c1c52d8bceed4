<%@ Page Language="C#" MasterPageFile="~/MasterPages/Login.master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Branonor.ElsaLix.Web.Login" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:LoginEx ID="LoginUser" runat="server">
        <LayoutTemplate>
            <asp:PlaceHolder ID="plcAdminMessage" runat="server" Visible="false">
                <div class="AdminMessage"><asp:Literal ID="ltrAdminMessage" runat="server" /></div>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="plcNotice" runat="server" Visible="false">
                <div class="Notice"><asp:Literal ID="ltrNotice" runat="server" /></div>
            </asp:PlaceHolder>
            <p><asp:Literal ID="ltrPleaseLogin" runat="server" Text="<%$ Resources:Main,Login_PleaseLogin %>" /></p>
            <div class="Failure"><asp:Literal ID="FailureText" runat="server" EnableViewState="false" /></div>
            <div>
                <asp:Label ID="lblUserName" runat="server" AssociatedControlID="UserName" Text="<%$ Resources:Main,Login_UserName %>" />
                <tstsc:TextBoxEx ID="UserName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="vldUserName" runat="server" ControlToValidate="UserName" ValidationGroup="LoginUser" Text="*" />
            </div>
            <div>
                <asp:Label ID="lblPassword" runat="server" AssociatedControlID="Password" Text="<%$ Resources:Main,Login_Password %>" />
                <asp:TextBox ID="Password" runat="server" TextMode="Password" MaxLength="128" />
                <asp:RequiredFieldValidator ID="vldPassword" runat="server" ControlToValidate="Password" ValidationGroup="LoginUser" Text="*" />
            </div>
            <div>
                <asp:CheckBox ID="RememberMe" runat="server" Text="<%$ Resources:Main,Login_KeepLoggedIn %>" />
            </div>
            <div>
                <asp:Button ID="LoginButton" runat="server" CommandName="Login" ValidationGroup="LoginUser" Text="<%$ Resources:Buttons,LogIn %>" />
            </div>
            <div>
                <asp:HyperLink ID="lnkForgotPassword" runat="server" NavigateUrl="~/EmailPassword.aspx" Text="<%$ Resources:Main,Login_ForgotPassword %>" />
            </div>
            <asp:PlaceHolder ID="plcNeedAccount" runat="server" Visible="false">
                <div><asp:Literal ID="ltrDontHaveAccount" runat="server" Text="<%$ Resources:Main,Login_DontHaveAccount %>" /></div>
            </asp:PlaceHolder>
        </LayoutTemplate>
    </tstsc:LoginEx>
</asp:Content>
