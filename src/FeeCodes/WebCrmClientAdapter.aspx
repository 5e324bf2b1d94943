<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebCrmClientAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.WebCrmClientAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WebCrmClientAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
