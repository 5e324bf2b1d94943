<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsInAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.WmsInAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsInAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
