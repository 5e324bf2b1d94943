<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsLCLInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsLCLInfo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsLCLInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Each combo offers its adapter's choices beside its select and writes the one chosen into hd_comboX
        // (the form keeps names: the part after " | " of a client's, a user's or a goods' choice).
        function combo(name, url, hidden) {
            Combo.initName(name, url, hidden);
            var select = document.getElementById("ddl" + name);
            select.parentNode.insertBefore(document.getElementById("combo_" + name).parentNode, select);
        }
        function initComboCUSTOMERNAME() { combo("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCONTROLLER", "hd_comboCUSTOMERNAME"); }
        function initComboSTORAGENAME() { combo("STORAGENAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISWAREHOUSE", "hd_comboSTORAGENAME"); }
        function initComboTRUCKNAME() { combo("TRUCKNAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRUCK", "hd_comboTRUCKNAME"); }
        function initComboGOODSNAME() { combo("GOODSNAME", "WmsRateLCLGridSource.aspx?handle=goodslist", "hd_comboGOODSNAME"); }
        function reloadParent(gid, handle, associatedno) {
            if (window.opener && window.opener.search) window.opener.search();
            if (handle !== "edit") location.href = "WmsLCLInfo.aspx?handle=edit&id=" + gid + "&associatedno=" + associatedno;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="add('grid', lines)" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /> <input type="button" value="Recover" onclick="recover()" /></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <img id="ibPrint" runat="server" alt="Print" onclick="window.print()" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" /> <span id="lockstate"></span>
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBLNO">BLNO</label> <asp:TextBox ID="tbBLNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbFREESTORAGEPERIOD">FREESTORAGEPERIOD</label> <asp:TextBox ID="tbFREESTORAGEPERIOD" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="tbGOODSMODEL">GOODSMODEL</label> <asp:TextBox ID="tbGOODSMODEL" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <asp:DropDownList ID="ddlCHARGEUNIT" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="吨">吨</asp:ListItem><asp:ListItem Value="方">方</asp:ListItem><asp:ListItem Value="件">件</asp:ListItem><asp:ListItem Value="CBM">CBM</asp:ListItem></asp:DropDownList>
        <div id="mygrid_recv" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>GOODSPACK</th><th>GOODSRKSL</th><th>ARFEE</th><th>APFEE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="divadd_2" runat="server"><input type="button" value="Add" onclick="add('rates', rates)" /></div>
        <div id="divsave_2" runat="server"><input type="button" value="Save" onclick="saveRates()" /></div>
        <div id="divdel_2" runat="server"><input type="button" value="Delete" onclick="delRates()" /></div>
        <div id="divrollback_2" runat="server"></div>
        <div id="divrefresh_2" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv_2" runat="server"></div>
        <table id="rates" border="1"><thead><tr><th></th><th>FEEGRADE</th><th>FEESCALE</th><th>FEEPRICE</th><th>FEEUNIT</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="gainContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="dvOrderNumVal_3" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
        <div id="dvGOODSPACKText" runat="server"></div>
        <div id="dvGOODSPACKVal" runat="server"></div>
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
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
    </form>
    <script type="text/javascript">
        var lines = ["", "WmsIn2", "WmsIn3", "WmsIn4", "WmsIn5", "WmsIn6"];
        var rates = ["", "fgrade", "fscale", "fprice", "funit", "remark"];
        function uuid() {
            return "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
        }
        function editable(table, names) {
            var body = document.getElementById(table).tBodies[0];
            for (var i = 0; i < body.rows.length; i++)
                for (var j = 1; j < names.length && j < body.rows[i].cells.length; j++)
                    body.rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + body.rows[i].cells[j].textContent + "\" />";
        }
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function load() {
            Grid.loadRows("grid", "WmsLCLInfoGridSource.ashx?read=list&showcount=100&id=" + v("hdGID"), null, function () { editable("grid", lines); });
            Grid.loadRows("rates", "WmsRateLCLGridSource.aspx?handle=getrate&bsno=" + v("hdGID") + "&cus=" + v("hd_comboCUSTOMERNAME"), null, function () { editable("rates", rates); });
        }
        function add(table, names) { Grid.addRow(table, names).setAttribute("data-id", uuid()); }
        function save() {
            var rows = Grid.json("grid", lines), items = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonWmsInEntity3, CalbeRo", WmsIn1: rows[i].id || uuid() };
                for (var j = 1; j < lines.length; j++) item[lines[j]] = lines[j] === "WmsIn6" ? rows[i][lines[j]] : parseFloat(rows[i][lines[j]] || "0");
                items.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonWmsInGroupEntity3, CalbeRo", JsonWmsInEntities: items });
            document.forms[0].submit();
        }
        function saveRates() {
            var rows = Grid.json("rates", rates), cus = document.getElementById("hd_comboCUSTOMERNAME").value;
            // the grade and step days are whole numbers and the price a number: an empty box is 0
            for (var i = 0; i < rows.length; i++) {
                delete rows[i][""]; rows[i].cus = cus;
                for (var k = 1; k < rates.length; k++) if (rates[k] !== "funit" && rates[k] !== "remark" && rows[i][rates[k]] === "") rows[i][rates[k]] = "0";
            }
            document.getElementById("recvContainer_2").value = JSON.stringify(rows);
            document.forms[0].submit();
        }
        function call(url) { var req = new XMLHttpRequest(); req.open("GET", url, false); req.send(null); }
        function del() { var ids = Grid.selected("grid"); for (var i = 0; i < ids.length; i++) call("WmsLCLInfoGridSource.ashx?read=delete&gid=" + encodeURIComponent(ids[i])); load(); }
        function delRates() { var ids = Grid.selected("rates"); for (var i = 0; i < ids.length; i++) call("WmsRateLCLGridSource.aspx?handle=deleterate&gid=" + encodeURIComponent(ids[i])); load(); }
        // A chosen saved line gets back its saved values (recover answers its id, 0, then its cells, comma-separated).
        function recover() {
            var rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var values = answer("WmsLCLInfoGridSource.ashx?read=recover&gid=" + encodeURIComponent(rows[i].getAttribute("data-id"))).split(",");
                for (var j = 1; j < rows[i].cells.length && j + 1 < values.length; j++) rows[i].cells[j].firstChild.value = values[j + 1];
            }
        }
        // The lot's lock (books its fees) and unlock, through the in-bill list's grid source; getislock tells whether it is locked.
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function showLock() { document.getElementById("lockstate").innerHTML = answer("WmsLCLListGridData.aspx?handle=getislock&gids=" + v("hdGID")) === "1" ? "locked" : "not locked"; }
        function lock(handle) {
            var msg = answer("WmsLCLListGridData.aspx?handle=" + handle + "&gids=" + v("hdGID"));
            if (msg) alert(msg);
            showLock();
        }
        load();
        showLock();
    </script>
</body>
</html>
