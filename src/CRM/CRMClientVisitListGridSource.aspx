<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
