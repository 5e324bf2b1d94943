<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissuelist.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissuelist" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissuelist</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="Add" onclick="if (!this.hasAttribute('disabled')) apply();" />
        <img id="imgEdit" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <label for="txt_no">MBLNO</label> <input type="text" id="txt_no" /> <input type="button" value="Search bills" onclick="bills()" />
        <table id="bills" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>CNTRTOTAL</th><th>INPUTBY</th><th>BSDATE</th><th>OP</th><th>SALE</th></tr></thead><tbody></tbody></table>
        <table id="grid" border="1"><thead><tr><th>BSNO</th><th>VESSEL_VOYNO</th><th>OPNAME</th><th>OPTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "SeaExportInfoBlissuelistGridSource.aspx?handle=list&cur_page=1&show_page=100", "hid_id");
        // the sea export bills (the fee service's list, searched by number); Add applies for the chosen bill's bill of lading
        // (SeaExportInfoBlissueAdapter, under the application chosen above if any): "" applied, "1"/"2" not written, else the number already applied for
        function bills() {
            Grid.load("bills", "FeeService.aspx?handle=getopseae&cur_page=1&show_page=100&oplb=op_Seae&search=" + encodeURIComponent('{"no":"' + document.getElementById("txt_no").value.replace(/[",:{}\[\]]/g, "") + '"}'));
        }
        function apply() {
            var bill = Grid.selected("bills")[0];
            if (!bill) { alert("请先选中要生成的数据！"); return; }
            var answer = Grid.text("../FeeCodes/SeaExportInfoBlissueAdapter.aspx?OPNAME=<%= strUserID %>&BSINKNO=" + encodeURIComponent(Grid.selected("grid")[0] || "") + "&BSNO=" + encodeURIComponent(bill));
            alert(answer == "" ? "数据成功生成" : answer == "1" || answer == "2" ? "提单签发管理表op_blissue插入操作出错！" : "提单“" + answer + "”已经生成，因此不再重复生成！");
        }
        bills();
    </script>
</body>
</html>
