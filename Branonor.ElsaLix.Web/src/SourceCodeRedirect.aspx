<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SourceCodeRedirect.cs" Inherits="Branonor.ElsaLix.Web.SourceCodeRedirect" %>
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
