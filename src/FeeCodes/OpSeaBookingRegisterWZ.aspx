<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaBookingRegisterWZ.aspx.cs" Inherits="CalbeRo.FeeCodes.OpSeaServices" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaBookingRegisterWZ</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
