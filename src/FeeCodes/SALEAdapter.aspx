<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SALEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SALEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SALEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
