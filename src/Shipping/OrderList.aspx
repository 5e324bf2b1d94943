<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OrderList.aspx.cs" Inherits="CalbeRo.Shipping.OrderList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OrderList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_op">op</label> <select id="sel_op" runat="server"></select>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="window.open('Edit.aspx?handle=add')" /></div>
        <div id="divcopyadd" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divfresh" runat="server"><input type="button" value="Refresh" onclick="search()" /></div>
        <div id="mygrid_container_seae" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_openlock" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>CNTRTOTAL</th><th>INPUTBY</th><th>BSDATE</th><th>OP</th><th>SALE</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the business bills of the kind (h_oplb) that the fee service lists, searched as it reads them ({"no":..,"btime":..}); a bill chosen opens in its frame (Edit.aspx: its form and the tabs of its parts)
        function search() {
            var v = function (id) { return document.getElementById(id).value.replace(/[",:{}\[\]]/g, ""); };
            var cond = '{"no":"' + v("txt_no") + '","btime":"' + v("txt_beginetd") + '","etime":"' + v("txt_endetd") + '","op":"' + v("sel_op") + '","cus":"' + v("sel_customer")
                + '","vessel":"' + v("sel_vessel") + '","voyno":"' + v("sel_voyno") + '","oplb":"' + v("sel_bstype") + '"}';
            Grid.load("grid", "FeeService.aspx?handle=getopseae&cur_page=1&show_page=100&oplb=" + encodeURIComponent(document.getElementById("sel_bstype").value) + "&search=" + encodeURIComponent(cond), null, function () {
                document.getElementById("grid").ondblclick = function () { var bill = Grid.selected("grid")[0]; if (bill) window.open("Edit.aspx?handle=edit&id=" + encodeURIComponent(bill)); };
            });
        }
        // the filters' choices: the names that the fee service's search matches (an operator's, a client's short name, a
        // vessel's), from their adapters; a vessel's voyages by its id; the business kinds that the fee service lists
        function fill(id, url) {
            var select = document.getElementById(id), req = new XMLHttpRequest();
            req.open("GET", url + (url.indexOf("?") >= 0 ? "&" : "?") + "mask=%25&pos=0", false);
            req.send(null);
            select.options.length = 0;
            select.options.add(new Option("", ""));
            Combo.options(req.responseText).forEach(function (o) {
                var name = (o.text || o.value).replace(/^.* \| /, ""), option = new Option(o.text || o.value, name);
                option.setAttribute("data-value", o.value);
                if (name !== "") select.options.add(option);
            });
        }
        fill("sel_op", "../FeeCodes/OPAdapter.aspx?rName=&userID=" + encodeURIComponent(document.getElementById("h_uid").value));
        fill("sel_customer", "../FeeCodes/WebCrmClientAdapter.aspx");
        fill("sel_vessel", "../FeeCodes/TCodeVesselAdapter.aspx");
        document.getElementById("sel_vessel").onchange = function () {
            var chosen = this.options[this.selectedIndex];
            fill("sel_voyno", "../FeeCodes/TCodeVoynoAdapter.aspx?strVESSEL=" + encodeURIComponent(chosen.getAttribute("data-value") || ""));
        };
        document.getElementById("sel_vessel").onchange();
        [["op_Seae", "海运出口"], ["op_Zenmerio", "海运进口"], ["op_Brinolor", "散货"]].forEach(function (kind) {
            document.getElementById("sel_bstype").options.add(new Option(kind[1], kind[0]));
        });
        document.getElementById("sel_bstype").value = document.getElementById("h_oplb").value || "op_Seae";
        search();
    </script>
</body>
</html>
