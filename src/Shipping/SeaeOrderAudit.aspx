<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderAudit.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderAudit</title>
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
        <input type="button" id="btAudit" runat="server" value="Audit" onclick="if (document.getElementById('hd_ORDNO').value != '') document.getElementById('btAudit1').click();" />
        <input type="button" id="btRejected" runat="server" value="Rejected" onclick="if (document.getElementById('hid_id').value != '') window.open('SeaeOrderInfoRejected.aspx?ORDNO=' + encodeURIComponent(document.getElementById('hid_id').value));" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_ddlORSTATUS" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_ORDNO" runat="server" />
        <asp:Button ID="btAudit1" runat="server" UseSubmitBehavior="false" OnClick="btAudit1_Click" Text="Audit1" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th>ORSTATUS</th><th>CUSTOMERNAME</th><th>SALE</th><th>OP</th><th>DOC</th><th>ETD</th><th>CNTRTOTAL</th><th>CARRIER</th><th>FORWARDER</th><th>INPUTBY</th><th>BSDATE</th></tr></thead><tbody></tbody></table>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "seaeOrderListGridSource.aspx?handle=list&cur_page=1&show_page=30&ORSTATUS=" + document.getElementById("hd_ddlORSTATUS").value + "&tbETD=" + escape(document.getElementById("tbETD").value)
                + "&tbETD2=" + escape(document.getElementById("tbETD2").value), "hid_id", function () {
                document.getElementById("grid").onclick = function () { document.getElementById("hd_ORDNO").value = document.getElementById("hid_id").value; };
            });
        }
        // after an audit the code-behind shows the orders again
        function ShowDetailFresh() { search(); }
        search();
    </script>
    </form>
</body>
</html>
