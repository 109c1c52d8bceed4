<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SoapService.aspx.cs" Inherits="Branonor.ElsaLix.Web.Services.v5_0.SoapService1" %>
