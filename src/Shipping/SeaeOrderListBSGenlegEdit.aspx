<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderListBSGenlegEdit.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderListBSGenlegEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderListBSGenlegEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
