<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Shipperdetail.aspx.cs" Inherits="CalbeRo.FeeCodes.ShipperdetailAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Shipperdetail</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
