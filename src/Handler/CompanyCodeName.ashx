<%@ WebHandler Language="C#" CodeBehind="CompanyCodeName.ashx.cs" Class="CalbeRo.Handler.CompanyCodeName" %>
