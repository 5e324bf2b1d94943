<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactAllListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactAllListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactAllListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
