<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CLOSINGDATEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CLOSINGDATEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CLOSINGDATEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
