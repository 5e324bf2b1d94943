<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientAssignListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientAssignListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientAssignListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
