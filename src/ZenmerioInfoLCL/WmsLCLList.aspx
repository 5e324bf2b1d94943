<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsLCLList.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsLCLList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="open1('add')" />
        <div id="divcopyadd" runat="server"></div>
        <img id="imgEdit" runat="server" alt="Edit" onclick="open1('edit')" />
        <img id="imgDel" runat="server" alt="Delete" onclick="act('isdel')" />
        <img id="imgFresh" runat="server" alt="Refresh" onclick="search()" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="act('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="act('notlock')" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="div5" runat="server"></div>
        <div id="divFeeV3" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divFeeV4" runat="server"></div>
        <div id="divPACKT" runat="server"></div>
        <div id="divPACKV" runat="server"></div>
        <div id="divKGST" runat="server"></div>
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
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hdIsEnabled" runat="server" />
    </form>
    <script type="text/javascript">
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function text(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function search() {
            Grid.load("grid", "WmsLCLListGridData.aspx?handle=list&cur_page=1&show_page=100&associatedno=" + v("hid_associatedno") + "&wmsno=" + v("txt_wmsno"), "hid_id");
        }
        function act(handle) {
            var msg = text("WmsLCLListGridData.aspx?handle=" + handle + "&associatedno=" + v("hid_associatedno") + "&gids=" + v("hid_id"));
            if (msg) alert(msg);
            search();
        }
        function open1(handle) {
            var id = document.getElementById("hid_id").value.split(",")[0];
            window.open("WmsLCLInfo.aspx?handle=" + handle + (handle === "edit" ? "&id=" + id : "") + "&associatedno=" + v("hid_associatedno"));
        }
        search();
    </script>
</body>
</html>
