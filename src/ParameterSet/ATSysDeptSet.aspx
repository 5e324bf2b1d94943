<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATSysDeptSet.aspx.cs" Inherits="CalbeRo.ParameterSet.ATSysDeptSet" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATSysDeptSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <div id="divsave" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Rollback" onclick="Grid.recover('grid', 'ATSysDeptSetGridSource.aspx', 'recover')" />
        <table id="grid" border="1"><thead><tr><th>NAME</th><th>DEPTNAME</th><th>FINANCESOFTCODE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="ISFINANCESOFTCODE" runat="server" />
    </form>
    <script type="text/javascript">
        // the grid's columns, as the code-behind's JsonSysDeptEntity names them (SysDept1 is the row's id)
        var names = ["SysDept2", "SysDept3", "SysDept4"];
        function search() {
            Grid.load("grid", "ATSysDeptSetGridSource.aspx?read=1" + "&codename=" + escape(document.getElementById("tbCODENAME").value), null, function () {
                var cells = document.getElementById("grid").tBodies[0].getElementsByTagName("td");
                for (var i = 0; i < cells.length; i++) cells[i].contentEditable = "true";
            });
        }
        // the edited rows as the JSON that the code-behind reads from recvContainer
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonSysDeptEntity, CalbeRo" };
                item["SysDept1"] = rows[i].id;
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                list.push(item);
            }
            var group = { "$type": "CalbeRo.Models.JsonSysDeptGroupEntity, CalbeRo" };
            group["JsonSysDeptEntities"] = list;
            document.getElementById("recvContainer").value = JSON.stringify(group);
            document.getElementById("form1").submit();
        }
        search();
    </script>
</body>
</html>
