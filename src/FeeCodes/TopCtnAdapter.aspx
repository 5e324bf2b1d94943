<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TopCtnAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TopCtnAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TopCtnAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
