<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFeeHistory.aspx.cs" Inherits="CalbeRo.Shipping.ImportFeeHistory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFeeHistory</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <input type="text" id="txt_no" runat="server" />
        <label for="txt_begin">begin</label> <input type="text" id="txt_begin" runat="server" />
        <label for="txt_end">end</label> <input type="text" id="txt_end" runat="server" />
        <label for="ck_all">all</label> <input type="checkbox" id="ck_all" runat="server" />
        <label for="ck_fee">fee</label> <input type="checkbox" id="ck_fee" runat="server" />
        <div id="mygrid_container_opseae" runat="server"></div>
        <div id="mygrid_container_recvfee" runat="server"></div>
        <div id="mygrid_container_payfee" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <table id="opseae" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th></tr></thead><tbody></tbody></table>
        <table id="recvfee" border="1"><thead><tr><th>checked</th><th>FEESTATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th></tr></thead><tbody></tbody></table>
        <table id="payfee" border="1"><thead><tr><th>checked</th><th>FEESTATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th></tr></thead><tbody></tbody></table>
        <input type="button" id="btn_import" runat="server" value="import" onclick="importFees()" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" onclick="window.close()" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postcachename" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        // the fees of earlier bills of the kind (h_oplb), ticked one by one into the session cache (h_cachename) that the
        // fee screen imports from (h_type: 1 receivable, 2 payable, what the screen asked for)
        var v = function (id) { return document.getElementById(id).value; }, service = "FeeService.aspx?oplb=" + encodeURIComponent(v("h_oplb"));
        if (!v("h_cachename")) document.getElementById("h_cachename").value = "feehistory" + new Date().getTime();
        function call(query) { var req = new XMLHttpRequest(); req.open("GET", service + "&cachename=" + encodeURIComponent(v("h_cachename")) + query + "&_=" + new Date().getTime(), false); req.send(null); return Grid.parse(req.responseText); }
        function search() {
            var text = function (id) { return v(id).replace(/[",:{}\[\]]/g, ""); };
            document.getElementById("h_searchJson").value = '{"no":"' + text("txt_no") + '","btime":"' + text("txt_begin") + '","etime":"' + text("txt_end") + '","oplb":"' + text("h_oplb") + '"}';
            Grid.fill("opseae", call("&handle=getopseae&cur_page=1&show_page=100&search=" + encodeURIComponent(v("h_searchJson"))), "h_bsno");
            document.getElementById("opseae").onclick = function () { setTimeout(fees, 0); };
        }
        function fees() {
            var bsno = v("h_bsno");
            Grid.fill("recvfee", call("&handle=getfee&feetype=1&cur_page=1&show_page=100&bsno=" + encodeURIComponent(bsno)), null);
            Grid.fill("payfee", call("&handle=getfee&feetype=2&cur_page=1&show_page=100&bsno=" + encodeURIComponent(bsno)), null);
            var rows = document.querySelectorAll("#recvfee tbody tr, #payfee tbody tr");
            for (var i = 0; i < rows.length; i++) rows[i].ondblclick = function () { call("&handle=checkfee&op=" + (this.cells[0].textContent == "1" ? "uncheck" : "check") + "&gid=" + encodeURIComponent(this.getAttribute("data-id"))); fees(); };
        }
        function importFees() {
            var req = new XMLHttpRequest();
            req.open("GET", service + "&handle=importhistory&cachename=" + encodeURIComponent(v("h_cachename")), false);
            req.send(null);
            if (req.responseText.charAt(0) != "1") { alert("没有选择费用"); return; }
            document.getElementById("h_post").value = v("h_cachename");
            if (window.opener && !window.opener.closed) window.opener.location.reload();
            window.close();
        }
        call("&handle=inithistory");
        search();
    </script>
</body>
</html>
