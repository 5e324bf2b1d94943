<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeList.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwWmsStocktakeList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The client combo: its choices are the clients of the stock listed; a chosen one goes into hd_comboCLIENTNAME and lists its stock.
        function initComboCLIENTNAME() {
            var list = document.getElementById("ddlCLIENTNAME");
            list.onchange = function () { document.getElementById("hd_comboCLIENTNAME").value = list.value; search(); };
        }
        function initComboGOODSNAME() { search(); }
        function option(id, value) {
            var list = document.getElementById(id);
            for (var i = 0; i < list.options.length; i++) if (list.options[i].value === value) return;
            list.options.add(new Option(value, value));
        }
        function search() {
            var sel = "", client = document.getElementById("ddlCLIENTNAME").value.replace(/'/g, "''"), goods = document.getElementById("ddlGOODSNAME").value.replace(/'/g, "''");
            if (client !== "") sel += " AND CLIENTNAME = '" + client + "'";
            if (goods !== "") sel += " AND GOODSNAME = '" + goods + "'";
            var url = "vw_wms_stocktake_gridsource.aspx?cur_page=1&show_page=100&sel=" + encodeURIComponent(sel);
            document.getElementById("hd_sel").value = sel;
            Grid.load("grid", url + "&handle=list", null, function (rows) {
                for (var i = 0; i < rows.length; i++) { option("ddlCLIENTNAME", rows[i].data[0]); option("ddlGOODSNAME", rows[i].data[1]); }
            });
            var req = new XMLHttpRequest();
            req.open("GET", url + "&handle=excel", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("hdSQL").value = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); };
            req.send(null);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlCLIENTNAME">CLIENTNAME</label> <select id="ddlCLIENTNAME" runat="server"><option value=""></option></select>
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"><option value=""></option></select>
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>CLIENTNAME</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>GOODSRKSL</th><th>GOODSPFSL_OUT</th><th>GOODSSTOCK</th><th>GOODSPACK</th><th>GOODSPACKPFSL</th><th>GOODSPACKSTOCK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboCLIENTNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" value="CLIENTNAME&#9;GOODSNAME&#9;GOODSMODEL&#9;GOODSRKSL&#9;GOODSPFSL_OUT&#9;GOODSSTOCK&#9;GOODSPACK&#9;GOODSPACKPFSL&#9;GOODSPACKSTOCK" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
</body>
</html>
