<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CURRENCYIDAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CURRENCYIDAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CURRENCYIDAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
