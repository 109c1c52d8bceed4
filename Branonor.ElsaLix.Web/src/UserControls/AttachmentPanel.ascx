<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="AttachmentPanel.ascx.cs" Inherits="Branonor.ElsaLix.Web.UserControls.AttachmentPanel" %>
