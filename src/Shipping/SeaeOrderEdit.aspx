<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderEdit.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
