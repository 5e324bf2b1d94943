<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SubCompSeaeDefAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SubCompSeaeDefAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SubCompSeaeDefAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
