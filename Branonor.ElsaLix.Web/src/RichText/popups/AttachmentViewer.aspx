<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttachmentViewer.aspx.cs" Inherits="Branonor.ElsaLix.Web.RichText.popups.AttachmentViewer" %>
