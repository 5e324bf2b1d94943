<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikInfo.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikInfo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Each combo offers its adapter's choices beside its select and writes the one chosen into hd_comboX
        // (the form keeps names: the part after " | " of a client's, a user's or a goods' choice).
        function combo(name, url, hidden) {
            Combo.initName(name, url, hidden);
            var select = document.getElementById("ddl" + name);
            select.parentNode.insertBefore(document.getElementById("combo_" + name).parentNode, select);
        }
        function user() { return encodeURIComponent(document.getElementById("hdUserID").value); }
        function initComboCUSTOMERNAME() { combo("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCONTROLLER", "hd_comboCUSTOMERNAME"); }
        function initComboWMSOP() { combo("WMSOP", "../FeeCodes/OPAdapter.aspx?userID=" + user(), "hd_comboWMSOP"); }
        function initComboSTOREMAN() { combo("STOREMAN", "../FeeCodes/OPAdapter.aspx?userID=" + user(), "hd_comboSTOREMAN"); }
        function initComboTRUCK() { combo("TRUCK", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRUCK", "hd_comboTRUCK"); }
        // After a save: the list that opened the form shows it, and a new lot opens as the lot saved.
        function reloadParent(gid, handle) {
            if (window.opener && window.opener.search) window.opener.search();
            if (handle !== "edit") location.href = "PriteVikInfo.aspx?handle=edit&id=" + gid;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="add()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /> <input type="button" value="Recover" onclick="recover()" /></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <img id="ibPrint" runat="server" alt="Print" onclick="window.print()" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlTRUCK">TRUCK</label> <select id="ddlTRUCK" runat="server"><option value=""></option></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlWMSOP">WMSOP</label> <select id="ddlWMSOP" runat="server"><option value=""></option></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCLIENTBSNO">CLIENTBSNO</label> <asp:TextBox ID="tbCLIENTBSNO" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlSTOREMAN">STOREMAN</label> <select id="ddlSTOREMAN" runat="server"><option value=""></option></select>
        <div id="mygrid_recv" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>STORAGENAME</th><th>AREANAME</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>CHARGEUNIT</th><th>GOODSPACK</th><th>GOODSRKSL</th><th>ARFEE</th><th>APFEE</th><th>REMARK</th><th>GOODSPACKSTOCK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboWMSOP" runat="server" />
        <input type="hidden" id="hd_comboSTOREMAN" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
    <script type="text/javascript">
        var names = ["", "WmsIn2", "WmsIn3", "WmsIn4", "WmsIn5", "WmsIn6", "WmsIn7", "WmsIn8", "WmsIn9", "WmsIn10", "WmsIn11"];
        function load() {
            Grid.loadRows("grid", "PriteVikInfoGridSource.aspx?read=list&showcount=100&id=" + encodeURIComponent(document.getElementById("hdGID").value), null, function () {
                var body = document.getElementById("grid").tBodies[0];
                for (var i = 0; i < body.rows.length; i++)
                    for (var j = 1; j < names.length && j < body.rows[i].cells.length; j++) body.rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + body.rows[i].cells[j].textContent + "\" />";
            });
        }
        function add() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        function save() {
            var rows = Grid.json("grid", names), lines = [];
            for (var i = 0; i < rows.length; i++) {
                var line = { "$type": "CalbeRo.Models.JsonWmsInEntity, CalbeRo", WmsIn1: rows[i].id || "" };
                for (var j = 1; j < names.length; j++) line[names[j]] = j >= 6 && j <= 9 && rows[i][names[j]] === "" ? "0" : rows[i][names[j]];   // WmsIn7-WmsIn10 bind to decimal
                lines.push(line);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonWmsInGroupEntity, CalbeRo", JsonWmsInEntities: lines });
            document.forms[0].submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            for (var i = 0; i < ids.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", "PriteVikInfoGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[i]), false);
                req.send(null);
            }
            load();
        }
        // A chosen saved line gets back its saved values (recover answers its id, 0, then its cells, comma-separated).
        function recover() {
            var rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var req = new XMLHttpRequest();
                req.open("GET", "PriteVikInfoGridSource.aspx?read=recover&gid=" + encodeURIComponent(rows[i].getAttribute("data-id")), false);
                req.send(null);
                var values = req.responseText.split("<!DOCTYPE")[0].split(",");
                for (var j = 1; j < rows[i].cells.length && j + 1 < values.length; j++) {
                    var input = rows[i].cells[j].getElementsByTagName("input")[0];
                    if (input) input.value = values[j + 1];
                }
            }
        }
        load();
    </script>
</body>
</html>
