<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutList.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu2" runat="server"></div>
        <a id="imgAdd" runat="server" href="WmsOutEdit.aspx?handle=add&amp;ischangecust=0" target="_blank">Add</a>
        <a id="imgAdd2" runat="server" href="WmsOutEdit.aspx?handle=add&amp;ischangecust=1" target="_blank">Add2</a>
        <div id="anylinkmenu3" runat="server"></div>
        <a id="A1" runat="server" href="javascript:edit()">Edit</a>
        <a id="A2" runat="server" href="javascript:del()">Delete</a>
        <div id="divexcel" runat="server"></div>
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server" href="javascript:excel()">Excel</a>
        <a id="btprint2" runat="server"></a>
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="sel_CLIENTNAMEOLD">CLIENTNAMEOLD</label> <select id="sel_CLIENTNAMEOLD" runat="server"><option value=""></option></select>
        <label for="sel_STORAGENAME">STORAGENAME</label> <select id="sel_STORAGENAME" runat="server"><option value=""></option></select>
        <label for="ddlISCHANGE">ISCHANGE</label> <select id="ddlISCHANGE" runat="server"><option value=""></option><option value="0">0</option><option value="1">1</option></select>
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"><option value=""></option></select>
        <label for="txt_goodsstandard">goodsstandard</label> <input type="text" id="txt_goodsstandard" runat="server" />
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="Button2" runat="server" value="Reset" onclick="document.forms[0].reset()" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <span id="count"></span>
        <table id="grid" border="1"><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <div id="div2" runat="server"></div>
        <div id="divFeeTH" runat="server"></div>
        <div id="divFeeVH" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divFeeVH3" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="div10" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divFeeVH2" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divFeeVH4" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_CLIENTNAMEOLD" runat="server" />
        <input type="hidden" id="h_STORAGENAME" runat="server" />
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
            var search = { cus: v("sel_customer"), clientnameold: v("sel_CLIENTNAMEOLD"), storagename: v("sel_STORAGENAME"), ischange: v("ddlISCHANGE"), goods: v("sel_goods"), goodsstandard: v("txt_goodsstandard"), bsno: v("txt_bsno") };
            document.getElementById("h_searchJson").value = JSON.stringify(search);
            return "WmsRateGridSource.aspx?bsno=" + encodeURIComponent(v("h_bsno")) + "&search=" + encodeURIComponent(JSON.stringify(search));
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
            var req = new XMLHttpRequest();
            req.open("GET", query() + "&handle=wmsoutlistexcel", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("hdSQL").value = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); };
            req.send(null);
        }
        function call(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function edit() { if (v("hid_id")) window.open("WmsOutEdit.aspx?handle=edit&outgid=" + v("hid_id").split(",")[0]); }
        function del() { var ids = v("hid_id").split(","); for (var i = 0; i < ids.length; i++) if (ids[i]) call("WmsRateGridSource.aspx?handle=deletewmsout&wmsoutgid=" + ids[i]); search(); }
        function lock(handle) { var msg = call("WmsRateGridSource.aspx?handle=" + handle + "&gids=" + v("hid_id")); if (msg) alert(msg); search(); }
        function excel() { document.getElementById("btExcel1").click(); }
        search();
    </script>
</body>
</html>
