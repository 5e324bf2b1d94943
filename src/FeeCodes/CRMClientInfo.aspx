<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientInfo.aspx.cs" Inherits="CalbeRo.FeeCodes.CRMClientInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientInfo</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
