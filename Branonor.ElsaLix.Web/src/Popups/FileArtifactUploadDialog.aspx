<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FileArtifactUploadDialog.aspx.cs" Inherits="Branonor.ElsaLix.Web.Popups.FileArtifactUploadDialog" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
</head>
<body>
    <form id="frmUpload" runat="server" enctype="multipart/form-data">
        <tstsc:ScriptManagerEx ID="ajxScriptManager" runat="server" />
        <tstsc:ScriptManagerProxyEx ID="ajxDialogScriptManager" runat="server" />
        <asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Dialogs,FileUploadDialog_AddNewDocument %>" />
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" CssClass="ValidationMessage" DisplayMode="BulletList" />
        <tstsc:MessageBox ID="lblMessage" runat="server" SkinID="MessageBox" />
        <table id="tblAttachment">
            <tr>
                <td><tstsc:LabelEx ID="lblType" runat="server" Text="<%$ Resources:Fields,Type %>" />:</td>
                <td>
                    <tstsc:RadioButtonEx ID="radFile" runat="server" GroupName="AttachmentType" Checked="true" Text="<%$ Resources:Fields,File %>" />
                    <tstsc:RadioButtonEx ID="radUrl" runat="server" GroupName="AttachmentType" Text="<%$ Resources:Fields,URL %>" />
                    <tstsc:RadioButtonEx ID="radScreenshot" runat="server" GroupName="AttachmentType" Text="<%$ Resources:Fields,Screenshot %>" />
                </td>
            </tr>
            <tr class="AttachmentTypeFile">
                <td><tstsc:LabelEx ID="filAttachmentLabel" runat="server" AssociatedControlID="filAttachment" Text="<%$ Resources:Fields,Filename %>" />:</td>
                <td>
                    <asp:FileUpload ID="filAttachment" runat="server" />
                    <asp:Localize ID="Localize2" runat="server" Text="<%$ Resources:Dialogs,FileUpload_SelectFiles %>" />
                </td>
            </tr>
            <tr class="AttachmentTypeUrl">
                <td><tstsc:LabelEx ID="txtURLLabel" runat="server" AssociatedControlID="txtURL" Text="<%$ Resources:Fields,URL %>" />:</td>
                <td>
                    <tstsc:TextBoxEx ID="txtURL" runat="server" MaxLength="255" />
                    <asp:RegularExpressionValidator ID="vldWebSite" runat="server" ControlToValidate="txtURL" Display="None"
                        ValidationExpression="^[A-Za-z][A-Za-z0-9+.\-]*://\S+$" ErrorMessage="<%$ Resources:Messages,FileUploadDialog_UrlInvalid %>" />
                </td>
            </tr>
            <tr class="AttachmentTypeScreenshot">
                <td><tstsc:LabelEx ID="txtScreenshotFilenameLabel" runat="server" AssociatedControlID="txtScreenshotFilename" Text="<%$ Resources:Fields,Filename %>" />:</td>
                <td>
                    <tstsc:TextBoxEx ID="txtScreenshotFilename" runat="server" MaxLength="255" />
                    <tstsc:ScreenshotCapture ID="ajxScreenshotCapture" runat="server" />
                </td>
            </tr>
            <tr>
                <td><tstsc:LabelEx ID="txtAttachmentDescriptionLabel" runat="server" AssociatedControlID="txtAttachmentDescription" Text="<%$ Resources:Fields,Description %>" />:</td>
                <td><tstsc:TextBoxEx ID="txtAttachmentDescription" runat="server" TextMode="MultiLine" Rows="3" /></td>
            </tr>
            <tr>
                <td><tstsc:LabelEx ID="lblDocType" runat="server" AssociatedControlID="ddlDocType" Text="<%$ Resources:Fields,DocumentType %>" />:</td>
                <td><tstsc:DropDownListEx ID="ddlDocType" runat="server" DataTextField="Name" DataValueField="DocumentTypeId" /></td>
            </tr>
            <tr>
                <td><tstsc:LabelEx ID="lblDocFolder" runat="server" AssociatedControlID="ddlDocFolder" Text="<%$ Resources:Fields,DocumentFolder %>" />:</td>
                <td><tstsc:DropDownHierarchy ID="ddlDocFolder" runat="server" DataTextField="Name" DataValueField="ProjectAttachmentFolderId" /></td>
            </tr>
            <tr>
                <td><tstsc:LabelEx ID="txtTagsLabel" runat="server" AssociatedControlID="txtTags" Text="<%$ Resources:Fields,Tags %>" />:</td>
                <td>
                    <tstsc:TextBoxEx ID="txtTags" runat="server" MaxLength="255" />
                    <asp:RegularExpressionValidator ID="vldTags" runat="server" ControlToValidate="txtTags" Display="None"
                        ValidationExpression="^[\w\s,.\-]*$" ErrorMessage="<%$ Resources:Messages,FileUploadDialog_TagsInvalid %>" />
                </td>
            </tr>
        </table>
        <div>
            <tstsc:LinkButtonEx ID="btnUpload" runat="server" Text="<%$ Resources:Buttons,Upload %>" />
            <tstsc:HyperLinkEx ID="btnUploadScreenshot" runat="server" NavigateUrl="javascript:void(0)" Style="display: none" Text="<%$ Resources:Buttons,Upload %>" />
            <tstsc:HyperLinkEx ID="lnkCancel" runat="server" Text="<%$ Resources:Buttons,Cancel %>" />
        </div>
    </form>
</body>
</html>
