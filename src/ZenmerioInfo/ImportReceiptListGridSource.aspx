<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportReceiptListGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.ImportReceiptListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportReceiptListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
