<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogList.aspx.cs" Inherits="CalbeRo.LogManage.LogList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LogList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_log" runat="server"></div>
    </form>
</body>
</html>
