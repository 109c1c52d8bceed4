<%@ Application Codebehind="Global.asax.cs" Inherits="Branonor.ElsaLix.Web.Global" Language="C#" %>
