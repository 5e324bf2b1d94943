<%@ WebHandler Language="C#" CodeBehind="Login.ashx.cs" Class="CalbeRo.Handler.Login" %>
