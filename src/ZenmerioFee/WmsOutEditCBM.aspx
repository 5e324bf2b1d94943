<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutEditCBM.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutEditCBM" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutEditCBM</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The in-bill lines in stock by volume (the grid source's rows) with the outbound quantities, fees, truck
        // and remark entered on each; the bill's fields and the lines with a quantity go to WoContainer and
        // WoDetailContainer, h_post says which save (2: outbound bill, 3: cargo right transfer).
        var names = ["chk", "cust", "blno", "bsno", "indate", "startbillingdate", "goodsgrade", "goodsname", "goodsmodel", "goodsstandard", "thickness", "width", "length", "goodsslice", "packstock", "stock",
            "outpacknum", "outnum", "arfee", "apfee", "truckno", "remark", "storage", "opseaibsno", "kgs", "outcus", "inbsno", "wmsoutdetailgid", "startbillingdateap", "packstockedit", "stockedit"];
        function v(id) { var e = document.getElementById(id); return e ? e.value : ""; }
        // The combos are plain selects, each with a text box beside it; a saved bill opens again for editing.
        function reloadParentEdit(gid) { location.href = "WmsOutEditCBM.aspx?handle=edit&outgid=" + gid; }
        function reloadParent(gid) { reloadParentEdit(gid); }
        // Each combo offers its adapter's choices beside its select and writes the one chosen into its hidden field
        // (the form keeps names: the part after " | " of a client's choice).
        function combo(name, url, hidden, select) {
            Combo.initName(name, url, hidden);
            select = document.getElementById(select);
            select.parentNode.insertBefore(document.getElementById("combo_" + name).parentNode, select);
        }
        function initcomboOutCustomer() { combo("OutCustomer", "../FeeCodes/WebCrmClientAdapter.aspx", "h_outcustomer", "sel_outcustomer"); }
        function initComboTRUCKNAME() { combo("TRUCKNAME", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRUCK", "hd_comboTRUCKNAME", "ddlTRUCKNAME"); }
        function initComboARCLIENT() { combo("ARCLIENT", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboARCLIENT", "ddlARCLIENT"); }
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function search() {
            var edit = v("h_Handle") === "edit";
            var query = { opseaibsno: v("h_opseaibsno"), cus: v("tb_customer2") || v("sel_customer2"), blno: v("txt_blno2"), goodsmodel: v("txt_goodsmodel2"), GOODSSTANDARD: v("txt_GOODSSTANDARD2"), wmsno: v("txt_wmsno2"), store: v("sel_storage2") };
            var url = edit ? "WmsOutEditCBMGridSource.aspx?handle=wmsinlistedit&wmsoutbsno=" + encodeURIComponent(v("h_outbsno")) + "&bsno=" + encodeURIComponent(v("h_opseaibsno"))
                : "WmsOutEditCBMGridSource.aspx?handle=wmsinlist&search=" + encodeURIComponent(JSON.stringify(query));
            Grid.load("wmsin", url, null, function () {
                var rows = document.getElementById("wmsin").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) {
                    for (var j = 16; j <= 21; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + rows[i].cells[j].textContent.replace(/^\s+|\s+$/g, "") + "\" />";
                    rows[i].addEventListener("click", lotChosen);
                }
            });
        }
        // A chosen line brings its lot's customs number where the bill has none.
        function lotChosen() {
            if (!v("txt_customno")) document.getElementById("txt_customno").value = answer("WmsOutEditCBMGridSource.aspx?handle=getCustomno&id=" + encodeURIComponent(this.getAttribute("data-id")));
        }
        function save() {
            var lines = [], all = Grid.json("wmsin", names), first = null;
            for (var i = 0; i < all.length; i++) if (+all[i].outnum > 0 || +all[i].outpacknum > 0) { lines.push(all[i]); first = first || all[i]; }
            if (!first) { alert("no lines"); return; }
            var outnum = 0, outpacknum = 0;
            for (i = 0; i < lines.length; i++) { outnum += +lines[i].outnum || 0; outpacknum += +lines[i].outpacknum || 0; }
            var bill = { cust: v("sel_customer") || v("txt_customer") || first.cust, outcus: v("h_outcustomer") || v("sel_outcustomer"), outdate: v("txt_outdate"),
                goodsname: v("sel_goods") || v("txt_goods") || first.goodsname, goodsmodel: v("txt_goodsmodel") || first.goodsmodel, outnum: outnum, outpacknum: outpacknum,
                totalno: v("txt_totalno"), remark: v("txt_remark"), inspectionno: v("txt_inspectionno"), customno: v("txt_customno"), truckno: lines[0].truckno,
                storage: v("sel_storage") || v("txt_storage") || first.storage, arclient: v("hd_comboARCLIENT"), truckname: v("hd_comboTRUCKNAME"), opseaibsno: v("h_opseaibsno") || first.opseaibsno,
                isJsFee: document.getElementById("ck_jsfee").checked, oldcustfeedate: v("txt_oldcustFeeDate") || v("txt_outdate") };
            for (i = 0; i < lines.length; i++) { lines[i].cust = bill.cust; lines[i].outcus = bill.outcus; lines[i].storage = bill.storage; }
            document.getElementById("h_storage").value = bill.storage;
            document.getElementById("WoContainer").value = JSON.stringify([bill]);
            document.getElementById("WoDetailContainer").value = JSON.stringify(lines);
            document.getElementById("h_post").value = v("h_Ischange") === "1" ? "3" : "2";
            document.forms[0].submit();
        }
        // The bill's lock and unlock (books its fees) through its grid source; getislock and getiswmsin tell whether it is
        // locked and whether its cargo right went to a locked lot.
        function showLock() {
            if (v("h_Handle") !== "edit") return;
            var gid = encodeURIComponent(v("h_outgid"));
            document.getElementById("lockstate").innerHTML = (answer("WmsOutEditCBMGridSource.aspx?handle=getislock&gids=" + gid) === "1" ? "locked" : "not locked") +
                (answer("WmsOutEditCBMGridSource.aspx?handle=getiswmsin&gids=" + gid) === "1" ? ", cargo right in a locked lot" : "");
        }
        function lockBill(handle) {
            var msg = answer("WmsOutEditCBMGridSource.aspx?handle=" + handle + "&gids=" + encodeURIComponent(v("h_outgid")));
            if (msg) alert(msg);
            reloadParentEdit(v("h_outgid"));
        }
        // The bill's fees (receivable 1, payable 2, from the fee service), edited or added, go to recvContainer and payContainer (h_post 1).
        var feeNames = ["chk", "fname", "cust", "unit", "price", "quant", "com", "amount", "cur", "rate", "frt", "remark", "isadv"];
        function loadFees() {
            if (v("h_Handle") !== "edit") return;
            for (var t = 1; t <= 2; t++) (function (type) {
                var id = type === 1 ? "recv" : "pay";
                Grid.load(id, "ZenmerioFeeService.aspx?handle=getfee&feetype=" + type + "&bsno=" + encodeURIComponent(v("h_bsno")) + "&cur_page=1&show_page=100", null, function () {
                    var rows = document.getElementById(id).tBodies[0].rows;
                    for (var i = 0; i < rows.length; i++)
                        for (var j = 1; j < feeNames.length; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + feeNames[j] + "\" value=\"" + rows[i].cells[j].textContent.replace(/^\s+|\s+$/g, "") + "\" />";
                });
            })(t);
        }
        function newId() { return "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); }); }
        function saveFees() {
            var ids = ["recv", "pay"];
            for (var k = 0; k < 2; k++) {
                var rows = Grid.json(ids[k], feeNames);
                for (var i = 0; i < rows.length; i++) {
                    rows[i].id = rows[i].id || newId(); rows[i].type = k + 1; rows[i].bsno = v("h_bsno"); rows[i].outbsno = v("h_outbsno");
                    rows[i].isadv = /^(1|true)$/i.test(rows[i].isadv) ? 1 : 0; delete rows[i].chk;
                    // the code-behind reads the price, quantity, commission, amount and rate as numbers: an empty box is 0
                    ["price", "quant", "com", "amount", "rate"].forEach(function (n) { rows[i][n] = rows[i][n] === "" ? "0" : rows[i][n]; });
                }
                document.getElementById(ids[k] + "Container").value = rows.length ? JSON.stringify(rows) : "";
            }
            document.getElementById("h_post").value = "1";
            document.forms[0].submit();
        }
        // The bill's storage fee by rate steps (WmsRateDetailGridSource), edited and charged again (recvContainer_2, h_post 4);
        // a chosen line is deleted or gets back its saved values.
        var rateNames = ["chk", "fgrade", "feetype", "startbillingdate", "endbillingdate", "fscale", "funit", "fprice", "goodspfsl", "outfee", "remark", "modifieduser", "modifiedtime", "associatedno"];
        function loadRateDetails() {
            if (v("h_Handle") !== "edit") return;
            Grid.load("rated", "WmsRateDetailGridSource.aspx?read=list&showcount=100&associatedno=&id=" + encodeURIComponent(v("h_outgid")), "", function () {
                var rows = document.getElementById("rated").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++)
                    for (var j = 3; j <= 10; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + rateNames[j] + "\" value=\"" + rows[i].cells[j].textContent.replace(/^\s+|\s+$/g, "") + "\" />";
            });
        }
        function saveRateDetails() {
            var rows = Grid.json("rated", rateNames), cus = v("sel_customer") || v("txt_customer");
            for (var i = 0; i < rows.length; i++) {
                rows[i].cus = cus; rows[i].feetype = rows[i].feetype === "收" ? 1 : 2;
                delete rows[i].chk; delete rows[i].modifieduser; delete rows[i].modifiedtime;
                for (var k in rows[i]) if (/^(fgrade|fscale|fprice|goodspfsl|outfee)$/.test(k)) rows[i][k] = +rows[i][k] || 0;
            }
            if (!rows.length) return;
            document.getElementById("recvContainer_2").value = JSON.stringify(rows);
            document.getElementById("h_post").value = "4";
            document.forms[0].submit();
        }
        function rateDetail(read) {
            var rows = document.getElementById("rated").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var text = answer("WmsRateDetailGridSource.aspx?read=" + read + "&gid=" + encodeURIComponent(rows[i].getAttribute("data-id")));
                if (read === "recover") {
                    var values = text.split(",");
                    for (var j = 3; j <= 10 && j + 1 < values.length; j++) rows[i].cells[j].firstChild.value = values[j + 1];
                }
            }
            if (read === "delete") loadRateDetails();
        }
        // The goods choices of the in-bills (goodslist) in the goods select.
        function loadGoods() {
            var select = document.getElementById("sel_goods"), kept = select.value;
            Combo.options(answer("WmsOutEditCBMGridSource.aspx?handle=goodslist")).forEach(function (o) { if (o.value !== kept) select.options.add(new Option(o.text, o.value)); });
        }
        window.onload = function () { search(); showLock(); loadFees(); loadRateDetails(); loadGoods(); };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="Div7" runat="server"></div>
        <div id="Div8" runat="server"></div>
        <div id="divexcel" runat="server"></div>
        <button type="button" id="btn_Out" runat="server" onclick="save()">Save</button>
        <label for="ck_jsfee">jsfee</label> <input type="checkbox" id="ck_jsfee" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="lockBill('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lockBill('notlock')" /> <span id="lockstate"></span>
        <label for="sel_customer2">customer2</label> <select id="sel_customer2" runat="server"></select>
        <label for="txt_blno2">blno2</label> <input type="text" id="txt_blno2" runat="server" />
        <label for="sel_storage2">storage2</label> <select id="sel_storage2" runat="server"></select>
        <label for="txt_goodsmodel2">goodsmodel2</label> <input type="text" id="txt_goodsmodel2" runat="server" />
        <label for="txt_GOODSSTANDARD2">GOODSSTANDARD2</label> <input type="text" id="txt_GOODSSTANDARD2" runat="server" />
        <label for="txt_wmsno2">wmsno2</label> <input type="text" id="txt_wmsno2" runat="server" />
        <label for="tb_customer2">customer2</label> <input type="text" id="tb_customer2" />
        <input type="button" value="Search" onclick="search()" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="sel_storage">storage</label> <select id="sel_storage" runat="server"></select>
        <label for="txt_storage">storage</label> <input type="text" id="txt_storage" runat="server" />
        <label for="ddlARCLIENT">ARCLIENT</label> <select id="ddlARCLIENT" runat="server"></select>
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"></select>
        <label for="txt_outbsno">outbsno</label> <input type="text" id="txt_outbsno" runat="server" />
        <label for="txt_outdate">outdate</label> <input type="text" id="txt_outdate" runat="server" />
        <label for="txt_oldcustFeeDate">oldcustFeeDate</label> <input type="text" id="txt_oldcustFeeDate" runat="server" />
        <label for="sel_outcustomer">outcustomer</label> <select id="sel_outcustomer" runat="server"></select>
        <label for="txt_customno">customno</label> <input type="text" id="txt_customno" runat="server" />
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"></select>
        <label for="txt_goods">goods</label> <input type="text" id="txt_goods" runat="server" />
        <label for="txt_goodsmodel">goodsmodel</label> <input type="text" id="txt_goodsmodel" runat="server" />
        <label for="txt_inspectionno">inspectionno</label> <input type="text" id="txt_inspectionno" runat="server" />
        <label for="txt_totalno">totalno</label> <input type="text" id="txt_totalno" runat="server" />
        <label for="txt_remark">remark</label> <input type="text" id="txt_remark" runat="server" />
        <div id="mygrid_container_wmsin" runat="server"></div>
        <table id="wmsin" border="1"><thead><tr><th></th><th>CLIENTNAME</th><th>BLNO</th><th>BSNO</th><th>DODATE</th><th>STARTBILLINGDATE</th><th>GOODSGRADE</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>GOODSSTANDARD</th><th>GOODSTHICKNESS</th><th>GOODSWIDTH</th><th>GOODSLENGTH</th><th>GOODSSLICE</th><th>GOODSPACKSTOCK</th><th>GOODSSTOCK</th><th>GOODSPACKPFSL</th><th>GOODSPFSL</th><th>ARFEE</th><th>APFEE</th><th>TRUCKNO</th><th>REMARK</th><th>STORAGENAME</th><th>ASSOCIATEDNO</th><th>GOODSKGS</th><th>CLIENTNAMEOLD</th><th>INBSNO</th><th>WMSOUTDETAILGID</th><th>STARTBILLINGDATEAP</th><th>GOODSPACKSTOCK_EDIT</th><th>GOODSSTOCK_EDIT</th></tr></thead><tbody></tbody></table>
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
        <div id="Div1" runat="server"></div>
        <div id="dvRVal" runat="server"></div>
        <div id="Div5" runat="server"></div>
        <div id="dvPVal" runat="server"></div>
        <div id="divrefresh2" runat="server"></div>
        <div id="mygrid_recv_2" runat="server"></div>
        <table id="rated" border="1"><caption>rate details</caption><thead><tr><th></th><th>FEEGRADE</th><th>FEETYPE</th><th>STARTBILLINGDATE</th><th>ENDBILLINGDATE</th><th>FEESCALE</th><th>FEEUNIT</th><th>FEEPRICE</th><th>GOODSPFSL</th><th>OUTFEE</th><th>REMARK</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th><th>ASSOCIATEDNO</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Charge" onclick="saveRateDetails()" />
        <input type="button" value="Delete rate line" onclick="rateDetail('delete')" />
        <input type="button" value="Recover rate line" onclick="rateDetail('recover')" />
        <table id="recv" border="1"><caption>receivable</caption><thead><tr><th></th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SHOWNAME</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add receivable" onclick="Grid.addRow('recv', feeNames)" />
        <table id="pay" border="1"><caption>payable</caption><thead><tr><th></th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SHOWNAME</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add payable" onclick="Grid.addRow('pay', feeNames)" />
        <input type="button" value="Save fees" onclick="saveFees()" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_wmsoutbsno" runat="server" />
        <input type="hidden" id="h_EditJson" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_blno" runat="server" />
        <input type="hidden" id="h_storage" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_outgid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_outbsno" runat="server" />
        <input type="hidden" id="h_outdate" runat="server" />
        <input type="hidden" id="h_outcustomer" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_goodsmodel" runat="server" />
        <input type="hidden" id="h_goodspfsl" runat="server" />
        <input type="hidden" id="h_remark" runat="server" />
        <input type="hidden" id="h_totalno" runat="server" />
        <input type="hidden" id="h_outnum" runat="server" />
        <input type="hidden" id="h_outfee" runat="server" />
        <input type="hidden" id="h_count" runat="server" />
        <input type="hidden" id="h_success" runat="server" />
        <input type="hidden" id="h_nonum" runat="server" />
        <input type="hidden" id="h_truckno" runat="server" />
        <input type="hidden" id="h_opseaibsno" runat="server" />
        <input type="hidden" id="h_packnum" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_cachetemplate" runat="server" />
        <input type="hidden" id="h_importtype" runat="server" />
        <input type="hidden" id="h_authority" runat="server" />
        <input type="hidden" id="h_enable" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_payauthority" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cachehistory" runat="server" />
        <input type="hidden" id="h_historytype" runat="server" />
        <input type="hidden" id="h_historycachename" runat="server" />
        <input type="hidden" id="h_historyoptype" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboARCLIENT" runat="server" />
        <input type="hidden" id="h_customer2" runat="server" />
        <input type="hidden" id="h_blno2" runat="server" />
        <input type="hidden" id="h_storage2" runat="server" />
        <input type="hidden" id="h_goodsmodel2" runat="server" />
        <input type="hidden" id="h_Handle" runat="server" />
        <input type="hidden" id="h_isdisabled" runat="server" />
        <input type="hidden" id="WoDetailContainer" runat="server" />
        <input type="hidden" id="WoContainer" runat="server" />
        <input type="hidden" id="h_addmode" runat="server" />
        <input type="hidden" id="h_IsSetRate" runat="server" />
        <input type="hidden" id="h_newcust" runat="server" />
        <input type="hidden" id="h_oldcustFeedays" runat="server" />
        <input type="hidden" id="h_Mode" runat="server" />
        <input type="hidden" id="h_Ischange" runat="server" />
        <input type="hidden" id="h_IsFeeGain" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btExcel1" runat="server" OnClick="btExcel1_Click" Text="Excel1" />
        <input type="hidden" id="payContainer_2" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="gainContainer_2" runat="server" />
        <input type="hidden" id="h_mblnonew" runat="server" />
    </form>
</body>
</html>
