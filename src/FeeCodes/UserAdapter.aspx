<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.UserAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
