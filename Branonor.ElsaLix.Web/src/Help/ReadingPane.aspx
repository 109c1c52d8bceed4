<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReadingPane.aspx.cs" Inherits="Branonor.ElsaLix.Web.Help.ReadingPane" %>
