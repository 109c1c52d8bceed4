<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="RiskWorkflowDetails.aspx.cs" Inherits="Branonor.ElsaLix.Web.Administration.ProjectTemplate.RiskWorkflowDetails" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <div>
        <tstsc:HyperLinkEx ID="lnkWorkflowList" runat="server" Text="<%$ Resources:Main,Admin_WorkflowDetails_BackToList %>" />
    </div>
    <h2>
        <asp:Literal ID="artifactName" runat="server" Text="<%$ Resources:Fields,Risk %>" />
        <asp:Literal ID="ltrWorkflowName" runat="server" />
    </h2>
    <p><asp:Localize ID="locIntro" runat="server" Text="<%$ Resources:Main,Admin_RiskWorkflowDetails_Intro %>" /></p>
    <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
    <tstsc:GridViewEx ID="grdWorkflowSteps" runat="server" AutoGenerateColumns="false" CssClass="DataGrid">
        <Columns>
            <asp:TemplateField HeaderText="<%$ Resources:Fields,Step %>">
                <ItemTemplate>
                    <%# Server.HtmlEncode((string)Eval("Name")) %> (<%# Eval("RiskStatusId") %>)
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="<%$ Resources:Main,Admin_WorkflowDetails_DestinationStep %>">
                <ItemTemplate>
                    <asp:Repeater ID="rptWorkflowStepTransitions" runat="server" OnItemCommand="rptWorkflowStepTransitions_ItemCommand">
                        <ItemTemplate>
                            <div class="WorkflowTransition">
                                <tstsc:HyperLinkEx ID="lnkTransition" runat="server"
                                    NavigateUrl='<%# UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "RiskWorkflowTransition") + "?workflowId=" + workflowId + "&workflowTransitionId=" + Eval("WorkflowTransitionId") %>'
                                    Text='<%# Server.HtmlEncode((string)Eval("Name")) + " (WT" + Eval("WorkflowTransitionId") + ")" %>' />
                                &gt; <%# Server.HtmlEncode(riskStatuses.Find(s => s.RiskStatusId == (int)Eval("OutputRiskStatusId")).Name) %>
                                <tstsc:LinkButtonEx ID="btnDeleteTransition" runat="server" CausesValidation="false" CommandName="Delete"
                                    CommandArgument='<%# Eval("WorkflowTransitionId") %>' Text="<%$ Resources:Buttons,Delete %>" />
                            </div>
                        </ItemTemplate>
                    </asp:Repeater>
                    <a href="javascript:void(0)" class="AddTransition" onclick="workflowDetails_addTransition(<%# Eval("RiskStatusId") %>)"><asp:Localize ID="locAddTransition" runat="server" Text="<%$ Resources:Buttons,AddTransition %>" /></a>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </tstsc:GridViewEx>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ValidationGroup="AddTransition" CssClass="ValidationMessage" />
    <tstsc:DialogBoxPanel ID="pnlAddTransition" runat="server" style="display:none">
        <h3><asp:Localize ID="locAddNewTransition" runat="server" Text="<%$ Resources:Main,Admin_WorkflowDetails_AddNewTransitionTitle %>" /></h3>
        <div>
            <tstsc:LabelEx ID="txtTransitionNameLabel" runat="server" AssociatedControlID="txtTransitionName" Required="true" Text="<%$ Resources:Fields,Name %>" />
            <tstsc:TextBoxEx ID="txtTransitionName" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="vldTransitionName" runat="server" ControlToValidate="txtTransitionName" ValidationGroup="AddTransition"
                Display="None" ErrorMessage="<%$ Resources:Messages,Admin_WorkflowTransition_NameRequired %>" />
        </div>
        <div>
            <tstsc:LabelEx ID="lblSourceStepLabel" runat="server" Text="<%$ Resources:Main,Admin_WorkflowDetails_OriginatingStep %>" />
            <tstsc:LabelEx ID="lblSourceStep" runat="server" />
            <asp:HiddenField ID="hdnSourceStep" runat="server" />
        </div>
        <div>
            <tstsc:LabelEx ID="ddlDestinationStepLabel" runat="server" AssociatedControlID="ddlDestinationStep" Text="<%$ Resources:Main,Admin_WorkflowDetails_DestinationStep %>" />
            <tstsc:DropDownListEx ID="ddlDestinationStep" runat="server" DataSource="<%# riskStatuses %>" DataTextField="Name" DataValueField="RiskStatusId" />
        </div>
        <div>
            <tstsc:ButtonEx ID="btnAdd" runat="server" ValidationGroup="AddTransition" Text="<%$ Resources:Buttons,Add %>" />
            <tstsc:ButtonEx ID="btnCancel" runat="server" CausesValidation="false" UseSubmitBehavior="false" Text="<%$ Resources:Buttons,Cancel %>"
                OnClientClick="this.parentNode.parentNode.style.display = 'none'; return false;" />
        </div>
    </tstsc:DialogBoxPanel>
    <script type="text/javascript">
        //The statuses of the workflow (id: name), for the originating step of a new transition
        var workflowDetails_statuses = <%= GetRiskStatusesAsJson() %>;
        function workflowDetails_addTransition(statusId)
        {
            document.getElementById('<%= hdnSourceStep.ClientID %>').value = statusId;
            document.getElementById('<%= lblSourceStep.ClientID %>').innerHTML = '';
            document.getElementById('<%= lblSourceStep.ClientID %>').appendChild(document.createTextNode(workflowDetails_statuses[statusId] || statusId));
            document.getElementById('<%= pnlAddTransition.ClientID %>').style.display = 'block';
        }
    </script>
</asp:Content>
