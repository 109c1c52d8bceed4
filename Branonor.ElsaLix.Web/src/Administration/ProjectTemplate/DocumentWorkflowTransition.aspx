<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="DocumentWorkflowTransition.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration.ProjectTemplate.DocumentWorkflowTransition" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <div>
        <tstsc:HyperLinkEx ID="lnkWorkflowDetails" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_BackToSteps %>"
            NavigateUrl='<%# UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "DocumentWorkflowDetails") + "?workflowId=" + workflowId %>' />
    </div>
    <h2><asp:Label ID="lblTransitionName" runat="server" /></h2>
    <p><asp:Localize ID="locIntro" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_Intro %>" /></p>
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <div class="WorkflowTransitionPath">
        <asp:HyperLink ID="lnkIncomingStep" runat="server" />
        &gt; <asp:Label ID="lblTransitionName2" runat="server" /> &gt;
        <asp:HyperLink ID="lnkOutgoingStep" runat="server" />
    </div>
    <fieldset>
        <legend><asp:Localize ID="locDetails" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_DetailsSection %>" /></legend>
        <div>
            <tstsc:LabelEx ID="txtTransitionNameLabel" runat="server" AssociatedControlID="txtTransitionName" Required="true" Text="<%$ Resources:Fields,Name %>" />
            <tstsc:TextBoxEx ID="txtTransitionName" runat="server" MaxLength="100" />
        </div>
        <div>
            <tstsc:LabelEx ID="LabelEx1" runat="server" AssociatedControlID="chkRequireSignature" Text="<%$ Resources:Main,WorkflowTransition_RequireSignature %>" />
            <tstsc:CheckBoxYnEx ID="chkRequireSignature" runat="server" />
        </div>
    </fieldset>
    <fieldset>
        <legend><asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_Conditions %>" /></legend>
        <p><asp:Localize ID="Localize4" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_ConditionsIntro %>" /></p>
        <div>
            <tstsc:LabelEx ID="chkExcecuteByDetectorYnLabel" runat="server" AssociatedControlID="chkExecuteByCreatorYn" Text="<%$ Resources:Main,Admin_DocumentWorkflowTransition_AuthorExecuteLabel %>" />
            <tstsc:CheckBoxYnEx ID="chkExecuteByCreatorYn" runat="server" />
        </div>
        <div>
            <tstsc:LabelEx ID="chkExecuteByOwnerYnLabel" runat="server" AssociatedControlID="chkExecuteByOwnerYn" Text="<%$ Resources:Main,Admin_DocumentWorkflowTransition_OwnerExecuteLabel %>" />
            <tstsc:CheckBoxYnEx ID="chkExecuteByOwnerYn" runat="server" />
        </div>
        <div>
            <asp:Localize ID="locRolesExecute" runat="server" Text="<%$ Resources:Main,Admin_WorkflowTransition_RolesExecuteLabel %>" />
            <tstsc:GridViewEx ID="grdExecuteRoles" runat="server" AutoGenerateColumns="false" ShowHeader="false" CssClass="DataGrid">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <tstsc:CheckBoxEx ID="chkExecuteRole" runat="server" MetaData='<%# Eval("ProjectRoleId") %>' Text='<%# Server.HtmlEncode((string)Eval("Name")) %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </tstsc:GridViewEx>
        </div>
    </fieldset>
    <div>
        <tstsc:ButtonEx ID="btnUpdate" runat="server" Text="<%$ Resources:Buttons,Save %>" />
        <tstsc:ButtonEx ID="btnCancel" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,Cancel %>" />
    </div>
</asp:Content>
