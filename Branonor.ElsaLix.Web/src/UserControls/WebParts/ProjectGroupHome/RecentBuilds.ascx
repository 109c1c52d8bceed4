<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RecentBuilds.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectGroupHome.RecentBuilds" %>
<tstsc:GridViewEx ID="grdBuildList" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" DataKeyNames="BuildId">
    <Columns>
        <asp:TemplateField HeaderText="<%$ Resources:Fields,Project %>">
            <ItemTemplate>
                <tstsc:HyperLinkEx ID="lnkBuildProject" runat="server" Text='<%# "PR" + Eval("ProjectId") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="ReleaseVersionNumber" HeaderText="<%$ Resources:Fields,Release %>" HtmlEncode="true" />
        <tstsc:NameDescriptionFieldEx DataField="Name" HeaderText="<%$ Resources:Fields,Name %>" />
        <asp:BoundField DataField="BuildStatusName" HeaderText="<%$ Resources:Fields,Status %>" HtmlEncode="true" />
        <asp:BoundField DataField="LastUpdateDate" HeaderText="<%$ Resources:Fields,LastUpdateDate %>" DataFormatString="{0:d-MMM-yyyy HH:mm}" />
    </Columns>
</tstsc:GridViewEx>
<tstsc:LabelEx ID="lblNoData" runat="server" />
<tstsc:ScriptManagerProxyEx ID="ajxScriptManager" runat="server" />
