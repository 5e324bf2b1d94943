<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ModuleGridSource.aspx.cs" Inherits="CalbeRo.Modules.ModuleGridSource" %>
