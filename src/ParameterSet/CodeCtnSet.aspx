<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCtnSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCtnSet" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCtnSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the ten containers that the bills show (code_ctn_disp), each a combo of the container codes
        function freshCTN1() {
            var url = "../FeeCodes/TopCtnAdapter.aspx?ddl=1";
            Combo.init("CTN1", url, "hd_comboCTN1");
            Combo.init("CTN2", url, "hd_comboCTN2");
            Combo.init("CTN3", url, "hd_comboCTN3");
            Combo.init("CTN4", url, "hd_comboCTN4");
            Combo.init("CTN5", url, "hd_comboCTN5");
            Combo.init("CTN6", url, "hd_comboCTN6");
            Combo.init("CTN7", url, "hd_comboCTN7");
            Combo.init("CTN8", url, "hd_comboCTN8");
            Combo.init("CTN9", url, "hd_comboCTN9");
            Combo.init("CTN10", url, "hd_comboCTN10");
        }
        function saveCTN() {
            document.getElementById("hdCTN").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Rollback" onclick="Grid.recover('grid', 'CodeCtnSetGridSource.aspx', 'recover')" />
        <input type="button" value="Delete" onclick="del()" />
        <table id="grid" border="1"><thead><tr><th>CTNSIZE</th><th>CTNTYPE</th><th>CTN</th><th>EDICODE</th><th>CTNWEIGHT</th><th>EEXPLAIN</th><th>CEXPLAIN</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="div2" runat="server"></div>
        <div id="div5" runat="server"></div>
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdCTN" runat="server" />
        <input type="button" value="Save shown containers" onclick="saveCTN()" />
        <input type="hidden" id="hd_comboCTN1" runat="server" />
        <input type="hidden" id="hd_comboCTN2" runat="server" />
        <input type="hidden" id="hd_comboCTN3" runat="server" />
        <input type="hidden" id="hd_comboCTN4" runat="server" />
        <input type="hidden" id="hd_comboCTN5" runat="server" />
        <input type="hidden" id="hd_comboCTN6" runat="server" />
        <input type="hidden" id="hd_comboCTN7" runat="server" />
        <input type="hidden" id="hd_comboCTN8" runat="server" />
        <input type="hidden" id="hd_comboCTN9" runat="server" />
        <input type="hidden" id="hd_comboCTN10" runat="server" />
    </form>
    <script type="text/javascript">
        // the grid's columns, as the code-behind's JsonCodeCtnSetEntity names them (CodeCtnSet1 is the row's id)
        var names = ["CodeCtnSet2", "CodeCtnSet3", "CodeCtnSet4", "CodeCtnSet5", "CodeCtnSet6", "CodeCtnSet7", "CodeCtnSet8"];
        function search() {
            Grid.loadChoices("grid", "CodeCtnSetGridSource.aspx?read=1", null, function () {
                var cells = document.getElementById("grid").tBodies[0].getElementsByTagName("td");
                for (var i = 0; i < cells.length; i++) cells[i].contentEditable = "true";
            });
        }
        // the edited rows as the JSON that the code-behind reads from recvContainer
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonCodeCtnSetEntity, CalbeRo" };
                item["CodeCtnSet1"] = rows[i].id || "";
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                item["CodeCtnSet6"] = item["CodeCtnSet6"] || "0"; // the weight is a number (decimal) to the code-behind
                list.push(item);
            }
            var group = { "$type": "CalbeRo.Models.JsonCodeCtnSetGroupEntity, CalbeRo" };
            group["JsonCodeCtnSetEntities"] = list;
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
            req.open("GET", "CodeCtnSetGridSource.aspx?read=delete&gid=" + ids[0], false);
            req.send(null);
            search();
        }
        search();
    </script>
</body>
</html>
