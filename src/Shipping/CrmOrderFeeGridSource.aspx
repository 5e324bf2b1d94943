<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmOrderFeeGridSource.aspx.cs" Inherits="CalbeRo.Shipping.CrmOrderFeeGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmOrderFeeGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
