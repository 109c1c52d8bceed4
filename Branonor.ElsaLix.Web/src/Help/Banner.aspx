<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Banner.aspx.cs" Inherits="Branonor.ElsaLix.Web.Help.Banner" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Help</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Label ID="lblProductName" runat="server" /> Online Help</h2>
    </form>
</body>
</html>
