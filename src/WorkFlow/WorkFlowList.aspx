<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkFlowList.aspx.cs" Inherits="CalbeRo.WorkFlow.WorkFlowList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WorkFlowList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_workflow" runat="server"></div>
    </form>
</body>
</html>
