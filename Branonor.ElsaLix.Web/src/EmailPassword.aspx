<%@ Page Language="C#" MasterPageFile="~/MasterPages/Login.master" AutoEventWireup="true" CodeBehind="EmailPassword.aspx.cs" Inherits="Branonor.ElsaLix.Web.EmailPassword" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <asp:ValidationSummary ID="PasswordRecoveryValidationSummary" runat="server" ValidationGroup="PasswordRecovery" />
    <tstsc:PasswordRecoveryEx ID="PasswordRecovery" runat="server" SuccessPageUrl="">
        <UserNameTemplate>
            <p><asp:Literal ID="ltrEnterUserName" runat="server" Text="<%$ Resources:Main,Login_EnterUserNamePassword %>" /></p>
            <div class="Failure"><asp:Literal ID="FailureText" runat="server" EnableViewState="false" /></div>
            <div>
                <asp:Label ID="lblUserName" runat="server" AssociatedControlID="UserName" Text="<%$ Resources:Main,Login_UserName %>" />
                <asp:TextBox ID="UserName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="vldUserName" runat="server" ControlToValidate="UserName" ValidationGroup="PasswordRecovery" Text="*" />
            </div>
            <div>
                <asp:Button ID="SubmitButton" runat="server" CommandName="Submit" ValidationGroup="PasswordRecovery" Text="<%$ Resources:Buttons,Send %>" />
                <asp:Button ID="btnCancel" runat="server" CausesValidation="false" OnClick="btnCancel_Click" Text="<%$ Resources:Buttons,Cancel %>" />
            </div>
        </UserNameTemplate>
        <QuestionTemplate>
            <div class="Failure"><asp:Literal ID="FailureText" runat="server" EnableViewState="false" /></div>
            <div><asp:Literal ID="Question" runat="server" /></div>
            <div>
                <asp:TextBox ID="Answer" runat="server" />
                <asp:RequiredFieldValidator ID="vldAnswer" runat="server" ControlToValidate="Answer" ValidationGroup="PasswordRecovery" Text="*" />
            </div>
            <div>
                <asp:Button ID="SubmitButton" runat="server" CommandName="Submit" ValidationGroup="PasswordRecovery" Text="<%$ Resources:Buttons,Send %>" />
                <asp:Button ID="btnCancel" runat="server" CausesValidation="false" OnClick="btnCancel_Click" Text="<%$ Resources:Buttons,Cancel %>" />
            </div>
        </QuestionTemplate>
        <SuccessTemplate>
            <p><asp:Literal ID="ltrSuccess" runat="server" Text="<%$ Resources:Main,EmailPassword_Title %>" /></p>
            <asp:HyperLink ID="lnkReturn" runat="server" NavigateUrl="~/Login.aspx" Text="<%$ Resources:Buttons,Continue %>" />
        </SuccessTemplate>
    </tstsc:PasswordRecoveryEx>
</asp:Content>
