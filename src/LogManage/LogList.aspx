<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogList.aspx.cs" Inherits="CalbeRo.LogManage.LogList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LogList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>NAME</th><th>LOGTYPE</th><th>LOGTIME</th><th>LOGCONTENT</th><th>SHOWNAME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "LogGrid.aspx?handle=list&cur_page=1&show_page=30");
    </script>
</body>
</html>
