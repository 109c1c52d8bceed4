<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="TaskWorkflows.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration.ProjectTemplate.TaskWorkflows" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <h2>
        <asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Main,Admin_EditTaskWorkflows_Title %>" />
        <tstsc:HyperLinkEx ID="lnkAdminHome" runat="server"><asp:Literal ID="ltrTemplateName" runat="server" /></tstsc:HyperLinkEx>
    </h2>
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <asp:ValidationSummary ID="vldSummary" runat="server" CssClass="ValidationMessage" />
    <p><asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,Admin_Workflows_Intro %>" /></p>
    <tstsc:GridViewEx ID="grdEditWorkflows" runat="server" AutoGenerateColumns="false" DataKeyNames="TaskWorkflowId" ShowFooter="true" CssClass="DataGrid">
        <Columns>
            <asp:TemplateField HeaderText="<%$ Resources:Fields,Name %>">
                <ItemTemplate>
                    <tstsc:TextBoxEx ID="txtName" runat="server" MaxLength="50" Text='<%# Eval("Name") %>' />
                    <asp:RequiredFieldValidator ID="vldName" runat="server" ControlToValidate="txtName" Display="None"
                        ErrorMessage="<%$ Resources:Main,Admin_System_CustomListValue_ErrorNameRequired %>" />
                </ItemTemplate>
                <FooterTemplate>
                    <tstsc:LinkButtonEx ID="btnWorkflowAdd" runat="server" CausesValidation="false" CommandName="WorkflowAdd" Text="<%$ Resources:Main,Admin_Workflows_AddWorkflow %>" />
                </FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="<%$ Resources:Fields,Default %>">
                <ItemTemplate>
                    <tstsc:RadioButtonEx ID="radWorkflowDefault" runat="server" Checked='<%# (bool)Eval("IsDefault") %>'
                        onclick="taskWorkflows_selectDefault(this)" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="<%$ Resources:Fields,ActiveYn %>">
                <ItemTemplate>
                    <tstsc:CheckBoxYnEx ID="chkActiveFlag" runat="server" Checked='<%# (bool)Eval("IsActive") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="<%$ Resources:Fields,Operations %>">
                <ItemTemplate>
                    <tstsc:HyperLinkEx ID="lnkWorkflowDetails" runat="server" Text="<%$ Resources:Buttons,Edit %>"
                        NavigateUrl='<%# UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "TaskWorkflowDetails") + "?workflowId=" + Eval("TaskWorkflowId") %>' />
                    <tstsc:LinkButtonEx ID="btnWorkflowCopy" runat="server" CausesValidation="false" CommandName="WorkflowCopy"
                        CommandArgument='<%# Eval("TaskWorkflowId") %>' Text="<%$ Resources:Buttons,Copy %>" />
                    <tstsc:LinkButtonEx ID="btnWorkflowDelete" runat="server" CausesValidation="false" CommandName="WorkflowDelete"
                        CommandArgument='<%# Eval("TaskWorkflowId") %>' Text="<%$ Resources:Buttons,Delete %>" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </tstsc:GridViewEx>
    <div>
        <tstsc:ButtonEx ID="btnSave" runat="server" Text="<%$ Resources:Buttons,Save %>" />
        <tstsc:ButtonEx ID="btnCancel" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,Cancel %>" />
    </div>
    <script type="text/javascript">
        //Only one workflow is the default: the radio buttons of the rows are not in one group
        function taskWorkflows_selectDefault(radio)
        {
            var inputs = document.getElementById('<%= grdEditWorkflows.ClientID %>').getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++)
            {
                if (inputs[i].type == 'radio' && inputs[i] != radio)
                {
                    inputs[i].checked = false;
                }
            }
        }
    </script>
</asp:Content>
