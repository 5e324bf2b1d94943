<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportLCLList.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.SeaImportLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportLCLList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="sel_customer">customer</label> <input type="text" id="txt_customer" title="customer" /> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="sel_vessel">vessel</label> <input type="text" id="txt_vessel" title="vessel" /> <select id="sel_vessel" runat="server"><option value=""></option></select>
        <label for="sel_op">op</label> <input type="text" id="txt_op" title="op" /> <select id="sel_op" runat="server"><option value=""></option></select>
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <div id="divadd" runat="server"><a href="SeaImportLCLEdit.aspx?handle=add" target="_blank">Add</a></div>
        <div id="divcopyadd" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divfresh" runat="server"><a href="javascript:edit()">Edit</a></div>
        <div id="mygrid_container_zenmerio" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>CNTRTOTAL</th><th>INPUTBY</th><th>BSDATE</th><th>OP</th><th>SALE</th></tr></thead><tbody></tbody></table>
        <div id="pages"></div>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
    </form>
    <script type="text/javascript">
        function v(id) { return document.getElementById(id).value; }
        function search() {
            var search = { no: v("txt_no"), cus: v("txt_customer") || v("sel_customer"), vessel: v("txt_vessel") || v("sel_vessel"), op: v("txt_op") || v("sel_op"), btime: v("txt_beginetd"), etime: v("txt_endetd") };
            var url = "ZenmerioFeeLCLService.aspx?search=" + encodeURIComponent(JSON.stringify(search));
            Grid.load("grid", url + "&handle=getopseae&cur_page=1&show_page=100", "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", url + "&handle=getopseaepage", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("pages").innerHTML = "count: " + req.responseText.split("<!DOCTYPE")[0]; };
            req.send(null);
        }
        function edit() { if (v("hid_id")) window.open("SeaImportLCLEdit.aspx?handle=edit&id=" + v("hid_id").split(",")[0]); }
        search();
    </script>
</body>
</html>
