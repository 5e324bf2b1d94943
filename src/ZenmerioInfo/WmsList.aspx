<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsList.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"><option value=""></option></select>
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="Button2" runat="server" value="Delete" onclick="act('isdel')" />
        <div id="anylinkmenu1" runat="server"></div>
        <a id="imgAdd" runat="server" href="javascript:open1('add')">Add</a>
        <a id="imgAdd2" runat="server" href="javascript:open1('edit')">Edit</a>
        <div id="divexcel" runat="server"></div>
        <input type="button" id="btislock" runat="server" value="islock" onclick="act('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="act('notlock')" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>ISLOCK</th><th>ISCHANGE</th><th>BLNO</th><th>CUSTOMNO</th><th>WMSNO</th><th>CUSTOMERNAME</th><th>STORAGENAME</th><th>ARCLIENT</th><th>TRUCKNAME</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>GOODSPACK</th><th>GOODSPACKSTOCK</th><th>GOODSRKSL</th><th>GOODSSTOCK</th><th>CHARGEUNIT</th><th>ARFEE</th><th>APFEE</th><th>WMSOP</th><th>WMSDATE</th><th>STARTBILLINGDATE</th><th>MARKETVALUE</th><th>BANKVALUE</th><th>BZTCHNO</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="div5" runat="server">ARFEE</div>
        <div id="divFeeV3" runat="server"></div>
        <div id="div6" runat="server">APFEE</div>
        <div id="divFeeV4" runat="server"></div>
        <div id="divPACKT" runat="server">GOODSPACK</div>
        <div id="divPACKV" runat="server"></div>
        <div id="divKGST" runat="server">GOODSRKSL</div>
        <div id="divKGSV" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hid_SQLExcel" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
    <script type="text/javascript">
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function query() {
            return "WmsListGridSource.aspx?cur_page=1&show_page=100&associatedno=" + v("hid_associatedno") + "&wmsno=" + v("txt_wmsno") + "&customername=" + v("ddlCUSTOMERNAME") + "&tbREMARK=" + v("tbREMARK");
        }
        function text(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function search() {
            Grid.load("grid", query() + "&handle=list", "hid_id");
            document.getElementById("hid_SQLExcel").value = text(query() + "&handle=setexcel");
            // the shown page's sums (getfpk2) and all the found lots' sums (getfpk)
            var sums = text(query() + "&handle=getfpk2").split(","), all = text(query() + "&handle=getfpk").split(",");
            document.getElementById("divFeeV3").innerHTML = sums[0];
            document.getElementById("divFeeV4").innerHTML = sums[1];
            document.getElementById("divPACKV").innerHTML = sums[2];
            document.getElementById("divKGSV").innerHTML = sums[3];
            document.getElementById("divFeeVH3").innerHTML = all[0];
            document.getElementById("divFeeVH4").innerHTML = all[1];
            document.getElementById("divPACKVH").innerHTML = all[2];
            document.getElementById("divKGSVH").innerHTML = all[3];
        }
        function act(handle) {
            var msg = text("WmsListGridSource.aspx?handle=" + handle + "&gids=" + v("hid_id"));
            if (msg) alert(msg);
            search();
        }
        function open1(handle) {
            // a locked lot (its ISLOCK cell 1) opens read-only, where only its start of billing is set (isenabled=false)
            var id = document.getElementById("hid_id").value.split(",")[0], row = document.querySelector("#grid tr.selected");
            var locked = handle === "edit" && row && row.cells[1].textContent === "1";
            window.open("WmsInfo.aspx?handle=" + handle + (handle === "edit" ? "&id=" + id : "") + "&associatedno=" + v("hid_associatedno") + (locked ? "&isenabled=false" : ""));
        }
        search();
    </script>
</body>
</html>
