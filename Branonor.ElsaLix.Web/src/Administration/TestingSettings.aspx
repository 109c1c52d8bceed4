<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="TestingSettings.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration.TestingSettings" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <h2><asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Main,TestingSettings_Title %>" /></h2>
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <asp:ValidationSummary ID="ValidationSummary" runat="server" CssClass="ValidationMessage" />
    <fieldset>
        <legend><asp:Localize ID="Localize2" runat="server" Text="<%$ Resources:Main,TestingSettings_Legend1 %>" /></legend>
        <div>
            <tstsc:LabelEx ID="chkDisplayBuildDuringTestExecutionLabel" runat="server" AssociatedControlID="chkDisplayBuildDuringTestExecution" Text="<%$ Resources:Main,Admin_TestingSettings_DisplayBuildDuringExecution %>" />
            <tstsc:CheckBoxYnEx ID="chkDisplayBuildDuringTestExecution" runat="server" />
        </div>
        <div>
            <tstsc:LabelEx ID="chkTestAutoUnassignLabel" runat="server" AssociatedControlID="chkTestCaseAutoUnassign" Text="<%$ Resources:Main,GeneralSettings_TestAutoUnassign %>" />
            <tstsc:CheckBoxYnEx ID="chkTestCaseAutoUnassign" runat="server" />
            <asp:Localize ID="Localize6" runat="server" Text="<%$ Resources:Main,GeneralSettings_TestCaseAutoUnassign_Notes %>" />
        </div>
        <div>
            <tstsc:CheckBoxYnEx ID="chkTestSetAutoUnassign" runat="server" />
            <asp:Localize ID="Localize7" runat="server" Text="<%$ Resources:Main,GeneralSettings_TestSetAutoUnassign_Notes %>" />
        </div>
        <div>
            <tstsc:LabelEx ID="chkCreateDefaultTestStepLabel" runat="server" AssociatedControlID="chkCreateDefaultTestStep" Text="<%$ Resources:Main,TestingSettings_CreateDefaultTestStep %>" />
            <tstsc:CheckBoxYnEx ID="chkCreateDefaultTestStep" runat="server" />
            <asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,TestingSettings_CreateDefaultTestStepNotes %>" />
        </div>
    </fieldset>
    <fieldset>
        <legend><asp:Localize ID="Localize4" runat="server" Text="<%$ Resources:Main,TestingSettings_Legend2 %>" /></legend>
        <div>
            <tstsc:LabelEx ID="chkEnableWorXLabel" runat="server" AssociatedControlID="chkEnableWorX" Text="<%$ Resources:Main,GeneralSettings_WorXEnabled %>" />
            <tstsc:CheckBoxYnEx ID="chkEnableWorX" runat="server" />
            <asp:Localize ID="chkEnableWorXNotes" runat="server" Text="<%$ Resources:Main,GeneralSettings_WorXEnabledNotes %>" />
        </div>
    </fieldset>
    <div>
        <tstsc:ButtonEx ID="btnGeneralUpdate" runat="server" Text="<%$ Resources:Buttons,Save %>" />
        <tstsc:ButtonEx ID="btnCancel" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,Cancel %>" />
    </div>
</asp:Content>
