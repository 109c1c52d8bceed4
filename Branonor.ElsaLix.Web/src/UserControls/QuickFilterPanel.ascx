<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="QuickFilterPanel.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.QuickFilterPanel" %>
<div class="QuickFilterPanel">
    <h4><asp:Localize runat="server" Text="<%$ Resources:Main,QuickFilterPanel_MyFilters %>" /></h4>
    <ul class="MyFilters">
        <asp:Repeater ID="rptMyFilters" runat="server">
            <ItemTemplate><li><%# Server.HtmlEncode((string)Eval("Name")) %></li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <h4><asp:Localize runat="server" Text="<%$ Resources:Main,QuickFilterPanel_SharedFilters %>" /></h4>
    <ul class="SharedFilters">
        <asp:Repeater ID="rptSharedFilters" runat="server">
            <ItemTemplate><li><%# Server.HtmlEncode((string)Eval("Name")) %></li></ItemTemplate>
        </asp:Repeater>
    </ul>
    <tstsc:LabelEx ID="lblNoFilters" runat="server" Text="<%$ Resources:Main,QuickFilterPanel_NoFilters %>" />
</div>
