<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FullScreenIE.aspx.cs" Inherits="Branonor.ElsaLix.Web.RichText.popups.FullScreenIe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>ElsaLix</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
