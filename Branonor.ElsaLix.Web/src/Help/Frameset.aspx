<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Frameset.aspx.cs" Inherits="Branonor.ElsaLix.Web.Help.Frameset" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD HTML 4.01 Frameset//EN" "http://www.w3.org/TR/html4/frameset.dtd">
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Help</title>
</head>
<frameset id="frmHelpCenter" runat="server" rows="60,*">
    <frame id="ftmBanner" runat="server" name="Banner" src="Banner.aspx" scrolling="no" />
    <frameset cols="250,*">
        <frame id="frmTableOfContents" runat="server" name="TableOfContents" />
        <frame id="frmReadingPane" runat="server" name="ReadingPane" />
    </frameset>
</frameset>
</html>
