<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactAnniversaryListGridSource.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactAnniversaryListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactAnniversaryListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
