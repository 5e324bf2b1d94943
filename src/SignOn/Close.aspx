<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Close.aspx.cs" Inherits="CalbeRo.SignOn.Close" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Close</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
