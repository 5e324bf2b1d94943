<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrinolorEdit.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BrinolorEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
