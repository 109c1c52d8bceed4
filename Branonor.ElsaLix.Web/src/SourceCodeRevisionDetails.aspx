<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.master" AutoEventWireup="true" CodeBehind="SourceCodeRevisionDetails.aspx.cs" Inherits="Branonor.ElsaLix.Web.SourceCodeRevisionDetails" %>
<%@ Import Namespace="Branonor.ElsaLix.Common" %>
<asp:Content ID="cntMainContent" ContentPlaceHolderID="cplMainContent" runat="server">
    <tstsc:ScriptManagerEx ID="ajxPageScriptManager" runat="server" />
    <tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
    <div class="SourceCodeDetails">
        <tstsc:SidebarPanel ID="pnlSidebar" runat="server" CssClass="Sidebar">
            <div>
                <tstsc:ImageEx ID="imgFile" runat="server" />
                <tstsc:LabelEx ID="lblFileName" runat="server" />
            </div>
            <tstsc:DataListEx ID="lstRevisions" runat="server" DataKeyField="RevisionId" SelectedItemStyle-CssClass="Selected">
                <ItemTemplate>
                    <tstsc:HyperLinkEx ID="lnkRevisionDetails" runat="server" Text='<%# GlobalFunctions.HtmlRenderAsPlainText((string)Eval("Name")) %>' />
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
                <tstsc:ImageEx ID="imgIcon" runat="server" ImageUrl="Images/artifact-Revision.svg" />
                <asp:Label ID="lblRevisionName" runat="server" />
            </h2>
            <div>
                <tstsc:LabelEx ID="txtRevisionNotesLabel" runat="server" AssociatedControlID="txtRevisionNotes" Text="<%$ Resources:Fields,Message %>" />:
                <tstsc:UnityTextBoxEx ID="txtRevisionNotes" runat="server" TextMode="MultiLine" Rows="4" ReadOnly="true" />
            </div>
            <div id="customFieldsUsers" runat="server" class="Fields">
                <tstsc:LabelEx ID="lblAuthorLabel" runat="server" AssociatedControlID="lblAuthor" Text="<%$ Resources:Fields,Author %>" />:
                <tstsc:LabelEx ID="lblAuthor" runat="server" />
            </div>
            <div id="customFieldsDefault" runat="server" class="Fields">
                <div>
                    <tstsc:LabelEx ID="lblContentChangedLabel" runat="server" AssociatedControlID="lblContentChanged" Text="<%$ Resources:Fields,ContentChanged %>" />:
                    <tstsc:LabelEx ID="lblContentChanged" runat="server" />
                </div>
                <div>
                    <tstsc:LabelEx ID="lblPropertiesChangedLabel" runat="server" AssociatedControlID="lblPropertiesChanged" Text="<%$ Resources:Fields,PropertiesChanged %>" />:
                    <tstsc:LabelEx ID="lblPropertiesChanged" runat="server" />
                </div>
                <div>
                    <tstsc:LabelEx ID="lnkBuildLabel" runat="server" AssociatedControlID="lnkBuild" Text="<%$ Resources:Fields,Build %>" />:
                    <tstsc:ImageEx ID="imgBuild" runat="server" ImageUrl="Images/artifact-Build.svg" />
                    <tstsc:HyperLinkEx ID="lnkBuild" runat="server" />
                </div>
            </div>
            <div id="customFieldsDates" runat="server" class="Fields">
                <tstsc:LabelEx ID="lblLastEditedLabel" runat="server" AssociatedControlID="lblLastEdited" Text="<%$ Resources:Fields,LastUpdateDate %>" />:
                <tstsc:LabelEx ID="lblLastEdited" runat="server" />
            </div>
            <tstsc:TabControl ID="tclRevisionDetails" runat="server">
                <tstsc:TabPage ID="tabFiles" runat="server" Caption="<%$ Resources:ServerControls,TabControl_Files %>" TabPageControlId="pnlFiles" />
                <tstsc:TabPage ID="tabAssociations" runat="server" Caption="<%$ Resources:ServerControls,TabControl_Associations %>" TabPageControlId="pnlAssociations" />
            </tstsc:TabControl>
            <asp:Panel ID="pnlFiles" runat="server">
                <div class="Toolbar">
                    <tstsc:HyperLinkEx ID="lnkRefreshFiles" runat="server" NavigateUrl="javascript:void(0)" Text="<%$ Resources:Buttons,Refresh %>" />
                    <tstsc:DropMenu ID="btnFilters" runat="server" Text="<%$ Resources:Buttons,Filter %>" />
                </div>
                <tstsc:SortedGrid ID="grdSourceCodeFileList" runat="server" ArtifactPrefix="" WebServiceClass="Branonor.ElsaLix.Web.Services.Ajax.SourceCodeFileService" />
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
