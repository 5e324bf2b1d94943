<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrinolorAjax.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorAjax" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BrinolorAjax</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
