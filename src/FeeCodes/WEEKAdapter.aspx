<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WEEKAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.WEEKAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WEEKAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
