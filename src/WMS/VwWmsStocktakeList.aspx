<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeList.aspx.cs" Inherits="CalbeRo.WMS.VwWmsStocktakeList2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The goods are the goods adapter's names (the part after "CODE | "), the charge units those that the in forms offer.
        function initComboGOODSNAME() {
            var req = new XMLHttpRequest();
            req.open("GET", "../ZenmerioFee/WmsRateGridSource.aspx?handle=goodslist", true);
            req.onreadystatechange = function () { if (req.readyState === 4) Combo.options(req.responseText).forEach(function (o) { if (o.text !== "") option("ddlGOODSNAME", o.text.split(" | ").pop()); }); };
            req.send(null);
            ["吨", "方", "件", "CBM"].forEach(function (unit) { option("ddlCHARGEUNIT", unit); });
            search();
        }
        function cond(sql, column, id, like) {
            var v = document.getElementById(id).value.replace(/'/g, "''");
            return v === "" ? sql : sql + " AND " + column + (like ? " LIKE '%" + v + "%'" : " = '" + v + "'");
        }
        function option(id, value) {
            var list = document.getElementById(id);
            for (var i = 0; i < list.options.length; i++) if (list.options[i].value === value) return;
            list.options.add(new Option(value, value));
        }
        // A chosen goods line of the stock shows the lots it sums (each lot's stock by customer).
        function lots() {
            var goods = this.cells[1].textContent.replace(/'/g, "''");
            Grid.load("lots", "VwWmsStocktakeListGridSource.aspx?cur_page=1&show_page=100&handle=list&sel=" + encodeURIComponent(cond(" AND GOODSNAME = '" + goods + "'", "CHARGEUNIT", "ddlCHARGEUNIT")));
        }
        function search() {
            var sel = cond(cond(cond(cond("", "REMARK", "tbREMARK", true), "GOODSNAME", "ddlGOODSNAME"), "GOODSSTANDARD", "tblGOODSSTANDARD", true), "CHARGEUNIT", "ddlCHARGEUNIT");
            var url = "VwWmsStocktakeList2GridSource.aspx?cur_page=1&show_page=100&sel=" + encodeURIComponent(sel);
            document.getElementById("hd_sel").value = sel;
            Grid.load("grid", url + "&handle=list", null, function (rows) {
                var body = document.getElementById("grid").tBodies[0];
                for (var i = 0; i < rows.length; i++) body.rows[i].addEventListener("click", lots);
            });
            var req = new XMLHttpRequest();
            req.open("GET", url + "&handle=setexcel", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("hid_SQLExcel").value = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); };
            req.send(null);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"><option value=""></option></select>
        <label for="tblGOODSSTANDARD">GOODSSTANDARD</label> <asp:TextBox ID="tblGOODSSTANDARD" runat="server" />
        <label for="ddlCHARGEUNIT">CHARGEUNIT</label> <select id="ddlCHARGEUNIT" runat="server"><option value=""></option></select>
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>REMARK</th><th>GOODSNAME</th><th>GOODSSTANDARD</th><th>GOODSSLICE</th><th>GOODSPACK</th><th>GOODSPACKACTUAL</th><th>GOODSPACKPFSL</th><th>GOODSPACKSTOCK</th><th>GOODSRKSL</th><th>GOODSRKSLACTUAL</th><th>GOODSPFSL_OUT</th><th>GOODSSTOCK</th><th>CHARGEUNIT</th></tr></thead><tbody></tbody></table>
        <table id="lots" border="1"><caption>lots</caption><thead><tr><th></th><th>CUSTOMERNAME</th><th>STORAGENAME</th><th>WMSDATE</th><th>BLNO</th><th>CONTRACTNO</th><th>CUSTOMNO</th><th>GOODSGRADE</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>GOODSSTANDARD</th><th>GOODSSLICE</th><th>hj_GOODSPACK</th><th>hj_GOODSPACKACTUAL</th><th>hj_GOODSPACKPFSL</th><th>hj_GOODSPACKSTOCK</th><th>hj_GOODSRKSL</th><th>hj_GOODSRKSLACTUAL</th><th>hj_GOODSPFSL_OUT</th><th>hj_GOODSSTOCK</th><th>CHARGEUNIT</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divSumFee1" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divSumFee2" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divSumFee3" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divSumFee4" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divSumFee5" runat="server"></div>
        <div id="div8" runat="server"></div>
        <div id="divSumFee6" runat="server"></div>
        <input type="hidden" id="hd_comboCLIENTNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMNO" runat="server" />
        <input type="hidden" id="hd_comboGOODSSTANDARD" runat="server" />
        <input type="hidden" id="hd_comboCHARGEUNIT" runat="server" />
        <input type="hidden" id="hid_SQLExcel" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
</body>
</html>
