<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OPERATORCODEAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.OPERATORCODEAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OPERATORCODEAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
