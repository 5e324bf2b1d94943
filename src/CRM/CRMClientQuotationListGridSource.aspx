<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientQuotationListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientQuotationListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientQuotationListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
