<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeModify.aspx.cs" Inherits="CalbeRo.Shipping.FeeModify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeModify</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_check">check</label> <select id="sel_check" runat="server"></select>
        <div id="mygrid_container_old" runat="server"></div>
        <div id="mygrid_container_new" runat="server"></div>
        <label for="txt_reason">reason</label> <textarea id="txt_reason" runat="server"></textarea>
        <div id="dvPostModify" runat="server"></div>
        <input type="button" id="btn_save" runat="server" value="save" onclick="post(1)" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" onclick="cancel()" />
        <div id="dvAudit" runat="server"></div>
        <input type="button" id="btn_auditpass" runat="server" value="auditpass" onclick="post(2)" />
        <input type="button" id="btn_auditreject" runat="server" value="auditreject" onclick="post(3)" />
        <input type="button" id="btn_exit" runat="server" value="exit" onclick="window.close()" />
        <div id="dvPrint" runat="server"></div>
        <input type="button" id="btn_print" runat="server" value="print" onclick="printModify()" />
        <input type="hidden" id="h_fee" runat="server" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_old" runat="server" />
        <input type="hidden" id="h_new" runat="server" />
        <input type="hidden" id="h_readonly" runat="server" />
        <input type="hidden" id="h_reason" runat="server" />
        <input type="hidden" id="h_do" runat="server" />
        <input type="hidden" id="h_loadtype" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_applystate" runat="server" />
        <table id="old" border="1"><thead><tr><th>STATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th></tr></thead><tbody></tbody></table>
        <table id="new" border="1"><thead><tr><th>STATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the fee as it is (old) and as asked for (new, text boxes); save posts both as the JSON the code-behind reads (fee1 the fee, fee3-fee14 the columns)
        var fields = ["fee3", "fee4", "fee5", "fee6", "fee7", "fee8", "fee9", "fee10", "fee11", "fee12", "fee13", "fee14"], numbers = ["fee6", "fee7", "fee8", "fee9", "fee11"];
        function cells(applytype) {
            var req = new XMLHttpRequest();
            req.open("GET", "FeeModifySource.aspx?handle=apply&id=" + encodeURIComponent(document.getElementById("h_fee").value) + "&applytype=" + applytype
                + "&applystate=" + document.getElementById("h_applystate").value + "&checkstate=1&_=" + new Date().getTime(), false);
            req.send(null);
            var text = req.responseText, cut = text.search(/<!DOCTYPE/i), row = new DOMParser().parseFromString(cut >= 0 ? text.substring(0, cut) : text, "text/xml").getElementsByTagName("row")[0], list = [];
            if (row) for (var c = row.getElementsByTagName("cell"), i = 0; i < c.length; i++) list.push(c[i].firstChild ? c[i].firstChild.nodeValue : "");
            list.id = row ? row.getAttribute("id") : "";
            return list;
        }
        // a request made (applystate 1) shows the values it asks for (applytype 2)
        var old = cells(1), oldRow = document.getElementById("old").tBodies[0].insertRow(-1), newRow = Grid.addRow("new", ["STATUS"].concat(fields)), shown = document.getElementById("h_applystate").value == "1" && cells(2).id ? cells(2) : old;
        for (var i = 0; i < old.length; i++) { oldRow.insertCell(-1).innerHTML = old[i]; if (newRow.cells[i]) newRow.cells[i].firstChild.value = shown[i]; }
        function fee(values) {
            var item = { "$type": "CalbeRo.Models.JsonFeeEntity, CalbeRo", fee1: document.getElementById("h_fee").value };
            for (var i = 0; i < fields.length; i++) item[fields[i]] = numbers.indexOf(fields[i]) >= 0 ? Number(values[i + 1] || 0) : fields[i] == "fee14" ? values[i + 1] == "1" || values[i + 1] == "true" : values[i + 1];
            return JSON.stringify({ "$type": "CalbeRo.Models.JsonFeeGroupEntity, CalbeRo", JsonFeeEntities: [item] });
        }
        // cancel: the asked-for values back to the fee as it is
        function cancel() {
            for (var i = 0; i < old.length; i++) if (newRow.cells[i]) newRow.cells[i].firstChild.value = old[i];
        }
        // print: the original and the asked-for records of the change, from the report service (printmodify)
        function printModify() {
            var asked = cells(2);
            window.open("../Reports/ReportService.aspx?handle=printmodify&oldfeeid=" + encodeURIComponent(old.id) + "&newfeeid=" + encodeURIComponent(asked.id));
        }
        function post(todo) {
            var asked = [];
            for (var i = 0; i < newRow.cells.length; i++) asked.push(newRow.cells[i].firstChild.value);
            document.getElementById("h_old").value = fee(old);
            document.getElementById("h_new").value = fee(asked);
            document.getElementById("h_reason").value = document.getElementById("txt_reason").value;
            document.getElementById("h_do").value = todo;
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
