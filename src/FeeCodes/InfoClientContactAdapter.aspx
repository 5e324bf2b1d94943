<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InfoClientContactAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.InfoClientContactAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InfoClientContactAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
