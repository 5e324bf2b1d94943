<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceApplicationModify.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceApplicationModify" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceApplicationModify</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // After an application is saved or posted: the list that opened this page reloads.
        function refresh() { if (window.opener) window.opener.location.reload(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_apply" runat="server"><input type="button" value="Apply" onclick="apply()" /></div>
        <div id="dvInvoiceNO" runat="server"></div>
        <label for="txt_invoiceno">invoiceno</label> <input type="text" id="txt_invoiceno" runat="server" />
        <div id="dvCurrency" runat="server"></div>
        <label for="txt_currency">currency</label> <input type="text" id="txt_currency" runat="server" />
        <div id="dvInvoiceType" runat="server"></div>
        <label for="txt_type">type</label> <input type="text" id="txt_type" runat="server" />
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
        <table id="fees" border="1"><thead><tr><th>FEENAME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>ORIGAMOUNT</th><th>FEETYPE</th><th>ORIGNAME</th></tr></thead><tbody></tbody></table>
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
        <input type="hidden" id="h_list" runat="server" />
        <input type="hidden" id="h_rename" runat="server" />
        <input type="hidden" id="h_link" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_saved" runat="server" />
        <input type="hidden" id="h_posted" runat="server" />
        <input type="hidden" id="h_payable" runat="server" />
        <input type="hidden" id="h_vesselvoyage" runat="server" />
        <input type="hidden" id="h_mblno" runat="server" />
        <input type="hidden" id="h_etd" runat="server" />
        <input type="hidden" id="h_pod" runat="server" />
        <input type="hidden" id="h_pol" runat="server" />
        <input type="hidden" id="h_custno" runat="server" />
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_capitial" runat="server" />
        <input type="hidden" id="h_isvessel" runat="server" />
        <input type="hidden" id="h_ismblno" runat="server" />
        <input type="hidden" id="h_isetd" runat="server" />
        <input type="hidden" id="h_ispod" runat="server" />
        <input type="hidden" id="h_ispol" runat="server" />
        <input type="hidden" id="h_iscustno" runat="server" />
        <input type="hidden" id="h_applytime" runat="server" />
        <input type="hidden" id="h_feelist" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_isdetail" runat="server" />
        <input type="hidden" id="h_customername" runat="server" />
        <input type="hidden" id="h_invoiceappid" runat="server" />
    </form>
    <script type="text/javascript">
        // The fees posted by the fee-choosing screen (InvoiceModifyGridSource.aspx reads them from the
        // session named h_cachename), their total as "currency amount" in h_total, the invoice
        // customer (the client's invoice titles) in h_payable; h_enter 1 applies.
        function value(id) { return document.getElementById(id).value; }
        function get(url, done) {
            var req = new XMLHttpRequest();
            req.open("GET", url, true);
            req.onreadystatechange = function () { if (req.readyState === 4) done(new Function("return (" + req.responseText.split("<!DOCTYPE")[0] + ");")()); };
            req.send(null);
        }
        var source = "InvoiceModifyGridSource.aspx?cachename=" + value("h_cachename") + "&settlectype=" + (value("h_settlecurrency") || "1")
            + "&rate=" + (((value("h_settlecurrency") || "1") === "1" ? value("h_usdtormb") : value("h_rmbtousd")) || "0") + "&handle=";
        get(source + "getinvoiceapp", function (data) {
            var rows = [];
            for (var i = 0; i < data.invoice.length; i++) {
                var f = data.invoice[i];
                rows.push({ id: f.id, data: [f.feename, f.currency, f.doamount, f.origamount, f.ftype, f.origname] });
            }
            Grid.fill("fees", rows);
        });
        get(source + "getinvoiceapptotal", function (data) {
            document.getElementById("txt_total").value = data.total[0].finaltotal;
            document.getElementById("h_total").value = value("txt_currency") + " " + data.total[0].finaltotal;
        });
        var customer = document.getElementById("sel_customer");
        customer.options.add(new Option(value("h_customername"), value("h_customername")));
        get("InvoiceApplicationGridSource.aspx?handle=cuspayable&customer=" + encodeURIComponent(value("h_customername")), function (data) {
            for (var i = 0; i < data.clients.length; i++) customer.options.add(new Option(data.clients[i].pay1, data.clients[i].pay1));
        });
        function apply() {
            document.getElementById("h_payable").value = customer.value;
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
