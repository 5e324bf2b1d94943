<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserManageList.aspx.cs" Inherits="CalbeRo.Users.UserManageList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserManageList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_user" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>CODENAME</th><th>SHOWNAME</th><th>COMPANY</th><th>DEPTNAME</th><th>OFFICEPHONE</th><th>FAX</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Delete" onclick="del()" />
    </form>
    <script type="text/javascript">
        function load() { Grid.load("grid", "UserGridSource.aspx?handle=list", "hid_id"); }
        function del() {
            var req = new XMLHttpRequest();
            req.open("GET", "UserGridSource.aspx?handle=deleteuser&checkuser=" + document.getElementById("hid_id").value, false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
