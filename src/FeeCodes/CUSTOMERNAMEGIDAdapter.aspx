<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Adapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CUSTOMERNAMEGIDAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Adapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
