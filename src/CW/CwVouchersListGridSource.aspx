<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersListGridSource.aspx.cs" Inherits="CalbeRo.CW.CwVouchersListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
