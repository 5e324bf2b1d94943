<%@ WebHandler Language="C#" CodeBehind="CURRENCYDESCRIPTIONAdapter.ashx.cs" Class="CalbeRo.FeeCodes.CURRENCYDESCRIPTIONAdapter" %>
