<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BLTYPEAdapter.cs" Inherits="CalbeRo.FeeCodes.BLTYPEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BLTYPEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
