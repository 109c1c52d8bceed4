<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SourceCodeCommits.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.SourceCodeCommits" %>
<tstsc:GridViewEx ID="grdSourceCodeCommits" runat="server" AutoGenerateColumns="false" CssClass="DataGrid" ShowHeaderWhenEmpty="true">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="<%$ Resources:Fields,Revision %>" HtmlEncode="true" />
        <asp:BoundField DataField="AuthorName" HeaderText="<%$ Resources:Fields,Author %>" HtmlEncode="true" />
        <asp:BoundField DataField="Message" HeaderText="<%$ Resources:Fields,Message %>" HtmlEncode="true" />
        <asp:BoundField DataField="UpdateDate" HeaderText="<%$ Resources:Fields,Date %>" DataFormatString="{0:d-MMM-yyyy HH:mm}" />
    </Columns>
</tstsc:GridViewEx>
