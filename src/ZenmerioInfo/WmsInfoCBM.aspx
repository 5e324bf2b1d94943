<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsInfoCBM.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsInfoCBM" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsInfoCBM</title>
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
        function initComboARCLIENT() { combo("ARCLIENT", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboARCLIENT"); }
        function initComboTRUCKNAME() { combo("TRUCKNAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRUCK", "hd_comboTRUCKNAME"); }
        function initComboGOODSNAME() { combo("GOODSNAME", "../ZenmerioFee/WmsRateGridSource.aspx?handle=goodslist", "hd_comboGOODSNAME"); }
        function reloadParent(gid, handle, associatedno) {
            if (window.opener && window.opener.search) window.opener.search();
            if (handle !== "edit") location.href = "WmsInfoCBM.aspx?handle=edit&id=" + gid + "&associatedno=" + associatedno;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="add('grid', lines)" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del('grid', 'WmsInfoCBMGridSource.aspx')" /> <input type="button" value="Recover" onclick="recover('grid', 'WmsInfoCBMGridSource.aspx')" /></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <img id="ibPrint" runat="server" alt="Print" onclick="window.print()" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" /> <span id="lockstate"></span>
        <label for="txt_blno2">blno2</label> <input type="text" id="txt_blno2" runat="server" />
        <label for="txt_customno2">customno2</label> <input type="text" id="txt_customno2" runat="server" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="Button2" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Button1" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbWMSNO">WMSNO</label> <asp:TextBox ID="tbWMSNO" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBLNO">BLNO</label> <asp:TextBox ID="tbBLNO" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="label16" runat="server" />
        <label for="tbCUSTOMNO">CUSTOMNO</label> <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCUSTNO">CUSTNO</label> <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlARCLIENT">ARCLIENT</label> <select id="ddlARCLIENT" runat="server"><option value=""></option></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbFREESTORAGEPERIOD">FREESTORAGEPERIOD</label> <asp:TextBox ID="tbFREESTORAGEPERIOD" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="tbSTARTBILLINGDATE">STARTBILLINGDATE</label> <asp:TextBox ID="tbSTARTBILLINGDATE" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <asp:DropDownList ID="ddlCHARGEUNIT" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="吨">吨</asp:ListItem><asp:ListItem Value="方">方</asp:ListItem><asp:ListItem Value="件">件</asp:ListItem><asp:ListItem Value="CBM">CBM</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label25" runat="server" />
        <label for="tbFREESTORAGEPERIODAP">FREESTORAGEPERIODAP</label> <asp:TextBox ID="tbFREESTORAGEPERIODAP" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="tbSTARTBILLINGDATEAP">STARTBILLINGDATEAP</label> <asp:TextBox ID="tbSTARTBILLINGDATEAP" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="lbPKGS" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:Label ID="lbBALES" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:Label ID="lbKGS" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:Label ID="lbNETWEIGHT" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:Label ID="lbCBM" runat="server" />
        <div id="mygrid_recv" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>CTNALL</th><th>CNTRNO</th><th>SEALNO</th><th>GOODSGRADE</th><th>GOODSMODEL</th><th>GOODSSTANDARD</th><th>GOODSTHICKNESS</th><th>GOODSWIDTH</th><th>GOODSLENGTH</th><th>GOODSSLICE</th><th>GOODSPACK</th><th>GOODSRKSL</th><th>ARFEE</th><th>APFEE</th><th>STACKLOCATION</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="divadd2" runat="server"><input type="button" value="Add" onclick="add('rates', rates)" /></div>
        <div id="divsave2" runat="server"><input type="button" value="Save" onclick="saveRates()" /></div>
        <div id="divdel2" runat="server"><input type="button" value="Delete" onclick="del('rates', 'WmsRateGridSource.aspx')" /> <input type="button" value="Recover" onclick="recover('rates', 'WmsRateGridSource.aspx')" /></div>
        <div id="divrefresh2" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_recv_2" runat="server"></div>
        <table id="rates" border="1"><thead><tr><th></th><th>FEEGRADE</th><th>FEETYPE</th><th>FEESCALE</th><th>FEEUNIT</th><th>FEEPRICE</th><th>ADDPRICE</th><th>CAPPRICE</th><th>ENDBILLINGDATE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="gainContainer_2" runat="server" />
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvGOODSPACKText" runat="server"></div>
        <div id="dvGOODSPACKVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <div id="Div1" runat="server"></div>
        <div id="Div2" runat="server"></div>
        <div id="dvCNTRTOTAL" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboARCLIENT" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdISCHANGE" runat="server" />
    </form>
    <script type="text/javascript">
        var lines = ["", "WmsIn2", "WmsIn3", "WmsIn4", "WmsIn5", "WmsIn6", "WmsIn7", "WmsIn8", "WmsIn9", "WmsIn10", "WmsIn11", "WmsIn12", "WmsIn13", "WmsIn14", "WmsIn15", "WmsIn16", "WmsIn17"];
        var rates = ["", "fgrade", "feetype", "fscale", "funit", "fprice", "addprice", "capprice", "endbillingdate", "remark"];
        function uuid() {
            return "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
        }
        function editable(table, names) {
            var body = document.getElementById(table).tBodies[0];
            for (var i = 0; i < body.rows.length; i++)
                for (var j = 1; j < names.length && j < body.rows[i].cells.length; j++) {
                    var select = body.rows[i].cells[j].getElementsByTagName("option").length, value = body.rows[i].cells[j].firstChild ? body.rows[i].cells[j].firstChild.nodeValue : "";
                    body.rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + (select ? value : body.rows[i].cells[j].textContent) + "\" />";
                }
        }
        function load() {
            var id = encodeURIComponent(document.getElementById("hdGID").value);
            Grid.loadRows("grid", "WmsInfoCBMGridSource.aspx?read=list&showcount=100&id=" + id + "&goodname=" + encodeURIComponent(document.getElementById("hd_comboGOODSNAME").value), null, function () { editable("grid", lines); });
            Grid.loadRows("rates", "WmsRateGridSource.aspx?read=list&showcount=100&id=" + id, null, function () { editable("rates", rates); });
        }
        function add(table, names) { Grid.addRow(table, names).setAttribute("data-id", uuid()); }
        function save() {
            var rows = Grid.json("grid", lines), items = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonWmsInEntity4, CalbeRo", WmsIn1: rows[i].id || uuid() };
                for (var j = 1; j < lines.length; j++) item[lines[j]] = rows[i][lines[j]];
                items.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonWmsInGroupEntity4, CalbeRo", JsonWmsInEntities: items });
            document.forms[0].submit();
        }
        function saveRates() {
            var rows = Grid.json("rates", rates), cus = document.getElementById("hd_comboCUSTOMERNAME").value;
            // the grade, type and step days are whole numbers and the prices numbers: an empty box is 0
            for (var i = 0; i < rows.length; i++) {
                delete rows[i][""]; rows[i].cus = cus;
                for (var k = 1; k < rates.length; k++) if (rates[k] !== "funit" && rates[k] !== "endbillingdate" && rates[k] !== "remark" && rows[i][rates[k]] === "") rows[i][rates[k]] = "0";
            }
            document.getElementById("recvContainer_2").value = JSON.stringify(rows);
            document.forms[0].submit();
        }
        function del(table, source) {
            var ids = Grid.selected(table);
            for (var i = 0; i < ids.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", source + "?read=delete&gid=" + encodeURIComponent(ids[i]), false);
                req.send(null);
            }
            load();
        }
        // A chosen saved line gets back its saved values (recover answers its id, 0, then its cells, comma-separated).
        function recover(table, source) {
            var rows = document.getElementById(table).tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var req = new XMLHttpRequest();
                req.open("GET", source + "?read=recover&gid=" + encodeURIComponent(rows[i].getAttribute("data-id")), false);
                req.send(null);
                var values = req.responseText.split("<!DOCTYPE")[0].split(",");
                for (var j = 1; j < rows[i].cells.length && j + 1 < values.length; j++) {
                    var input = rows[i].cells[j].getElementsByTagName("input")[0];
                    if (input) input.value = values[j + 1];
                }
            }
        }
        // The bill's lock (books its fees) and unlock, through the in-bill list's grid source; getislock tells whether it is locked.
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function showLock() { document.getElementById("lockstate").innerHTML = answer("WmsListGridSource.aspx?handle=getislock&gids=" + encodeURIComponent(document.getElementById("hdGID").value)) === "1" ? "locked" : "not locked"; }
        function lock(handle) {
            var msg = answer("WmsListGridSource.aspx?handle=" + handle + "&gids=" + encodeURIComponent(document.getElementById("hdGID").value));
            if (msg) alert(msg);
            showLock();
        }
        load();
        showLock();
    </script>
</body>
</html>
