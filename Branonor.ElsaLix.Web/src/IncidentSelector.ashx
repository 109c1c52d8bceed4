<%@ WebHandler Language="C#" CodeBehind="IncidentSelector.ashx.cs" Class="Branonor.ElsaLix.Web.IncidentSelector" %>
