<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MIDNUMAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.MIDNUMAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MIDNUMAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
