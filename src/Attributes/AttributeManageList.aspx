<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeManageList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeManageList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeManageList</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
