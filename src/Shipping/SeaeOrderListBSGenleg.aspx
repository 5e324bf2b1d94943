<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderListBSGenleg.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderListBSGenleg" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderListBSGenleg</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbNO">NO</label> <asp:TextBox ID="tbNO" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <div id="divfresh" runat="server"><input type="button" value="Search" onclick="search()" /></div>
        <div id="mygrid_container_seae" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>CNTRTOTAL</th><th>INPUTBY</th><th>BSDATE</th><th>OP</th><th>SALE</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the sea export bills (made from booking orders), searched as the fee service reads them ({"no":..,"btime":..});
        // a bill chosen opens read-only in its frame. Each combo is the hidden field beside it, shown as a text box.
        var combos = ["OP", "CUSTOMERNAME", "VESSEL", "VOYNO"];
        for (var c = 0; c < combos.length; c++) {
            var hd = document.getElementById("hd_combo" + combos[c]), sel = document.getElementById("ddl" + combos[c]);
            hd.type = "text"; hd.title = combos[c]; sel.parentNode.insertBefore(hd, sel); sel.style.display = "none";
        }
        function search() {
            var v = function (id) { return document.getElementById(id).value.replace(/[",:{}\[\]]/g, ""); };
            var cond = '{"no":"' + v("tbNO") + '","btime":"' + v("tbETD") + '","etime":"' + v("tbETD2") + '","op":"' + v("hd_comboOP") + '","cus":"' + v("hd_comboCUSTOMERNAME")
                + '","vessel":"' + v("hd_comboVESSEL") + '","voyno":"' + v("hd_comboVOYNO") + '","oplb":"op_Seae"}';
            Grid.load("grid", "FeeService.aspx?handle=getopseae&cur_page=1&show_page=100&oplb=op_Seae&search=" + encodeURIComponent(cond), null, function () {
                document.getElementById("grid").ondblclick = function () { var bill = Grid.selected("grid")[0]; if (bill) window.open("SeaeOrderListBSGenlegEdit.aspx?handle=edit&id=" + encodeURIComponent(bill)); };
            });
        }
        search();
    </script>
</body>
</html>
