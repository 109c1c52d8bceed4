<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TableOfContents.cs" Inherits="Branonor.ElsaLix.Web.Help.TableOfContents" %>
