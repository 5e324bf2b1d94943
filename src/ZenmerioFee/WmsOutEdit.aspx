<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The lots in stock (the grid source's rows) with the outbound quantities, fees, truck and remark
        // entered on each; the bill's fields and the lines with a quantity go to WoContainer and
        // WoDetailContainer, h_post_2 says which save (2: outbound bill, 3: cargo right transfer).
        var names = ["chk", "cust", "blno", "indate", "startbillingdate", "goodsname", "goodsmodel", "marketvalue", "areaname", "packstock", "stock", "outpacknum", "outnum", "arfee", "apfee", "truckno", "remark", "storage", "opseaibsno", "kgs", "outcus", "inbsno", "wmsoutdetailgid", "startbillingdateap", "chargeunit", "packstockedit", "stockedit", "marketvalue2"];
        function v(id) { var e = document.getElementById(id); return e ? e.value : ""; }
        // The combos are plain selects, each with a text box beside it; a saved bill opens again for editing.
        function reloadParentEdit(gid) { location.href = "WmsOutEdit.aspx?handle=edit&outgid=" + gid; }
        function reloadParent(gid) { reloadParentEdit(gid); }
        function lockBill(handle) {
            var req = new XMLHttpRequest();
            req.open("GET", "WmsRateGridSource.aspx?handle=" + handle + "&gids=" + encodeURIComponent(v("h_outgid")), false);
            req.send(null);
            var text = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
            if (text) alert(text);
            reloadParentEdit(v("h_outgid"));
        }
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
        function initComboARCLIENTWMSOUT() { combo("ARCLIENTWMSOUT", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboARCLIENTWMSOUT", "ddlARCLIENTWMSOUT"); }
        // The master bill numbers of the import bill and its house bills; a chosen one brings its customer and inspection number.
        function initcombomblnonew() {
            combo("mblnonew", "WmsRateGridSource.aspx?handle=mblnonew&opseaibsno=" + encodeURIComponent(v("h_opseaibsno")), "h_mblnonew", "sel_mblnonew");
            document.getElementById("combo_mblnonew").addEventListener("change", function () {
                var mbl = "&mblnonew=" + encodeURIComponent(v("h_mblnonew"));
                if (!v("h_outcustomer")) document.getElementById("combo_OutCustomer").value = document.getElementById("h_outcustomer").value = answer("WmsRateGridSource.aspx?handle=getoutcustomer" + mbl);
                if (!v("txt_inspectionno")) document.getElementById("txt_inspectionno").value = answer("WmsRateGridSource.aspx?handle=getinspectionno" + mbl);
            });
        }
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function search() {
            var edit = v("h_Handle") === "edit";
            var query = { opseaibsno: v("h_opseaibsno"), cus: v("tb_customer2") || v("sel_customer2"), blno: v("txt_blno2"), goodsmodel: v("txt_goodsmodel2"), store: v("sel_storage2"), customno2: v("txt_customno2"), bztchno2: v("txt_bztchno2") };
            var url = edit ? "WmsRateGridSource.aspx?handle=wmsinlistedit&wmsoutbsno=" + encodeURIComponent(v("h_outbsno")) + "&bsno=" + encodeURIComponent(v("h_opseaibsno"))
                : "WmsRateGridSource.aspx?handle=wmsinlist&search=" + encodeURIComponent(JSON.stringify(query));
            Grid.load("wmsin", url, null, function () {
                var rows = document.getElementById("wmsin").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) {
                    for (var j = 11; j <= 16; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + rows[i].cells[j].textContent.replace(/^\s+|\s+$/g, "") + "\" />";
                    rows[i].addEventListener("click", lotChosen);
                    rows[i].cells[12].firstChild.addEventListener("change", storageFee);
                }
            });
        }
        // The outbound quantity of a lot's line reckons its storage fee by the lot's rate steps over the days from its
        // billing start to the out date (getWmsFeeAndFeeDays), into the line's receivable fee.
        function storageFee() {
            var row = this.parentNode.parentNode, start = row.cells[4].textContent.replace(/^\s+|\s+$/g, ""), out = v("txt_outdate");
            if (!start || !out || !+this.value) return;
            var days = Math.round((new Date(out.substring(0, 10)) - new Date(start.substring(0, 10))) / 86400000) + 1;
            var answer1 = answer("WmsRateGridSource.aspx?handle=getWmsFeeAndFeeDays&bsno=" + encodeURIComponent(row.cells[21].textContent) + "&outnums=" + (+this.value) + "&feedays=" + days);
            if (answer1.charAt(0) !== "{") return;
            var fee = new Function("return (" + answer1 + ");")().wmsfee[0];
            row.cells[13].firstChild.value = fee.totaloutfee;
        }
        // A chosen lot brings its customs and inspection batch numbers where the bill has none.
        function lotChosen() {
            var id = encodeURIComponent(this.getAttribute("data-id"));
            if (!v("txt_customno")) document.getElementById("txt_customno").value = answer("WmsRateGridSource.aspx?handle=getCustomno&id=" + id);
            if (!v("txt_bztchno")) document.getElementById("txt_bztchno").value = answer("WmsRateGridSource.aspx?handle=getBztchno&id=" + id);
        }
        function save(kind) {
            var lines = [], all = Grid.json("wmsin", names), first = null;
            // each line names its lot (inbsno) first: the code-behind reads the lot's billing start by it
            for (var i = 0; i < all.length; i++) if (+all[i].outnum > 0 || +all[i].outpacknum > 0) {
                var line = { inbsno: all[i].inbsno };
                for (var k in all[i]) line[k] = all[i][k];
                lines.push(line); first = first || line;
            }
            if (!first) { alert("no lines"); return; }
            var outnum = 0, outpacknum = 0;
            for (i = 0; i < lines.length; i++) { outnum += +lines[i].outnum || 0; outpacknum += +lines[i].outpacknum || 0; }
            var bill = { cust: v("sel_customer") || v("txt_customer") || first.cust, outcus: v("h_outcustomer") || v("sel_outcustomer"), outdate: v("txt_outdate"),
                goodsname: v("sel_goods") || v("txt_goods") || first.goodsname, goodsmodel: v("txt_goodsmodel") || first.goodsmodel, outnum: outnum, outpacknum: outpacknum,
                remark: v("txt_remark"), inspectionno: v("txt_inspectionno"), validdate: v("txt_validdate"), remark2: v("txt_remark2"), totalno: v("txt_totalno"),
                clientbsno: v("txt_clientbsno"), customno: v("txt_customno"), truckno: lines[0].truckno, storage: v("sel_storage") || v("txt_storage") || first.storage,
                arclient: v("hd_comboARCLIENT"), arclientwmsout: v("hd_comboARCLIENTWMSOUT"), truckname: v("hd_comboTRUCKNAME"), opseaibsno: v("h_opseaibsno") || first.opseaibsno,
                isJsFee: document.getElementById("ck_jsfee").checked, oldcustfeedate: v("txt_oldcustFeeDate") || v("txt_outdate"), mblnonew: v("h_mblnonew"),
                chargeunit: first.chargeunit, bztchno: v("txt_bztchno"), iscollecting: document.getElementById("cbISCOLLECTING").checked };
            for (i = 0; i < lines.length; i++) { lines[i].cust = bill.cust; lines[i].outcus = bill.outcus; lines[i].storage = bill.storage; }
            // a new owner that is no client yet is entered as one (setaddclient adds only a short name it lacks)
            if (bill.outcus) answer("WmsRateGridSource.aspx?handle=setaddclient&client=" + encodeURIComponent(bill.outcus));
            document.getElementById("h_storage").value = bill.storage;
            document.getElementById("WoContainer").value = JSON.stringify([bill]);
            document.getElementById("WoDetailContainer").value = JSON.stringify(lines);
            document.getElementById("h_post_2").value = kind || (v("h_Ischange") === "1" ? "3" : "2");
            document.forms[0].submit();
        }
        // The old owner's last fee day, entered beside its button: the transfer is saved again with its
        // fees reckoned to that day (h_isOldCustFeeDateEnter); the fee update takes each line's billing
        // start from its lot again (h_isUpdateSTARTBILLINGDATE) and reckons the storage fee.
        function oldCustFeeDate() {
            document.getElementById("txt_oldcustFeeDate").value = v("txt_oldcustFeeDate1");
            document.getElementById("h_isOldCustFeeDateEnter").value = "1";
            document.getElementById("ck_jsfee").checked = true;
            save("3");
        }
        function updateFee() {
            document.getElementById("h_isUpdateSTARTBILLINGDATE").value = "1";
            document.getElementById("ck_jsfee").checked = true;
            save();
        }
        // The bill's fee grids (an out bill's fees carry its business bill, h_bsno): receivable (1) and payable (2),
        // from the fee service; their rows, edited or added, go to recvContainer and payContainer (h_post 1).
        // An out bill for no business bill (empty h_bsno) has no fees: nothing is loaded.
        var feeNames = ["chk", "fname", "cust", "unit", "price", "quant", "com", "amount", "cur", "rate", "frt", "remark", "isadv"];
        function loadFees() {
            if (v("h_Handle") !== "edit" || !v("h_bsno")) return;
            for (var t = 1; t <= 2; t++) (function (type) {
                var id = type === 1 ? "recv" : "pay";
                Grid.load(id, "ZenmerioFeeService.aspx?handle=getfee&feetype=" + type + "&bsno=" + encodeURIComponent(v("h_bsno")) + "&cur_page=1&show_page=100", null, function () {
                    var rows = document.getElementById(id).tBodies[0].rows;
                    for (var i = 0; i < rows.length; i++)
                        for (var j = 1; j < feeNames.length; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + feeNames[j] + "\" value=\"" + rows[i].cells[j].textContent.replace(/^\s+|\s+$/g, "") + "\" />";
                });
            })(t);
        }
        function addFee(id) { Grid.addRow(id, feeNames); }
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
        // The out bill's storage fee by rate steps (WmsRateDetailGridSource): the steps' dates, quantities, prices and fees
        // are edited and charged again (recvContainer_2, h_post_2 4); a chosen line is deleted or gets back its saved values.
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
                for (var k in rows[i]) if (k !== "cus" && k !== "remark" && /^(fgrade|fscale|fprice|goodspfsl|outfee)$/.test(k)) rows[i][k] = +rows[i][k] || 0;
            }
            if (!rows.length) return;
            document.getElementById("recvContainer_2").value = JSON.stringify(rows);
            document.getElementById("h_post_2").value = "4";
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
        // The Excel button exports the bill's lines (wmsoutexcel).
        function excelSql() {
            if (v("h_Handle") === "edit")
                document.getElementById("hdSQL").value = answer("WmsRateGridSource.aspx?handle=wmsoutexcel&opseaibsno=" + encodeURIComponent(v("h_opseaibsno")) + "&wmsoutbsno=" + encodeURIComponent(v("h_outbsno")));
        }
        window.onload = function () { search(); loadFees(); loadRateDetails(); excelSql(); };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="Div7" runat="server"></div>
        <div id="Div8" runat="server"></div>
        <div id="divexcel" runat="server"></div>
        <button type="button" id="btn_Out" runat="server" onclick="save()">Save</button>
        <label for="ck_jsfee">jsfee</label> <input type="checkbox" id="ck_jsfee" runat="server" />
        <label for="cbISCOLLECTING">ISCOLLECTING</label> <input type="checkbox" id="cbISCOLLECTING" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="lockBill('islock')" />
        <input type="button" id="btnotislock" runat="server" value="otislock" onclick="lockBill('notlock')" />
        <input type="button" id="btOldCustFeeDate" runat="server" value="OldCustFeeDate" onclick="oldCustFeeDate()" />
        <input type="button" id="btUpdateGOODSOUTFEE" runat="server" value="UpdateGOODSOUTFEE" onclick="updateFee()" />
        <label for="txt_oldcustFeeDate1">oldcustFeeDate1</label> <input type="text" id="txt_oldcustFeeDate1" runat="server" />
        <label for="sel_customer2">customer2</label> <select id="sel_customer2" runat="server"></select>
        <label for="txt_blno2">blno2</label> <input type="text" id="txt_blno2" runat="server" />
        <label for="sel_storage2">storage2</label> <select id="sel_storage2" runat="server"></select>
        <label for="txt_goodsmodel2">goodsmodel2</label> <input type="text" id="txt_goodsmodel2" runat="server" />
        <label for="txt_customno2">customno2</label> <input type="text" id="txt_customno2" runat="server" />
        <label for="txt_bztchno2">bztchno2</label> <input type="text" id="txt_bztchno2" runat="server" />
        <label for="tb_customer2">customer2</label> <input type="text" id="tb_customer2" />
        <input type="button" value="Search" onclick="search()" />
        <label for="txt_outbsno">outbsno</label> <input type="text" id="txt_outbsno" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="sel_storage">storage</label> <select id="sel_storage" runat="server"></select>
        <label for="txt_storage">storage</label> <input type="text" id="txt_storage" runat="server" />
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"></select>
        <label for="txt_goods">goods</label> <input type="text" id="txt_goods" runat="server" />
        <label for="txt_goodsmodel">goodsmodel</label> <input type="text" id="txt_goodsmodel" runat="server" />
        <label for="txt_outdate">outdate</label> <input type="text" id="txt_outdate" runat="server" />
        <label for="txt_oldcustFeeDate">oldcustFeeDate</label> <input type="text" id="txt_oldcustFeeDate" runat="server" />
        <label for="sel_outcustomer">outcustomer</label> <select id="sel_outcustomer" runat="server"></select>
        <label for="ddlARCLIENTWMSOUT">ARCLIENTWMSOUT</label> <select id="ddlARCLIENTWMSOUT" runat="server"></select>
        <label for="ddlARCLIENT">ARCLIENT</label> <select id="ddlARCLIENT" runat="server"></select>
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"></select>
        <label for="txt_customno">customno</label> <input type="text" id="txt_customno" runat="server" />
        <label for="txt_inspectionno">inspectionno</label> <input type="text" id="txt_inspectionno" runat="server" />
        <label for="sel_mblnonew">mblnonew</label> <select id="sel_mblnonew" runat="server"></select>
        <label for="txt_remark">remark</label> <input type="text" id="txt_remark" runat="server" />
        <label for="txt_bztchno">bztchno</label> <input type="text" id="txt_bztchno" runat="server" />
        <label for="txt_clientbsno">clientbsno</label> <input type="text" id="txt_clientbsno" runat="server" />
        <label for="txt_validdate">validdate</label> <input type="text" id="txt_validdate" runat="server" />
        <label for="txt_totalno">totalno</label> <input type="text" id="txt_totalno" runat="server" />
        <label for="txt_remark2">remark2</label> <input type="text" id="txt_remark2" runat="server" />
        <div id="mygrid_container_wmsin" runat="server"></div>
        <table id="wmsin" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>BLNO</th><th>WMSDATE</th><th>STARTBILLINGDATE</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>MARKETVALUE</th><th>AREANAME</th><th>GOODSPACKSTOCK</th><th>GOODSSTOCK</th><th>GOODSPACKPFSL</th><th>GOODSPFSL</th><th>ARFEE</th><th>APFEE</th><th>TRUCKNO</th><th>REMARK</th><th>STORAGENAME</th><th>ASSOCIATEDNO</th><th>GOODSKGS</th><th>CLIENTNAMEOLD</th><th>INBSNO</th><th>WMSOUTDETAILGID</th><th>STARTBILLINGDATEAP</th><th>CHARGEUNIT</th><th>GOODSPACKSTOCK_EDIT</th><th>GOODSSTOCK_EDIT</th><th>MARKETVALUE2</th></tr></thead><tbody></tbody></table>
        <table id="rated" border="1"><caption>rate details</caption><thead><tr><th></th><th>FEEGRADE</th><th>FEETYPE</th><th>STARTBILLINGDATE</th><th>ENDBILLINGDATE</th><th>FEESCALE</th><th>FEEUNIT</th><th>FEEPRICE</th><th>GOODSPFSL</th><th>OUTFEE</th><th>REMARK</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th><th>ASSOCIATEDNO</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Charge" onclick="saveRateDetails()" />
        <input type="button" value="Delete rate line" onclick="rateDetail('delete')" />
        <input type="button" value="Recover rate line" onclick="rateDetail('recover')" />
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
        <div id="divchfee" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="recv" border="1"><thead><tr><th></th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SHOWNAME</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add receivable" onclick="addFee('recv')" />
        <div id="mygrid_container_pay" runat="server"></div>
        <table id="pay" border="1"><thead><tr><th></th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SHOWNAME</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add payable" onclick="addFee('pay')" />
        <input type="button" value="Save fees" onclick="saveFees()" />
        <input type="hidden" id="h_post_2" runat="server" />
        <input type="hidden" id="WoContainer" runat="server" />
        <input type="hidden" id="payContainer_3" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="WoDetailContainer" runat="server" />
        <input type="hidden" id="h_Mode" runat="server" />
        <input type="hidden" id="h_Ischange" runat="server" />
        <input type="hidden" id="h_IsSetRate" runat="server" />
        <input type="hidden" id="h_mblnonew" runat="server" />
        <input type="hidden" id="h_newcust" runat="server" />
        <input type="hidden" id="h_outfee" runat="server" />
        <input type="hidden" id="h_outdate" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_outcustomer" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_goodsmodel" runat="server" />
        <input type="hidden" id="h_goodspfsl" runat="server" />
        <input type="hidden" id="h_outnum" runat="server" />
        <input type="hidden" id="h_remark" runat="server" />
        <input type="hidden" id="h_storage" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_truckno" runat="server" />
        <input type="hidden" id="h_packnum" runat="server" />
        <input type="hidden" id="h_customer2" runat="server" />
        <input type="hidden" id="h_blno2" runat="server" />
        <input type="hidden" id="h_storage2" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboARCLIENT" runat="server" />
        <input type="hidden" id="hd_comboARCLIENTWMSOUT" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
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
        <input type="hidden" id="h_checked" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="h_wmsoutbsno" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btExcel1" runat="server" Text="Excel" OnClick="btExcel1_Click" />
        <input type="hidden" id="h_isdisabled" runat="server" />
        <input type="hidden" id="h_Handle" runat="server" />
        <input type="hidden" id="h_blno" runat="server" />
        <input type="hidden" id="h_outbsno" runat="server" />
        <input type="hidden" id="h_associatedno" runat="server" />
        <input type="hidden" id="h_opseaibsno" runat="server" />
        <input type="hidden" id="h_isOldCustFeeDate" runat="server" />
        <input type="hidden" id="h_isOldCustFeeDateEnter" runat="server" />
        <input type="hidden" id="h_islock" runat="server" />
        <input type="hidden" id="h_isUpdateSTARTBILLINGDATE" runat="server" />
        <input type="hidden" id="h_outgid" runat="server" />
    </form>
</body>
</html>
