<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkFlowGridSource.aspx.cs" Inherits="CalbeRo.WorkFlow.WorkFlowGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WorkFlowGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
