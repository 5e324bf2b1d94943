<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpBlissueAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.OpBlissueAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpBlissueAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
