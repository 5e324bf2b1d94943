<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGridSource.aspx.cs" Inherits="CalbeRo.Users.UserGridSource" %>
