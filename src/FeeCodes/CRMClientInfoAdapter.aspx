<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientInfoAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CRMClientInfoAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientInfoAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
