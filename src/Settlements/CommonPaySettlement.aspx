<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommonPaySettlement.aspx.cs" Inherits="CalbeRo.Settlements.CommonPaySettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CommonPaySettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Called by the code-behind once the chosen fees are kept (inside the form, so defined ahead of it).
        function openDialog() {
            window.open("DoSettlement.aspx?obj=paysettlesession&currency=" + (document.getElementById("ck_usd").checked ? "USD" : "RMB")
                + "&uex=" + (document.getElementById("h_exrmbtousd").value || "0") + "&rex=" + (document.getElementById("h_exusdtormb").value || "0"));
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="Div2" runat="server"></div>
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
        <input type="button" value="Settle" onclick="settle()" />
        <div id="mygrid_container_order" runat="server"></div>
        <table id="orders" border="1"><thead><tr><th></th><th>OPLBNAME</th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMNO</th><th>CUSTOMNO2</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>AMOUNT</th><th>CTL</th><th>UCTL</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_fee" />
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
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_ordercache" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postsession" runat="server" />
        <input type="hidden" id="h_totalcache" runat="server" />
        <input type="hidden" id="h_bsnocache" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        Combo.feeSelects();
        function value(id) { return document.getElementById(id).value; }
        // A new search holds no bill or fee of the one before, when it is sent and again when its list comes.
        function search() {
            var s = Combo.feeSearch(value("sel_customer"), value("txt_bno"));
            var none = function () { Grid.fill("fees", []); document.getElementById("h_bsno").value = document.getElementById("hid_fee").value = ""; };
            none();
            Grid.load("orders", "SettlementGridSource.aspx?handle=ordersearch&do=paysettle&search=" + encodeURIComponent(s), "h_bsno", none);
        }
        document.getElementById("orders").onclick = function () {
            Grid.load("fees", "SettlementGridSource.aspx?handle=feelist&bsno=" + value("h_bsno").split(",")[0]
                + "&fsearch=" + encodeURIComponent(Combo.feeSearch(value("sel_customer"), value("txt_bno"))), "hid_fee");
        };
        // The chosen fees, as the settlement screen (DoSettlement.aspx) reads them from the session.
        function settle() {
            var rows = document.getElementById("fees").getElementsByTagName("tr"), fees = [];
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var c = rows[i].cells;
                fees.push({ id: rows[i].getAttribute("data-id"), type: c[1].textContent === "收" ? "1" : "2", cur: c[4].textContent, stl: c[6].textContent, cstl: c[6].textContent,
                    ustl: c[7].textContent, cus: c[2].textContent, fname: c[3].textContent, bsno: value("h_bsno").split(",")[0], ocstl: c[6].textContent });
            }
            if (fees.length === 0) return;
            document.getElementById("h_feecache").value = JSON.stringify({ fees: fees });
            document.getElementById("form1").submit();
        }
        fillRates();
        search();
    </script>
</body>
</html>
