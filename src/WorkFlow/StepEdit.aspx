<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StepEdit.aspx.cs" Inherits="CalbeRo.WorkFlow.StepEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>StepEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_steps" runat="server"></div>
        <input type="hidden" id="h_workflowid" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_showname" runat="server" />
        <input type="hidden" id="h_cache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <table id="grid" border="1"><thead><tr><th>id</th><th>no</th><th>name</th><th>desp</th><th>must</th><th>last</th><th>parallel</th><th>dept</th><th>remark</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add" onclick="add()" />
        <input type="submit" value="Save" onclick="save()" />
    </form>
    <script type="text/javascript">
        var names = ["id", "no", "name", "desp", "must", "last", "parallel", "dept", "remark"];
        Grid.load("grid", "WorkFlowGridSource.aspx?handle=steplist&flowid=" + document.getElementById("h_workflowid").value, null, function (rows) {
            var body = document.getElementById("grid").tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            for (var i = 0; i < rows.length; i++) {
                var d = rows[i].data, tr = Grid.addRow("grid", names);
                var values = [rows[i].id, d[1], d[2], d[3], d[6], d[7], d[8], d[9], ""];
                for (var j = 0; j < names.length; j++) tr.cells[j].getElementsByTagName("input")[0].value = values[j];
            }
        });
        function add() {
            var tr = Grid.addRow("grid", names), id = "";
            for (var i = 0; i < 32; i++) id += "0123456789abcdef".charAt(Math.floor(Math.random() * 16)) + (i == 7 || i == 11 || i == 15 || i == 19 ? "-" : "");
            tr.cells[0].getElementsByTagName("input")[0].value = id;
        }
        function save() {
            document.getElementById("h_cache").value = JSON.stringify(Grid.json("grid", names));
            document.getElementById("h_post").value = "1";
        }
    </script>
</body>
</html>
