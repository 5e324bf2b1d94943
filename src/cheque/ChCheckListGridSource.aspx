<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckListGridSource.aspx.cs" Inherits="CalbeRo.Cheque.ChCheckListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
