<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATCwAccitemsSet.aspx.cs" Inherits="CalbeRo.ParameterSet.ATCwAccitemsSet" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATCwAccitemsSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Rollback" onclick="Grid.recover('grid', 'ATCwAccitemsSetGridSource.aspx', 'recover')" />
        <input type="button" value="Delete" onclick="del()" />
        <table id="grid" border="1"><thead><tr><th>ACCID</th><th>ACCNAME</th><th>DC</th><th>ISFCY</th><th>ISDEPTACC</th><th>ISEMPLACC</th><th>ISCORPACC</th><th>ISITEMACC</th><th>REMARKS</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
    <script type="text/javascript">
        // the grid's columns, as the code-behind's JsonATCwAccitemsSetEntity names them (ATCwAccitemsSet1 is the row's id)
        var names = ["ATCwAccitemsSet2", "ATCwAccitemsSet3", "ATCwAccitemsSet4", "ATCwAccitemsSet5", "ATCwAccitemsSet6", "ATCwAccitemsSet7", "ATCwAccitemsSet8", "ATCwAccitemsSet9", "ATCwAccitemsSet10"];
        function search() {
            Grid.loadChoices("grid", "ATCwAccitemsSetGridSource.aspx?read=1", null, function () {
                var cells = document.getElementById("grid").tBodies[0].getElementsByTagName("td");
                for (var i = 0; i < cells.length; i++) cells[i].contentEditable = "true";
                // DC: the chosen value (loadChoices made its select from the grid source's options), then its choices (借/贷)
                var rows = document.getElementById("grid").tBodies[0].rows;
                for (var r = 0; r < rows.length; r++) {
                    var dc = rows[r].cells[2], value = (dc.getElementsByTagName("select")[0] || { value: dc.textContent }).value;
                    dc.contentEditable = "false";
                    dc.innerHTML = "<select><option>借</option><option>贷</option></select>";
                    dc.firstChild.value = value;
                }
            });
        }
        // the edited rows as the JSON that the code-behind reads from recvContainer
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonATCwAccitemsSetEntity, CalbeRo" };
                item["ATCwAccitemsSet1"] = rows[i].id;
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                // the yes/no columns (ISFCY ... ISITEMACC) are booleans
                for (var k = 5; k <= 9; k++) item["ATCwAccitemsSet" + k] = item["ATCwAccitemsSet" + k] === "1" || item["ATCwAccitemsSet" + k] === "true";
                list.push(item);
            }
            var group = { "$type": "CalbeRo.Models.JsonATCwAccitemsSetGroupEntity, CalbeRo" };
            group["JsonATCwAccitemsSetEntities"] = list;
            document.getElementById("recvContainer").value = JSON.stringify(group);
            document.getElementById("form1").submit();
        }
        function add() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) {
                var r = Math.random() * 16 | 0;
                return (c === "x" ? r : (r & 3 | 8)).toString(16);
            });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        function del() {
            var ids = Grid.selected("grid");
            if (!ids.length) return;
            var req = new XMLHttpRequest();
            req.open("GET", "ATCwAccitemsSetGridSource.aspx?read=delete&gid=" + ids[0], false);
            req.send(null);
            search();
        }
        search();
    </script>
</body>
</html>
