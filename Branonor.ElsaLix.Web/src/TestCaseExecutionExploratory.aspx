<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="TestCaseExecutionExploratory.aspx.cs" Inherits="Branonor.ElsaLix.Web.TestCaseExecutionExploratory" %>
<%@ Register TagPrefix="tstuc" TagName="AttachmentPanel" Src="UserControls/AttachmentPanel.ascx" %>
<asp:Content ID="cntHead" ContentPlaceHolderID="cplHead" runat="server">
</asp:Content>
<asp:Content ID="cntMain" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server">
        <Scripts>
            <asp:ScriptReference Path="~/TestCaseExecutionExploratory.js" />
        </Scripts>
    </tstsc:ScriptManagerProxyEx>
    <div id="divMessage" role="alert" style="display: none"></div>

    <%-- First page: the release, build and test run custom properties --%>
    <div id="pnlFirstPage">
        <h2><tstsc:LabelEx ID="txtWizardTitle" runat="server" /></h2>
        <tstsc:MessageBox ID="lblFirstPageMessages" runat="server" />
        <p class="alert alert-warning" style="display: none" id="pnlNoTestRunsFound">
            <asp:Localize ID="litAlertMessageNoTestRunsFound" runat="server" Text="<%$ Resources:Main,TestCaseExecution_NoStepSelected %>" />
        </p>
        <p><asp:Localize ID="lblChooseReleaseAndCustomProps" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ChooseReleaseAndCustomProps %>" /></p>
        <fieldset>
            <legend><asp:Localize ID="lblCustomPropertiesPresetLegend" runat="server" Text="<%$ Resources:Main,TestCaseExecution_CustomPropertiesPresetLegend %>" /></legend>
            <ul>
                <li>
                    <tstsc:LabelEx ID="ddlReleaseLabel" runat="server" AssociatedControlID="ddlRelease" Text="<%$ Resources:ClientScript,TestCaseExecution_Release %>" />
                    <tstsc:UnityDropDownHierarchy ID="ddlRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId" />
                </li>
                <li id="liBuildInfo" runat="server">
                    <tstsc:LabelEx ID="ddlBuildLabel" runat="server" AssociatedControlID="ddlBuild" />
                    <tstsc:UnityDropDownListEx ID="ddlBuild" runat="server" DataTextField="Name" DataValueField="BuildId" />
                </li>
            </ul>
            <div id="customFieldsTestRunDefault" runat="server"></div>
            <div id="customFieldsTestRunRichText" runat="server"></div>
        </fieldset>
        <tstsc:ButtonEx ID="btnSubmitRelease" runat="server" Text="<%$ Resources:Main,TestCaseExecution_TestExecutionWizard %>" OnClientClick="pageWizard.btnSubmitRelease_click(); return false;" />
        <tstsc:ButtonEx ID="btnCancel" runat="server" Text="<%$ Resources:Main,TestCaseExecution_BackToTests %>" CausesValidation="false" />
        <tstsc:AjaxFormManager ID="ajxTestRunFormManager" runat="server">
            <ControlReferences>
                <tstsc:AjaxFormControl ControlId="ddlRelease" DataField="ReleaseId" PropertyName="intValue" />
                <tstsc:AjaxFormControl ControlId="ddlBuild" DataField="BuildId" PropertyName="intValue" />
            </ControlReferences>
        </tstsc:AjaxFormManager>
    </div>

    <%-- The run: its name, the progress and the end of the run --%>
    <div id="pnlTestRun" style="display: none">
        <textarea id="txtName" runat="server" rows="1" onchange="pageWizard.field_change(1, this)"></textarea>
        <button id="pbBtnLeave" runat="server" type="button" onclick="pageWizard.pbBtnLeave_click()"><asp:Literal runat="server" Text="<%$ Resources:Buttons,Leave %>" /></button>
        <button id="pbBtnFinish" runat="server" type="button" onclick="pageWizard.pbBtnFinish_click()"><asp:Literal runat="server" Text="<%$ Resources:Buttons,Finish %>" /></button>
        <span id="pnlEnd" style="display: none">
            <tstsc:LinkButtonEx ID="endTestUpdateCase" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,UpdateTestCase %>" />
            <tstsc:LinkButtonEx ID="endTestJustEnd" runat="server" CausesValidation="false" Text="<%$ Resources:Buttons,JustFinish %>" />
        </span>
        <ul class="options">
            <li><asp:Localize ID="litOptionsShowCaseDescription" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ShowCaseDescription %>" /></li>
            <li><asp:Localize ID="litOptionsShowExpectedResult" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ShowExpectedResult %>" /></li>
            <li><asp:Localize ID="litOptionsShowSampleData" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ShowSampleData %>" /></li>
            <li><asp:Localize ID="litOptionsShowCustomProperties" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ShowCustomProperties %>" /></li>
            <li><asp:Localize ID="litOptionsShowLastResult" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ShowLastResult %>" /></li>
            <li><asp:Literal ID="litOptionsShowGuidedTour" runat="server" /></li>
        </ul>
        <span><asp:Literal ID="litRelease" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_Release %>" /></span> <span id="spnReleaseVersion"></span>
        <span><asp:Localize ID="litProgressBarComplete" runat="server" Text="<%$ Resources:Main,TestCaseExecution_Complete %>" /></span> <span id="spnProgress"></span>
        <div>
            <tstsc:AjaxFormManager ID="ajxTestRunCaseFormManager" runat="server" />
            <div id="customFieldsTestRunCaseDefault" runat="server"></div>
            <div id="customFieldsTestRunCaseRichText" runat="server"></div>
        </div>
        <tstsc:MessageBox ID="divNewIncidentsMessage" runat="server" />
        <tstsc:MessageBox ID="divNewTasksMessage" runat="server" />
        <tstsc:MessageBox ID="lblMessage" runat="server" />
    </div>

    <%-- The steps of the run and the step being executed --%>
    <div id="pnlTestRunSteps" style="display: none">
        <ol id="lstSteps"></ol>
        <button type="button" onclick="pageWizard.moveStep(-1)">&uarr;</button>
        <button type="button" onclick="pageWizard.moveStep(1)">&darr;</button>
        <button type="button" onclick="pageWizard.cloneStep()"><asp:Literal ID="litCloneStep" runat="server" Text="<%$ Resources:Buttons,Clone %>" /></button>
        <asp:Literal ID="litCloningStep" runat="server" />
        <button type="button" onclick="pageWizard.deleteStep()"><asp:Literal ID="litDeleteStep" runat="server" Text="<%$ Resources:Buttons,Delete %>" /></button>
        <button id="gridAddBtn" runat="server" type="button" onclick="pageWizard.addStep()">+</button>
        <div class="buttons">
            <button type="button" data-status="2" onclick="pageWizard.execute('PassTestRunStep')"><asp:Literal ID="lblBtnPass" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_Pass %>" /></button>
            <button type="button" onclick="pageWizard.execute('PassAllTestRunSteps')"><asp:Literal ID="lblBtnPassAll" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_PassAll %>" /></button>
            <button type="button" data-status="5" onclick="pageWizard.execute('BlockTestRunStep')"><asp:Literal ID="lblBtnBlocked" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_Blocked %>" /></button>
            <button type="button" data-status="6" onclick="pageWizard.execute('CautionTestRunStep')"><asp:Literal ID="lblBtnCaution" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_Caution %>" /></button>
            <button type="button" data-status="1" onclick="pageWizard.execute('FailTestRunStep')"><asp:Literal ID="lblBtnFail" runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_Fail %>" /></button>
            <button type="button" data-status="4" onclick="pageWizard.execute('NotApplicableTestRunStep')"><asp:Literal runat="server" Text="<%$ Resources:ClientScript,TestCaseExecution_NotApplicable %>" /></button>
        </div>
        <div class="inspector">
            <h3><asp:Localize runat="server" Text="<%$ Resources:Fields,Description %>" /></h3>
            <textarea id="txtStepDescription" rows="2" onchange="pageWizard.field_change(3, this)"></textarea>
            <h3><asp:Localize ID="lblExpectedResultInspector" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ExpectedResult %>" /></h3>
            <textarea id="txtStepExpectedResult" rows="2" onchange="pageWizard.field_change(4, this)"></textarea>
            <h3><asp:Localize ID="lblSampleDataInspector" runat="server" Text="<%$ Resources:Main,TestCaseExecution_SampleData %>" /></h3>
            <textarea id="txtStepSampleData" rows="2" onchange="pageWizard.field_change(5, this)"></textarea>
            <h3><asp:Localize ID="lblLastResultInspector" runat="server" Text="<%$ Resources:Main,TestCaseExecution_LastResult %>" /></h3>
            <asp:Literal ID="litLastRelease" runat="server" />
            <asp:Localize ID="lblLastResultNoneAvailable" runat="server" />
            <div id="divLastResult"></div>
            <h3><asp:Localize ID="lblActualResultInspector" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ActualResult %>" /></h3>
            <textarea id="txtActualResult" rows="3" onchange="pageWizard.field_change(6, this)"></textarea>
        </div>
        <tstsc:AjaxFormManager ID="ajxTestRunStepFormManager" runat="server" />
        <div id="customFieldsTestRunStepDefault" runat="server"></div>
        <div id="customFieldsTestRunStepRichText" runat="server"></div>
    </div>

    <%-- Tasks, incidents and attachments of the step --%>
    <div id="pnlTabs" style="display: none">
        <ul>
            <li><asp:Localize ID="lblTasks" runat="server" /></li>
            <li><asp:Localize ID="lblTabIncidents" runat="server" Text="<%$ Resources:Main,TestCaseExecution_ExistingIncidents %>" /></li>
            <li><asp:Localize ID="lblTabAttachments" runat="server" Text="<%$ Resources:Main,TestCaseExecution_AddNewAttachment %>" /></li>
        </ul>
        <div id="pnlTasks">
            <tstsc:UnityTextBoxEx ID="txtTaskName" runat="server" MaxLength="255" />
            <asp:Localize ID="lblTaskDescription" runat="server" Text="<%$ Resources:Main,TestCaseExecution_SetTaskDescriptionFromTestStep %>" />
            <tstsc:LabelEx ID="lblTaskOwner" runat="server" AssociatedControlID="ddlTaskOwner" />
            <tstsc:UnityDropDownUserList ID="ddlTaskOwner" runat="server" DataTextField="FullName" DataValueField="UserId" NoValueItem="true" />
            <button type="button" onclick="pageWizard.logTask()"><asp:Literal runat="server" Text="<%$ Resources:Buttons,Add %>" /></button>
        </div>
        <asp:Panel ID="pnlTestExecution_Attachments" runat="server">
            <asp:Literal ID="msgAddScreenshotUsingEditor2" runat="server" />
            <tstuc:AttachmentPanel ID="tstAttachmentPanel" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlTestExecution_Incidents" runat="server">
            <asp:Literal ID="msgNoExistingIncidents" runat="server" Text="<%$ Resources:Main,TestCaseExecution_NoExistingIncident %>" />
            <asp:Literal ID="Literal1" runat="server" />
            <tstsc:HyperLinkEx ID="btnLinkExistingIncident" runat="server" NavigateUrl="javascript:void(0)" Text="<%$ Resources:Main,TestCaseExecution_LinkExisting %>" />
            <table>
                <tr>
                    <th><asp:Localize ID="lblIncidentIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentNameGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentTypeIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentStatusIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentPriorityIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentSeverityIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentOwnerIdGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentCreationDateGrid" runat="server" /></th>
                    <th><asp:Localize ID="lblIncidentOpenerIdGrid" runat="server" /></th>
                </tr>
            </table>
            <tstsc:ImageEx ID="imgIncident" runat="server" Visible="false" />

            <%-- A new incident logged against the step --%>
            <tstsc:MessageBox ID="msgNewIncidentMessageInline" runat="server" />
            <p><asp:Localize ID="lblEnterIncidentInfo" runat="server" Text="<%$ Resources:Main,TestCaseExecution_EnterIncidentInfo %>" /></p>
            <asp:HiddenField ID="hdnIncidentStatus" runat="server" />
            <tstsc:LabelEx ID="lblIncidentName" runat="server" AssociatedControlID="txtIncidentName" />
            <tstsc:UnityTextBoxEx ID="txtIncidentName" runat="server" MaxLength="255" />
            <tstsc:LabelEx ID="lblIncidentType" runat="server" AssociatedControlID="ddlIncidentType" />
            <tstsc:UnityDropDownListEx ID="ddlIncidentType" runat="server" DataTextField="Name" DataValueField="IncidentTypeId" />
            <tstsc:LabelEx ID="lblResolvedRelease" runat="server" AssociatedControlID="ddlResolvedRelease" />
            <tstsc:UnityDropDownHierarchy ID="ddlResolvedRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId" NoValueItem="true" />
            <tstsc:LabelEx ID="lblVerifiedRelease" runat="server" AssociatedControlID="ddlVerifiedRelease" />
            <tstsc:DropDownHierarchy ID="ddlVerifiedRelease" runat="server" DataTextField="FullName" DataValueField="ReleaseId" NoValueItem="true" />
            <div id="customFieldsIncidentsUsers" runat="server"></div>
            <tstsc:LabelEx ID="lblOwner" runat="server" AssociatedControlID="ddlOwner" />
            <tstsc:UnityDropDownUserList ID="ddlOwner" runat="server" DataTextField="FullName" DataValueField="UserId" NoValueItem="true" />
            <div id="customFieldsIncidentsDefault" runat="server"></div>
            <tstsc:LabelEx ID="lblPriority" runat="server" AssociatedControlID="ddlPriority" />
            <tstsc:UnityDropDownListEx ID="ddlPriority" runat="server" DataTextField="Name" DataValueField="PriorityId" NoValueItem="true" />
            <tstsc:LabelEx ID="lblSeverity" runat="server" AssociatedControlID="ddlSeverity" />
            <tstsc:UnityDropDownListEx ID="ddlSeverity" runat="server" DataTextField="Name" DataValueField="SeverityId" NoValueItem="true" />
            <tstsc:LabelEx ID="ddlComponentLabel" runat="server" AssociatedControlID="ddlComponent" />
            <tstsc:UnityDropDownMultiList ID="ddlComponent" runat="server" DataTextField="Name" DataValueField="ComponentId" NoValueItem="true" />
            <div id="customFieldsIncidentsDates" runat="server"></div>
            <div id="customFieldsIncidentsRichText" runat="server"></div>
            <tstsc:AjaxFormManager ID="ajxIncidentFormManager" runat="server">
                <ControlReferences>
                    <tstsc:AjaxFormControl ControlId="txtIncidentName" DataField="Name" PropertyName="textValue" />
                    <tstsc:AjaxFormControl ControlId="ddlIncidentType" DataField="IncidentTypeId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlResolvedRelease" DataField="ResolvedReleaseId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlVerifiedRelease" DataField="VerifiedReleaseId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlOwner" DataField="OwnerId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlPriority" DataField="PriorityId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlSeverity" DataField="SeverityId" PropertyName="intValue" />
                    <tstsc:AjaxFormControl ControlId="ddlComponent" DataField="ComponentIds" PropertyName="textValue" />
                </ControlReferences>
            </tstsc:AjaxFormManager>
        </asp:Panel>
    </div>

    <%-- When the test case has no steps --%>
    <asp:Panel ID="pnlNoTestStepsFound" runat="server" Visible="false">
        <asp:Localize ID="msgNoStepsAvailableForTestCase" runat="server" Text="<%$ Resources:Main,TestCaseExecution_NoStepsAvailableForTestCase %>" />
        <asp:Localize ID="msgTestCaseExecution_ChooseTestStep1" runat="server" />
        <tstsc:LinkButtonEx ID="btnNoStepsBackToTests" runat="server" CausesValidation="false" Text="<%$ Resources:Main,TestCaseExecution_BackToTests %>" />
        <asp:Localize ID="msgTestCaseExecution_ChooseTestStep2" runat="server" />
    </asp:Panel>
</asp:Content>
