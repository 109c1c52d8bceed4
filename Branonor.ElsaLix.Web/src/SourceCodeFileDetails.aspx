<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="SourceCodeFileDetails.aspx.cs" Inherits="Branonor.ElsaLix.Web.SourceCodeFileDetails" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntHead" ContentPlaceHolderID="cplHead" runat="server">
    <link id="shCore" runat="server" rel="stylesheet" type="text/css" href="SyntaxHighlighter/styles/shCore.css" />
    <link id="shTheme" runat="server" rel="stylesheet" type="text/css" href="SyntaxHighlighter/styles/shThemeDefault.css" />
</asp:Content>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
    <div class="SourceCodeDetails">
        <tstsc:SidebarPanel ID="pnlSidebar" runat="server" CssClass="Sidebar">
            <div>
                <tstsc:ImageEx ID="imgFolderOrRevision" runat="server" />
                <tstsc:LabelEx ID="lblFolderName" runat="server" />
            </div>
            <tstsc:DataListEx ID="lstFiles" runat="server" DataKeyField="FileId" SelectedItemStyle-CssClass="Selected">
                <ItemTemplate>
                    <tstsc:HyperLinkEx ID="lnkFileDetails" runat="server" Text='<%# GlobalFunctions.HtmlRenderAsPlainText((string)Eval("Name")) %>' />
                </ItemTemplate>
                <SelectedItemTemplate>
                    <b><%# GlobalFunctions.HtmlRenderAsPlainText((string)Eval("Name")) %></b>
                </SelectedItemTemplate>
            </tstsc:DataListEx>
        </tstsc:SidebarPanel>
        <div class="DetailsMain">
            <div class="Toolbar">
                <tstsc:HyperLinkEx ID="btnBack" runat="server" Text="<%$ Resources:Main,SourceCodeRevisions_BackToRepository %>" />
                <tstsc:LabelEx ID="LabelEx1" runat="server" AssociatedControlID="mnuBranches" Text="<%$ Resources:Main,SourceCodeList_CurrentBranch %>" />:
                <tstsc:DropMenu ID="mnuBranches" runat="server" />
            </div>
            <tstsc:MessageBox ID="lblMessage" runat="server" />
            <tstsc:MessageBox ID="lblClientMessage" runat="server" />
            <h2>
                <tstsc:ImageEx ID="imgDocumentFileType" runat="server" />
                <tstsc:HyperLinkEx ID="lnkFileName" runat="server" />
            </h2>
            <div id="customFieldsUsers" runat="server" class="Fields">
                <tstsc:LabelEx ID="lblAuthorLabel" runat="server" AssociatedControlID="lblAuthor" Text="<%$ Resources:Fields,Author %>" />:
                <tstsc:LabelEx ID="lblAuthor" runat="server" />
            </div>
            <div id="customFieldsDefault" runat="server" class="Fields">
                <div>
                    <tstsc:LabelEx ID="lnkFilePathLabel" runat="server" AssociatedControlID="lblFilePath" Text="<%$ Resources:Fields,FilePath %>" />:
                    <tstsc:LabelEx ID="lblFilePath" runat="server" />
                </div>
                <div>
                    <asp:Localize ID="Localize1" runat="server" Text="<%$ Resources:Fields,FileType %>" />:
                    <tstsc:ImageEx ID="imgFileType" runat="server" />
                    <tstsc:LabelEx ID="lblFileType" runat="server" />
                </div>
                <div>
                    <tstsc:LabelEx ID="lblSize" runat="server" />
                </div>
                <div>
                    <tstsc:LabelEx ID="lnkLatestRevisionLabel" runat="server" AssociatedControlID="lnkLatestRevision" Text="<%$ Resources:Fields,Revision %>" />:
                    <tstsc:ImageEx ID="imgRevision" runat="server" ImageUrl="Images/artifact-Revision.svg" />
                    <tstsc:HyperLinkEx ID="lnkLatestRevision" runat="server" />
                </div>
            </div>
            <div id="customFieldsDates" runat="server" class="Fields">
                <tstsc:LabelEx ID="lblLastEditedLabel" runat="server" AssociatedControlID="lblLastEdited" Text="<%$ Resources:Fields,LastUpdateDate %>" />:
                <tstsc:LabelEx ID="lblLastEdited" runat="server" />
            </div>
            <tstsc:TabControl ID="tclFileDetails" runat="server">
                <tstsc:TabPage ID="tabPreview" runat="server" Caption="<%$ Resources:ServerControls,TabControl_Preview %>" TabPageControlId="pnlPreview" />
                <tstsc:TabPage ID="tabRevisions" runat="server" Caption="<%$ Resources:ServerControls,TabControl_Revisions %>" TabPageControlId="pnlRevisions" />
                <tstsc:TabPage ID="tabAssociations" runat="server" Caption="<%$ Resources:ServerControls,TabControl_Associations %>" TabPageControlId="pnlAssociations" />
            </tstsc:TabControl>
            <asp:Panel ID="pnlPreview" runat="server">
                <pre id="prePreview" runat="server"><asp:Literal ID="ltrCode" runat="server" /></pre>
                <asp:Localize ID="Localize2" runat="server" />
            </asp:Panel>
            <asp:Panel ID="pnlRevisions" runat="server">
                <div class="Toolbar">
                    <tstsc:HyperLinkEx ID="lnkRefreshRQTK" runat="server" NavigateUrl="javascript:void(0)" Text="<%$ Resources:Buttons,Refresh %>" />
                    <tstsc:DropMenu ID="btnFilters" runat="server" Text="<%$ Resources:Buttons,Filter %>" />
                </div>
                <tstsc:SortedGrid ID="grdSourceCodeRevisionList" runat="server" ArtifactPrefix="" WebServiceClass="Branonor.ElsaLix.Web.Services.Ajax.SourceCodeRevisionService" />
            </asp:Panel>
            <asp:Panel ID="pnlAssociations" runat="server">
                <tstsc:GridViewEx ID="grdArtifactLinks" runat="server" AutoGenerateColumns="false" DataKeyNames="ArtifactLinkId" CssClass="DataGrid">
                    <Columns>
                        <asp:TemplateField HeaderText="<%$ Resources:Fields,Artifact %>">
                            <ItemTemplate>
                                <tstsc:HyperLinkEx ID="lnkViewArtifact" runat="server" Text='<%# GlobalFunctions.HtmlRenderAsPlainText((string)Eval("ArtifactName")) %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="ArtifactTypeName" HeaderText="<%$ Resources:Fields,Type %>" />
                        <asp:BoundField DataField="CreatorName" HeaderText="<%$ Resources:Fields,CreatorId %>" />
                        <asp:BoundField DataField="CreationDate" HeaderText="<%$ Resources:Fields,CreationDate %>" DataFormatString="{0:G}" />
                        <asp:BoundField DataField="Comment" HeaderText="<%$ Resources:Fields,Comment %>" />
                        <asp:TemplateField>
                            <ItemTemplate>
                                <tstsc:LinkButtonEx ID="btnRemove" runat="server" CommandName="Remove" CommandArgument='<%# Eval("ArtifactTypeId") + ":" + Eval("ArtifactLinkId") %>' Visible="<%# EditingEnabled %>" Text="<%$ Resources:Buttons,Remove %>" />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </tstsc:GridViewEx>
                <tstsc:HyperLinkEx ID="lnkAddAssociation" runat="server" NavigateUrl="javascript:void(0)" onclick="document.getElementById('dlgAddAssociation').style.display='block'" Text="<%$ Resources:Main,DocumentDetails_AddNewAssociation %>" />
                <tstsc:DialogBoxPanel ID="dlgAddAssociation" runat="server" ClientIDMode="Static">
                    <h3><asp:Localize ID="Localize3" runat="server" Text="<%$ Resources:Main,DocumentDetails_AddNewAssociation %>" /></h3>
                    <div>
                        <tstsc:LabelEx ID="ddlAssociationArtifactTypeLabel" runat="server" AssociatedControlID="ddlAssociationArtifactType" Text="<%$ Resources:Fields,ArtifactTypeId %>" />:
                        <tstsc:DropDownListEx ID="ddlAssociationArtifactType" runat="server" DataTextField="Value" DataValueField="Key" />
                    </div>
                    <div>
                        <tstsc:LabelEx ID="txtAssociationArtifactIdLabel" runat="server" AssociatedControlID="txtAssociationArtifactId" Text="<%$ Resources:Fields,ArtifactId %>" />:
                        <tstsc:TextBoxEx ID="txtAssociationArtifactId" runat="server" MaxLength="9" />
                    </div>
                    <div>
                        <tstsc:LabelEx ID="txtAssociationCommentLabel" runat="server" AssociatedControlID="txtAssociationComment" Text="<%$ Resources:Fields,Comment %>" />:
                        <tstsc:TextBoxEx ID="txtAssociationComment" runat="server" TextMode="MultiLine" Rows="3" />
                    </div>
                    <tstsc:ButtonEx ID="btnAssociationAdd" runat="server" Text="<%$ Resources:Buttons,Add %>" />
                </tstsc:DialogBoxPanel>
            </asp:Panel>
        </div>
    </div>
</asp:Content>
