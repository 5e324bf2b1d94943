<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CLIENTCURRENCYIDAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CLIENTCURRENCYIDAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CLIENTCURRENCYIDAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
