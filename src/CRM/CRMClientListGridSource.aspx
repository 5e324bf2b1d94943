<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
