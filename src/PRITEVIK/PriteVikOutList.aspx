<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikOutList.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikOutList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikOutList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <label for="tbislockdate">islockdate</label> <asp:TextBox ID="tbislockdate" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" />
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <label for="sel_customer">customer</label> <input type="text" id="txt_customer" title="customer" /> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="sel_goods">goods</label> <input type="text" id="txt_goods" title="goods" /> <select id="sel_goods" runat="server"><option value=""></option></select>
        <label for="txt_beginetd">beginetd</label> <input type="text" id="txt_beginetd" />
        <label for="txt_endetd">endetd</label> <input type="text" id="txt_endetd" />
        <input type="button" id="Button2" runat="server" value="Reset" onclick="document.forms[0].reset()" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <a href="javascript:excel()">Excel</a>
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>ISLOCK</th><th>ISCHANGE</th><th>BLNO</th><th>GOODSPFSL</th><th>GOODSPACKPFSL</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>CUSTOMNO</th><th>CUSTOMERNAME</th><th>CLIENTNAMEOLD</th><th>WMSDATE</th><th>DODATE</th><th>STARTBILLINGDATE</th><th>ENDBILLINGDATE</th><th>TRUCKNO</th><th>MBLNONEW</th><th>BSNO</th><th>ARCLIENT</th><th>TRUCKNAME</th><th>CHARGEUNIT</th><th>GOODSOUTFEE</th><th>CREATEUSER</th><th>CREATETIME</th><th>ASSOCIATEDNO</th><th>BZTCHNO</th><th>isDLSF</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <div id="div1" runat="server"></div>
        <div id="divPACKT" runat="server">PACK</div>
        <div id="divPACKV" runat="server"></div>
        <div id="divFeeT" runat="server">Fee</div>
        <div id="divFeeV" runat="server"></div>
        <div id="divKGST" runat="server">KGS</div>
        <div id="divKGSV" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divPACKTH" runat="server">PACK total</div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divFeeTH" runat="server">Fee total</div>
        <div id="divFeeVH" runat="server"></div>
        <div id="divKGSTH" runat="server">KGS total</div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_beginetd" runat="server" />
        <input type="hidden" id="h_endetd" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_curpage" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" value="BSNO&#9;CUSTOMERNAME&#9;DODATE&#9;STORAGENAME&#9;GOODSNAME&#9;GOODSMODEL&#9;GOODSPFSL&#9;GOODSOUTFEE&#9;GOODSPACKPFSL&#9;TRUCKNO&#9;REMARK&#9;CREATEUSER&#9;CREATETIME" />
        <asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" />
    </form>
    <script type="text/javascript">
        function v(id) { return document.getElementById(id).value; }
        function call(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function query() {
            var search = { bt: v("txt_beginetd"), et: v("txt_endetd"), cus: v("txt_customer") || v("sel_customer"), bsno: v("txt_bsno"), goods: v("txt_goods") || v("sel_goods") };
            document.getElementById("h_searchJson").value = JSON.stringify(search);
            return "../ZenmerioFee/WmsRateGridSource.aspx?search=" + encodeURIComponent(JSON.stringify(search));
        }
        function search() {
            Grid.load("grid", query() + "&handle=wmsoutlist&cur_page=1&show_page=100", "hid_id", function (rows) {
                var pack = 0, fee = 0, kgs = 0;
                for (var i = 0; i < rows.length; i++) { kgs += +rows[i].data[4] || 0; pack += +rows[i].data[5] || 0; fee += +rows[i].data[21] || 0; }
                document.getElementById("divPACKV").innerHTML = pack; document.getElementById("divFeeV").innerHTML = fee; document.getElementById("divKGSV").innerHTML = kgs;
            });
            var sums = call(query() + "&handle=getfpk").split(",");
            document.getElementById("divFeeVH").innerHTML = sums[0]; document.getElementById("divPACKVH").innerHTML = sums[4]; document.getElementById("divKGSVH").innerHTML = sums[5];
            document.getElementById("hdSQL").value = call(query() + "&handle=wmsoutlistexcel");
        }
        function lock(handle) { var msg = call("../ZenmerioFee/WmsRateGridSource.aspx?handle=" + handle + "&gids=" + v("hid_id")); if (msg) alert(msg); search(); }
        function excel() { document.getElementById("btExcel1").click(); }
        search();
    </script>
</body>
</html>
