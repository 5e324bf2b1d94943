<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PAYBANKACCOUNTAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.PAYBANKACCOUNTAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PAYBANKACCOUNTAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
