<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMInfoFaqListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMInfoFaqListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMInfoFaqListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
