<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Help.aspx.cs" Inherits="Branonor.ElsaLix.Web.Help.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Help</title>
    <tstsc:ThemeStylePlaceHolder ID="themeStylePlaceHolder" runat="server" />
</head>
<body>
    <form id="aspNet" runat="server">
        <tstsc:ScriptManagerEx ID="ajxScriptManager" runat="server" />
        <div class="HelpHeader">
            <h1><asp:Literal ID="ltrHelpSystemName" runat="server" /></h1>
            <tstsc:HyperLinkEx ID="lnkCompany" runat="server" NavigateUrl="~/Default.aspx" Text="ElsaLix" />
        </div>
        <div class="HelpNavigation">
            <div id="tableOfContentsTab" runat="server" class="TableOfContents"></div>
            <div id="indexTab" runat="server" class="Index" style="display: none"></div>
        </div>
        <div id="readingPane" runat="server" class="ReadingPane"></div>
    </form>
    <script type="text/javascript">
        var helpCurrentSection = '<%= CurrentSection %>';
    </script>
</body>
</html>
