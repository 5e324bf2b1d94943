<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitNotListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitNotListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitNotListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
