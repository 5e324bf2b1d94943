<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeFrtAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeFrtAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeFrtAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
