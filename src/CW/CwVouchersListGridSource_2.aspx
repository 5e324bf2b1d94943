<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersListGridSource_2.aspx.cs" Inherits="CalbeRo.CW.CwVouchersListGridSource_2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersListGridSource_2</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
