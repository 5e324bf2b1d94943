<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOutModify.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOutModify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOutModify</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The invoice number offered by the invoice book (h_invoiceno) and the invoice customer
        // (h_customer); making out posts h_enter: 1 imported fees, 2 an application, 3 a direct invoice.
        function value(id) { return document.getElementById(id).value; }
        // Imported fees (h_cachename: the session the fee-choosing screen ImportFee.aspx posted) come
        // with their total and the settling customer's invoice titles from the grid sources.
        function get(url, done) {
            var req = new XMLHttpRequest();
            req.open("GET", url, true);
            req.onreadystatechange = function () { if (req.readyState === 4) done(new Function("return (" + req.responseText.split("<!DOCTYPE")[0] + ");")()); };
            req.send(null);
        }
        function initComboCustomer() {
            var customer = document.getElementById("sel_customer"), no = document.getElementById("sel_invoiceno");
            if (value("h_customer") !== "") customer.options.add(new Option(value("h_customer"), value("h_customer")));
            if (value("h_invoiceno") !== "") no.options.add(new Option(value("h_invoiceno"), value("h_invoiceno")));
            if (value("h_handle") !== "import") return;
            customer.options.add(new Option(value("h_customername"), value("h_customername")));
            get("InvoiceModifyGridSource.aspx?handle=getinvoiceapptotal&settlectype=" + (value("h_currency") || "1") + "&cachename=" + value("h_cachename")
                + "&rate=" + (((value("h_currency") || "1") === "1" ? value("h_usdtormb") : value("h_rmbtousd")) || "0"), function (data) {
                document.getElementById("txt_total").value = value("h_settlecurrency") + " " + data.total[0].finaltotal;
            });
            get("InvoiceApplicationGridSource.aspx?handle=cuspayable&customer=" + encodeURIComponent(value("h_customername")), function (data) {
                for (var i = 0; i < data.clients.length; i++) customer.options.add(new Option(data.clients[i].pay1, data.clients[i].pay1));
            });
        }
        // A direct invoice's fees (directmake) go into the cache h_cachename of InvoiceModifyGridSource.aspx.
        function addFee() {
            if (value("h_cachename") === "") document.getElementById("h_cachename").value = "direct" + new Date().getTime();
            get("InvoiceModifyGridSource.aspx?handle=addfee&settlectype=1&cachename=" + value("h_cachename") + "&directfeeid=" + new Date().getTime()
                + "&directfeename=" + encodeURIComponent(value("txt_directfeename")) + "&directfeeamount=" + value("txt_directfeeamount"), function (data) {
                document.getElementById("txt_total").value = data.total[0].currency + " " + data.total[0].finaltotal;
                showDirectFees();
            });
        }
        // The invoice's fees: the imported ones as taken (getinvoiceapp), an application's (getinvoiceappmake) or a
        // direct invoice's as added (getdirectfee); a direct fee chosen in the list is taken out again (deletefee).
        function showFees(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            var data = Grid.parse(req.responseText)[0] || {}, fees = data.invoice || [], rows = [];
            for (var i = 0; i < fees.length; i++) rows.push({ id: fees[i].id, data: [fees[i].feename, fees[i].currency, fees[i].doamount] });
            Grid.fill("fees", rows, "hid_fee");
        }
        function showDirectFees() { showFees("InvoiceModifyGridSource.aspx?handle=getdirectfee&settlectype=1&cachename=" + value("h_cachename")); }
        function deleteFee() {
            var fee = value("hid_fee").split(",")[0];
            if (fee === "") return;
            get("InvoiceModifyGridSource.aspx?handle=deletefee&settlectype=1&cachename=" + value("h_cachename") + "&directfeeid=" + fee, function (data) {
                document.getElementById("txt_total").value = data.total[0].currency + " " + data.total[0].finaltotal;
                showDirectFees();
            });
        }
        function makeOut() {
            if (value("h_handle") === "directmake" && value("txt_directcustomer") !== "") document.getElementById("h_customer").value = value("txt_directcustomer");
            if (value("sel_invoiceno") !== "") document.getElementById("h_invoiceno").value = value("sel_invoiceno");
            if (value("sel_customer") !== "") document.getElementById("h_customer").value = value("sel_customer");
            document.getElementById("h_enter").value = { "import": "1", "makeout": "2", "directmake": "3" }[value("h_handle")];
            document.getElementById("form1").submit();
        }
        // After a making out: the list that opened this page reloads.
        function refresh() { if (window.opener) window.opener.location.reload(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_makeout" runat="server"><input type="button" value="Make out" onclick="makeOut()" /></div>
        <div id="btn_delete" runat="server"></div>
        <div id="btn_import" runat="server"></div>
        <div id="btn_createinvoice" runat="server"></div>
        <div id="btn_lock" runat="server"></div>
        <div id="dvLockState" runat="server"></div>
        <div id="dvInvoiceNO" runat="server"></div>
        <label for="sel_invoiceno">invoiceno</label> <select id="sel_invoiceno" runat="server"></select>
        <div id="dvCurrency" runat="server"></div>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server" onchange="showBanks()"></select>
        <div id="dvInvoiceType" runat="server"></div>
        <label for="txt_type">type</label> <input type="text" id="txt_type" runat="server" />
        <label for="ck_deleted">deleted</label> <input type="checkbox" id="ck_deleted" runat="server" />
        <label for="ck_isfee">isfee</label> <input type="checkbox" id="ck_isfee" runat="server" />
        <label for="ck_isprint">isprint</label> <input type="checkbox" id="ck_isprint" runat="server" />
        <div id="dvBank" runat="server"></div>
        <label for="sel_bank">bank</label> <select id="sel_bank" runat="server" onchange="chooseBank()"></select>
        <div id="dvAccount" runat="server"></div>
        <label for="sel_account">account</label> <select id="sel_account" runat="server"></select>
        <div id="dvPayCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvMakeOutTime" runat="server"></div>
        <label for="txt_makeouttime">makeouttime</label> <input type="text" id="txt_makeouttime" runat="server" />
        <div id="dvCUSTNO" runat="server"></div>
        <label for="txt_custno">custno</label> <input type="text" id="txt_custno" runat="server" />
        <div id="dvVessel" runat="server"></div>
        <label for="txt_vesselvoyage">vesselvoyage</label> <input type="text" id="txt_vesselvoyage" runat="server" />
        <div id="dvMblno" runat="server"></div>
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <div id="dvEtd" runat="server"></div>
        <label for="txt_etd">etd</label> <input type="text" id="txt_etd" runat="server" />
        <div id="dvPol" runat="server"></div>
        <label for="txt_pol">pol</label> <input type="text" id="txt_pol" runat="server" />
        <div id="dvPod" runat="server"></div>
        <label for="txt_pod">pod</label> <input type="text" id="txt_pod" runat="server" />
        <div id="mygrid_container_fname" runat="server"></div>
        <label for="txt_directcustomer">direct invoice's customer</label> <input type="text" id="txt_directcustomer" />
        <label for="txt_directfeename">fee name</label> <input type="text" id="txt_directfeename" />
        <label for="txt_directfeeamount">amount</label> <input type="text" id="txt_directfeeamount" />
        <input type="button" value="Add the fee" onclick="addFee()" />
        <input type="button" value="Delete the fee" onclick="deleteFee()" />
        <table id="fees" border="1"><thead><tr><th>FEENAME</th><th>CURRENCY</th><th>DOAMOUNT</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_fee" />
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <div id="dvAmountCapital" runat="server"></div>
        <label for="txt_amountcapital">amountcapital</label> <input type="text" id="txt_amountcapital" runat="server" />
        <div id="dvTotal" runat="server"></div>
        <label for="txt_total">total</label> <input type="text" id="txt_total" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_settlecurrency" runat="server" />
        <input type="hidden" id="h_settleinfo" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_amount" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_usdtormb" runat="server" />
        <input type="hidden" id="h_rmbtousd" runat="server" />
        <input type="hidden" id="h_bankinfo" runat="server" />
        <input type="hidden" id="h_opinfo" runat="server" />
        <input type="hidden" id="h_showdetail" runat="server" />
        <input type="hidden" id="h_action" runat="server" />
        <input type="hidden" id="h_list" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_bank" runat="server" />
        <input type="hidden" id="h_rename" runat="server" />
        <input type="hidden" id="h_link" runat="server" />
        <input type="hidden" id="h_saved" runat="server" />
        <input type="hidden" id="h_posted" runat="server" />
        <input type="hidden" id="h_invoiceappid" runat="server" />
        <input type="hidden" id="h_vesselvoyage" runat="server" />
        <input type="hidden" id="h_mblno" runat="server" />
        <input type="hidden" id="h_etd" runat="server" />
        <input type="hidden" id="h_pod" runat="server" />
        <input type="hidden" id="h_pol" runat="server" />
        <input type="hidden" id="h_custno" runat="server" />
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_capitial" runat="server" />
        <input type="hidden" id="h_payable" runat="server" />
        <input type="hidden" id="h_isvessel" runat="server" />
        <input type="hidden" id="h_ismblno" runat="server" />
        <input type="hidden" id="h_isetd" runat="server" />
        <input type="hidden" id="h_ispod" runat="server" />
        <input type="hidden" id="h_ispol" runat="server" />
        <input type="hidden" id="h_iscustno" runat="server" />
        <input type="hidden" id="h_invoiceid" runat="server" />
        <input type="hidden" id="h_license" runat="server" />
        <input type="hidden" id="h_taxcode" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
        <input type="hidden" id="h_printcapital" runat="server" />
        <input type="hidden" id="h_printamount" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_isdetail" runat="server" />
        <input type="hidden" id="h_customername" runat="server" />
        <input type="hidden" id="h_invoiceno" runat="server" />
    </form>
    <script type="text/javascript">
        // The company's banks in the invoice's currency (bankinfo); the account of the bank chosen (getaccount) into h_account.
        function currency() { return value("sel_currency") === "2" || value("sel_currency") === "USD" ? "USD" : "RMB"; }
        function showBanks() {
            var req = new XMLHttpRequest(), bank = document.getElementById("sel_bank");
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=bankinfo&currency=" + currency(), false);
            req.send(null);
            var banks = (Grid.parse(req.responseText)[0] || {}).banks || [];
            bank.options.length = 0;
            bank.options.add(new Option("", ""));
            for (var i = 0; i < banks.length; i++) bank.options.add(new Option(banks[i].bank, banks[i].bank));
        }
        function chooseBank() {
            var req = new XMLHttpRequest();
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=getaccount&currency=" + currency() + "&bankname=" + encodeURIComponent(value("sel_bank")), false);
            req.send(null);
            var banks = (Grid.parse(req.responseText)[0] || {}).banks || [];
            document.getElementById("h_account").value = banks.length ? banks[0].account : "";
            document.getElementById("h_bank").value = value("sel_bank");
            var account = document.getElementById("sel_account");
            account.options.length = 0;
            account.options.add(new Option(value("h_account"), value("h_account")));
        }
        // The invoice's currency (h_settlecurrency: RMB or USD) shown in sel_currency.
        if (value("h_settlecurrency") !== "") document.getElementById("sel_currency").options.add(new Option(value("h_settlecurrency"), value("h_settlecurrency")));
        showBanks();
        if (value("h_handle") === "import") showFees("InvoiceModifyGridSource.aspx?handle=getinvoiceapp&settlectype=" + (value("h_currency") || "1") + "&cachename=" + value("h_cachename")
            + "&rate=" + (((value("h_currency") || "1") === "1" ? value("h_usdtormb") : value("h_rmbtousd")) || "0"));
        if (value("h_handle") === "makeout") showFees("InvoiceModifyGridSource.aspx?handle=getinvoiceappmake&invoiceappid=" + value("h_invoiceappid"));
        if (value("h_handle") === "directmake" && value("h_cachename") !== "") showDirectFees();
    </script>
</body>
</html>
