<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderList.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlORSTATUS">ORSTATUS</label> <asp:DropDownList ID="ddlORSTATUS" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('SeaeOrderEdit.aspx?handle=add')" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="if (document.getElementById('hid_id').value) window.open('SeaeOrderEdit.aspx?handle=edit&id=' + encodeURIComponent(document.getElementById('hid_id').value))" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_ddlORSTATUS" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th>ORSTATUS</th><th>CUSTOMERNAME</th><th>SALE</th><th>OP</th><th>DOC</th><th>ETD</th><th>CNTRTOTAL</th><th>CARRIER</th><th>FORWARDER</th><th>INPUTBY</th><th>BSDATE</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the customer, vessel and voyage to search by, chosen from their adapters (by name) where the page has their selects
        Combo.name("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCUSTOMERNAME");
        Combo.name("VESSEL", "../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL");
        Combo.voyages("hd_comboVOYNO");
        function search() {
            var v = function (id) { return encodeURIComponent(document.getElementById(id).value); };
            Grid.load("grid", "seaeOrderListGridSource.aspx?handle=list&cur_page=1&show_page=30&ORSTATUS=ALL&tbETD=" + escape(document.getElementById("tbETD").value)
                + "&tbETD2=" + escape(document.getElementById("tbETD2").value) + "&CUSTOMERNAME=" + v("hd_comboCUSTOMERNAME") + "&VESSEL=" + v("hd_comboVESSEL") + "&VOYNO=" + v("hd_comboVOYNO"), "hid_id");
        }
        search();
    </script>
</body>
</html>
