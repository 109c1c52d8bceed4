<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="Branonor.ElsaLix.Web._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ElsaLix</title>
</head>
<body>
    <form id="Form1" runat="server">
    </form>
</body>
</html>
