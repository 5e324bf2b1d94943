<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportList.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_op">op</label> <input type="text" id="txt_op" title="op" /> <select id="sel_op" runat="server"><option value=""></option></select>
        <label for="tbNUMBERPLATE">NUMBERPLATE</label> <asp:TextBox ID="tbNUMBERPLATE" runat="server" />
        <input type="button" id="input1" runat="server" value="Search" onclick="search()" />
        <label for="sel_customer">customer</label> <input type="text" id="txt_customer" title="customer" /> <select id="sel_customer" runat="server"><option value=""></option></select>
        <label for="txt_accdate">accdate</label> <asp:TextBox ID="txt_accdate" runat="server" />
        <label for="sel_vessel">vessel</label> <input type="text" id="txt_vessel" title="vessel" /> <select id="sel_vessel" runat="server"><option value=""></option></select>
        <label for="sel_voyno">voyno</label> <input type="text" id="txt_voyno" title="voyno" /> <select id="sel_voyno" runat="server"><option value=""></option></select>
        <asp:CheckBox ID="cbISMASTERNO" runat="server" Text="ISMASTERNO" />
        <input type="button" id="Button3" runat="server" value="Search" onclick="search()" />
        <input type="button" id="Button2" runat="server" value="Clear" onclick="clearSearch()" />
        <div id="divadd" runat="server"><a href="SeaImportEdit.aspx?handle=add" target="_blank">Add</a></div>
        <div id="divcopyadd" runat="server"><a href="javascript:open2('addfull')">CopyAdd</a></div>
        <div id="divaddhblno" runat="server"><a href="javascript:open2('addhblno')">AddHblno</a></div>
        <a href="javascript:open2('edit')">Edit</a>
        <div id="divdel" runat="server"></div>
        <div id="divfresh" runat="server"><a href="javascript:search()">Fresh</a></div>
        <div id="mygrid_container_zenmerio" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>CUSTOMERNAME</th><th>FORWARDER</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTLOAD</th><th>PORTDISCHARGE</th><th>CNTRTOTAL</th><th>INPUTBY</th><th>BSDATE</th><th>OP</th><th>SALE</th></tr></thead><tbody></tbody></table>
        <div id="pages"></div>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="h_openlock" runat="server" />
        <input type="hidden" id="h_openunlock" runat="server" />
    </form>
    <script type="text/javascript">
        // The import bills (ZenmerioFeeService's bill list, searched by number, customer, operator, vessel,
        // voyage and ETD); a clicked bill opens in the bill frame for editing, copying or adding a house bill.
        function v(id) { return document.getElementById(id).value; }
        function search() {
            var search = { no: v("txt_no"), cus: v("txt_customer") || v("sel_customer"), vessel: v("txt_vessel") || v("sel_vessel"), voyno: v("txt_voyno") || v("sel_voyno"),
                op: v("txt_op") || v("sel_op"), btime: v("txt_beginetd"), etime: v("txt_endetd") };
            var url = "../ZenmerioFee/ZenmerioFeeService.aspx?search=" + encodeURIComponent(JSON.stringify(search));
            Grid.load("grid", url + "&handle=getopseae&cur_page=1&show_page=100", "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", url + "&handle=getopseaepage", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("pages").innerHTML = "count: " + req.responseText.split("<!DOCTYPE")[0]; };
            req.send(null);
        }
        function clearSearch() {
            var ids = ["txt_no", "txt_customer", "txt_vessel", "txt_voyno", "txt_op", "txt_beginetd", "txt_endetd", "txt_accdate", "tbNUMBERPLATE", "sel_customer", "sel_vessel", "sel_voyno", "sel_op"];
            for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).value = "";
            search();
        }
        function open2(handle) { if (v("hid_id")) window.open("SeaImportEdit.aspx?handle=" + handle + "&id=" + v("hid_id").split(",")[0]); else alert("select a bill"); }
        search();
    </script>
</body>
</html>
