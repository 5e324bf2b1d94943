<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommonSettlement.aspx.cs" Inherits="CalbeRo.Settlements.CommonSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CommonSettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="dvSettleTime" runat="server"></div>
        <div id="Div3" runat="server"></div>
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
        <input type="button" value="Choose all" onclick="chooseAll()" />
        <input type="button" value="Tick bill" onclick="tick('check')" /> <input type="button" value="Untick bill" onclick="tick('uncheck')" />
        <input type="button" value="Settle" onclick="settle()" />
        <div id="mygrid_container_order" runat="server"></div>
        <table id="orders" border="1"><thead><tr><th></th><th>OPLBNAME</th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMNO</th><th>CUSTOMNO2</th></tr></thead><tbody></tbody></table>
        <div id="totals"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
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
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_verifycur" runat="server" />
        <input type="hidden" id="h_totalcache" runat="server" />
        <input type="hidden" id="h_bsnocache" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        Combo.feeSelects();
        // The bills found are chosen into the session caches (SettlementGridSource.aspx), then posted
        // under h_postsession for the pay settlement screen (DoPaySettlement.aspx) to read; opened with
        // received amounts to verify (h_verifycache), the customer's receivables for DoReceiveAmountVerify.aspx.
        function value(id) { return document.getElementById(id).value; }
        function setValue(id, v) { document.getElementById(id).value = v; }
        var verify = value("h_verifycache") !== "", kind = verify ? "recvsettle" : "paysettle", cache = "settle" + new Date().getTime();
        setValue("h_ordercache", cache + "o"); setValue("h_bsnocache", cache + "b"); setValue("h_totalcache", cache + "t"); setValue("h_postsession", cache + "p");
        function searchJson() { return Combo.feeSearch(value("sel_customer") || value("h_customer"), value("txt_bno")); }
        function source(handle) {
            return "SettlementGridSource.aspx?do=" + kind + "&handle=" + handle + "&ordercachename=" + value("h_ordercache") + "&bsnocachename=" + value("h_bsnocache")
                + "&totalcachename=" + value("h_totalcache") + "&postsession=" + value("h_postsession") + "&search=" + encodeURIComponent(searchJson());
        }
        function get(url, done) {
            var req = new XMLHttpRequest();
            req.open("GET", url, true);
            req.onreadystatechange = function () { if (req.readyState === 4) done(req.responseText.split("<!DOCTYPE")[0]); };
            req.send(null);
        }
        // A new search drops what was ticked under the one before: the grid source's ticked fees (ordercachename)
        // and, as Clear the choice does (cacheorder uncheck), its ticked bills too.
        function search() {
            get(source("cacheorder") + "&op=uncheck", function (text) { document.getElementById("totals").textContent = text; });
            Grid.load("orders", "SettlementGridSource.aspx?handle=ordersearch&do=" + kind + "&ordercachename=" + value("h_ordercache") + "&search=" + encodeURIComponent(searchJson()), "h_bsno");
        }
        function chooseAll() { get(source("cacheorder") + "&op=check", function (text) { document.getElementById("totals").textContent = text; }); }
        // The chosen bill (h_bsno) ticked or unticked alone, as the grid's check box did.
        function tick(op) { get(source("checkorder") + "&op=" + op + "&bsno=" + encodeURIComponent(value("h_bsno")), function (text) { document.getElementById("totals").textContent = text; }); }
        function settle() {
            if (verify) {
                get(source("postrecvsettle") + "&currency=" + (value("h_verifycur") || "RMB") + "&exchange=" + ((value("h_verifycur") === "USD" ? value("h_exrmbtousd") : value("h_exusdtormb")) || "1"), function (text) {
                    if (text.replace(/\s/g, "") !== "1") { alert(postNotice(text)); return; }
                    window.open("DoReceiveAmountVerify.aspx?obj=" + value("h_postsession") + "&verifycachename=" + value("h_verifycache")
                        + "&currency=" + (value("h_verifycur") === "USD" ? "2" : "1") + "&uex=" + (value("h_exrmbtousd") || "0") + "&rex=" + (value("h_exusdtormb") || "0"));
                });
                return;
            }
            get(source("postpaysettle"), function (text) {
                if (text.replace(/\s/g, "") !== "1") { alert(postNotice(text)); return; }
                window.open("DoPaySettlement.aspx?obj=" + value("h_postsession") + "&currency=" + settleCurrency()
                    + "&uex=" + (value("h_exrmbtousd") || "0") + "&rex=" + (value("h_exusdtormb") || "0"));
            });
        }
        fillRates();
        search();
    </script>
</body>
</html>
