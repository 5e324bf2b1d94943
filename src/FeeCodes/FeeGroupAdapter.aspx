<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeGroupAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.FEEGROUPAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeGroupAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
