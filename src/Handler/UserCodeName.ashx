<%@ WebHandler Language="C#" CodeBehind="UserCodeName.ashx.cs" Class="CalbeRo.Handler.UserCodeName" %>
