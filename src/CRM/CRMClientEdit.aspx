<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientEdit.aspx.cs" Inherits="CalbeRo.CRM.CRMClientEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
