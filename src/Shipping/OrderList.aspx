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
            var cond = '{"no":"' + v("txt_no") + '","btime":"' + v("txt_beginetd") + '","etime":"' + v("txt_endetd") + '","oplb":"' + v("h_oplb") + '"}';
            Grid.load("grid", "FeeService.aspx?handle=getopseae&cur_page=1&show_page=100&oplb=" + encodeURIComponent(document.getElementById("h_oplb").value) + "&search=" + encodeURIComponent(cond), null, function () {
                document.getElementById("grid").ondblclick = function () { var bill = Grid.selected("grid")[0]; if (bill) window.open("Edit.aspx?handle=edit&id=" + encodeURIComponent(bill)); };
            });
        }
        search();
    </script>
</body>
</html>
