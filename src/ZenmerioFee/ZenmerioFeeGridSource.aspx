<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ZenmerioFeeGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioFee.ZenmerioFeeGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ZenmerioFeeGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
