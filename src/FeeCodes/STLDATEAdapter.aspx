<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="STLDATEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.STLDATEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>STLDATEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
