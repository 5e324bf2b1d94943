<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TRANTYPEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TRANTYPEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TRANTYPEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
