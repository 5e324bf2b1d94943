<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFee.aspx.cs" Inherits="CalbeRo.Invoice.ImportFee" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFee</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="Div2" runat="server"></div>
        <div id="Div3" runat="server"></div>
        <asp:Label ID="labe_FeeKind" runat="server" />
        <div id="dvBSType" runat="server"></div>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="dvFeeType" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"></select>
        <div id="dvVessel" runat="server"></div>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <div id="dvVoyno" runat="server"></div>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <div id="dvFeeName" runat="server"></div>
        <label for="sel_feename">feename</label> <select id="sel_feename" runat="server"></select>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <div id="dvAccDate" runat="server"></div>
        <label for="txt_bno">BSNO/MBLNO</label> <input type="text" id="txt_bno" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Choose all" onclick="choose('check')" />
        <input type="button" value="Tick bill" onclick="tick('check')" /> <input type="button" value="Untick bill" onclick="tick('uncheck')" />
        <div id="mygrid_container_order" runat="server"></div>
        <table id="orders" border="1"><thead><tr><th></th><th>OPLBNAME</th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMNO</th><th>CUSTOMNO2</th></tr></thead><tbody></tbody></table>
        <div id="totals"></div>
        <input type="button" value="Tick all fees of the bill" onclick="tickFees('check')" /> <input type="button" value="Untick its fees" onclick="tickFees('uncheck')" />
        <input type="button" value="Tick fee" onclick="tickFee('check')" /> <input type="button" value="Untick fee" onclick="tickFee('uncheck')" />
        <label for="txt_cstl">amount to invoice of the chosen fee</label> <input type="text" id="txt_cstl" />
        <input type="button" value="Change amount" onclick="changeFee()" />
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>AMOUNT</th><th>CSTL</th><th>USTL</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_fee" />
        <div id="mygrid_container_fee" runat="server"></div>
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_detaillist">detaillist</label> <input type="checkbox" id="ck_detaillist" runat="server" />
        <label for="ck_rename">rename</label> <input type="checkbox" id="ck_rename" runat="server" />
        <label for="txt_rename">rename</label> <input type="text" id="txt_rename" runat="server" />
        <label for="ck_custno">custno</label> <input type="checkbox" id="ck_custno" runat="server" />
        <label for="ck_vessel">vessel</label> <input type="checkbox" id="ck_vessel" runat="server" />
        <label for="ck_mblno">mblno</label> <input type="checkbox" id="ck_mblno" runat="server" />
        <label for="ck_etd">etd</label> <input type="checkbox" id="ck_etd" runat="server" />
        <label for="ck_pol">pol</label> <input type="checkbox" id="ck_pol" runat="server" />
        <label for="ck_pod">pod</label> <input type="checkbox" id="ck_pod" runat="server" />
        <input type="button" id="btn_import" runat="server" value="Make out an invoice" onclick="makeOut()" />
        <input type="button" id="btn_reject" runat="server" value="Clear the choice" onclick="choose('uncheck')" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_feename" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_sessionid" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
        <input type="hidden" id="h_ordercache" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postsession" runat="server" />
        <input type="hidden" id="h_refreshstate" runat="server" />
        <input type="hidden" id="h_totalcache" runat="server" />
        <input type="hidden" id="h_bsnocache" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        Combo.feeSelects();
        // The bills found are chosen into the session caches (InvoiceApplicationGridSource.aspx, do=import),
        // then posted under h_postsession for the invoice screen (InvoiceMakeOutModify.aspx, handle=import).
        function value(id) { return document.getElementById(id).value; }
        function setValue(id, v) { document.getElementById(id).value = v; }
        function checked(id) { return document.getElementById(id).checked ? "1" : "0"; }
        var cache = "importfee" + new Date().getTime();
        setValue("h_ordercache", cache + "o"); setValue("h_bsnocache", cache + "b"); setValue("h_totalcache", cache + "t"); setValue("h_postsession", cache + "p");
        function searchJson() { return Combo.feeSearch(value("sel_customer") || value("h_customer"), value("txt_bno")); }
        function source(handle) {
            return "InvoiceApplicationGridSource.aspx?do=import&handle=" + handle + "&ordercachename=" + value("h_ordercache") + "&bsnocachename=" + value("h_bsnocache")
                + "&totalcachename=" + value("h_totalcache") + "&postsession=" + value("h_postsession") + "&search=" + encodeURIComponent(searchJson()) + "&fsearch=" + encodeURIComponent(searchJson());
        }
        function get(url, done) {
            var req = new XMLHttpRequest();
            req.open("GET", url, true);
            req.onreadystatechange = function () { if (req.readyState === 4) done(req.responseText.split("<!DOCTYPE")[0]); };
            req.send(null);
        }
        // A new search drops what was ticked under the one before: the grid source's ticked fees (ordercachename)
        // and, as Clear the choice does (cacheorder uncheck), its ticked bills too; the bill and fee chosen
        // before go, when it is sent and again when its list comes (a row of the list before may have been clicked meanwhile).
        function search() {
            choose("uncheck");
            var none = function () { Grid.fill("fees", []); setValue("h_bsno", ""); setValue("hid_fee", ""); };
            none();
            Grid.load("orders", "InvoiceApplicationGridSource.aspx?handle=ordersearch&do=import&ordercachename=" + value("h_ordercache") + "&search=" + encodeURIComponent(searchJson()), "h_bsno", none);
        }
        function choose(op) { get(source("cacheorder") + "&op=" + op, function (text) { document.getElementById("totals").textContent = text; }); }
        // The chosen bill (h_bsno) ticked or unticked alone, as the grid's check box did.
        function tick(op) { get(source("checkorder") + "&op=" + op + "&bsno=" + encodeURIComponent(value("h_bsno")), function (text) { document.getElementById("totals").textContent = text; }); }
        // The chosen bill's fees; its fees, or the chosen fee, ticked into the caches; the chosen fee's
        // amount to invoice changed there; the totals of what is ticked come back.
        function bsno() { return value("h_bsno").split(",")[0]; }
        function showTotals(text) { document.getElementById("totals").textContent = text; }
        document.getElementById("orders").onclick = function () {
            setTimeout(function () { Grid.load("fees", source("orderfee") + "&bsno=" + encodeURIComponent(bsno()), "hid_fee"); }, 0);
        };
        function tickFees(op) { if (bsno() !== "") get(source("checkallfee") + "&op=" + op + "&bsno=" + encodeURIComponent(bsno()), showTotals); }
        function tickFee(op) {
            var fee = value("hid_fee").split(",")[0];
            if (fee !== "") get(source("checkfee") + "&op=" + op + "&bsno=" + encodeURIComponent(bsno()) + "&feeid=" + fee, showTotals);
        }
        function changeFee() {
            var fee = value("hid_fee").split(",")[0], amount = parseFloat(value("txt_cstl"));
            if (fee !== "" && !isNaN(amount)) get(source("changefee") + "&bsno=" + encodeURIComponent(bsno()) + "&feeid=" + fee + "&cstl=" + amount + "&ustl=0", showTotals);
        }
        // Before making out (validatepost): one customer, no more lines than the invoice takes; fees in
        // another currency than the invoice's are asked about.
        function makeOut() {
            var req = new XMLHttpRequest();
            req.open("GET", source("validatepost") + "&currency=" + (document.getElementById("ck_usd").checked ? "USD" : "RMB"), false);
            req.send(null);
            var v = (Grid.parse(req.responseText)[0] || {}).validates;
            if (v && v[0].diffcust === 1) { alert("所选费用的客户不同"); return; }
            if (v && v[0].diffcurr === 1 && !confirm("所选费用的币别与开票币别不同，继续？")) return;
            if (v && v[0].ismaxline === 1) { alert("所选费用超过发票的最大行数 " + v[0].maxline); return; }
            get(source("postinvoiceapp"), function (text) {
                if (text.replace(/\s/g, "") !== "1") { alert(postNotice(text)); return; }
                window.open("InvoiceMakeOutModify.aspx?handle=import&postsession=" + value("h_postsession") + "&currency=" + (document.getElementById("ck_usd").checked ? "2" : "1")
                    + "&uex=" + (value("h_exrmbtousd") || "0") + "&rex=" + (value("h_exusdtormb") || "0")
                    + "&cno=" + checked("ck_custno") + "&vel=" + checked("ck_vessel") + "&mbl=" + checked("ck_mblno") + "&etd=" + checked("ck_etd")
                    + "&pol=" + checked("ck_pol") + "&pod=" + checked("ck_pod") + "&detail=" + checked("ck_detaillist") + "&rn=" + encodeURIComponent(value("txt_rename")));
            });
        }
        fillRates();
        search();
    </script>
</body>
</html>
