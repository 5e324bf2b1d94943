<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
