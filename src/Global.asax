<%@ Application Codebehind="Global.asax.cs" Inherits="CalbeRo.Global" Language="C#" %>
