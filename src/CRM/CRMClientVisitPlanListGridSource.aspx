<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitPlanListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitPlanListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitPlanListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
