<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OPAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.OPAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OPAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
