<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientSaleIndex.Aspx.cs" Inherits="CalbeRo.CRM.CRMClientSaleIndex" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientSaleIndex</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdUserID" runat="server" />
    </form>
</body>
</html>
