<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PACKINGTYPEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.PACKINGTYPEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PACKINGTYPEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
