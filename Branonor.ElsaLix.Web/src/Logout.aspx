<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Logout.aspx.cs" Inherits="Branonor.ElsaLix.Web.Logout" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ElsaLix</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
