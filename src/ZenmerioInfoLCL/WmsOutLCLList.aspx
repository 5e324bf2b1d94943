<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutLCLList.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsOutLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutLCLList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"><option value=""></option></select>
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Delete" onclick="del()" />
        <input type="button" value="Excel" onclick="document.getElementById('btExcel1').click()" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <span id="count"></span>
        <table id="grid" border="1"><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <div id="div1" runat="server"></div>
        <div id="divFeeT" runat="server"></div>
        <div id="divFeeV" runat="server"></div>
        <div id="div5" runat="server"></div>
        <div id="divFeeV3" runat="server"></div>
        <div id="divPACKT" runat="server"></div>
        <div id="divPACKV" runat="server"></div>
        <div id="divKGST" runat="server"></div>
        <div id="divKGSV" runat="server"></div>
        <div id="div8" runat="server"></div>
        <div id="div4" runat="server"></div>
        <div id="divFeeV2" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divFeeV4" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divFeeTH" runat="server"></div>
        <div id="divFeeVH" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <div id="div10" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divFeeVH2" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_beginetd" runat="server" />
        <input type="hidden" id="h_endetd" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_showPm" runat="server" />
        <input type="hidden" id="h_curpage" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" value="BSNO&#9;CUSTOMERNAME&#9;DODATE&#9;STORAGENAME&#9;GOODSNAME&#9;GOODSMODEL&#9;GOODSPFSL&#9;GOODSOUTFEE&#9;GOODSPACKPFSL&#9;TRUCKNO&#9;REMARK&#9;CREATEUSER&#9;CREATETIME" />
        <asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" />
    </form>
    <script type="text/javascript">
        function v(id) { return document.getElementById(id).value; }
        function query() {
            var search = { cus: v("sel_customer"), goods: v("sel_goods"), bsno: v("txt_bsno") };
            document.getElementById("h_searchJson").value = JSON.stringify(search);
            return "WmsRateLCLGridSource.aspx?bsno=" + encodeURIComponent(v("h_bsno")) + "&search=" + encodeURIComponent(JSON.stringify(search));
        }
        function call(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        // the count of the bills found (wmsoutlistpage)
        function count() {
            var req = new XMLHttpRequest();
            req.open("GET", query() + "&handle=wmsoutlistpage", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("count").innerHTML = "count: " + req.responseText.split("<!DOCTYPE")[0]; };
            req.send(null);
        }
        function search() {
            count();
            Grid.load("grid", query() + "&handle=wmsoutlist&cur_page=1&show_page=100", "hid_id");
            document.getElementById("hdSQL").value = call(query() + "&handle=wmsoutlistexcel");
        }
        function del() { var ids = v("hid_id").split(","); for (var i = 0; i < ids.length; i++) if (ids[i]) call("WmsRateLCLGridSource.aspx?handle=deletewmsout&wmsoutgid=" + ids[i]); search(); }
        function lock(handle) { var msg = call("WmsRateLCLGridSource.aspx?handle=" + handle + "&gids=" + v("hid_id")); if (msg) alert(msg); search(); }
        search();
    </script>
</body>
</html>
