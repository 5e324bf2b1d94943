<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkFlowStepList.aspx.cs" Inherits="CalbeRo.WorkFlow.WorkFlowStepList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WorkFlowStepList</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
