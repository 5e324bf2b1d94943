<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TOTALNOAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TOTALNOAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TOTALNOAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
