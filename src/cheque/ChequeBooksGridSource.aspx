<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChequeBooksGridSource.aspx.cs" Inherits="CalbeRo.cheque.ChequeBooksGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChequeBooksGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
