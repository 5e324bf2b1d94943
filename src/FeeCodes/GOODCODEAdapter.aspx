<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GOODCODEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.GOODCODEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GOODCODEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
