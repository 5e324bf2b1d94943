<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OPERATORAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.OPERATORAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OPERATORAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
