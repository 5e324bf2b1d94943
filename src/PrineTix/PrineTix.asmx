<%@ WebService Language="C#" CodeBehind="PrineTix.asmx.cs" Class="PrineTix.PrineTix" %>
