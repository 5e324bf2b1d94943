<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersList.aspx.cs" Inherits="CalbeRo.CW.CwVouchersList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" value="Fresh" onclick="search()" />
        <input type="button" value="Open" onclick="openVoucher()" />
        <input type="button" value="Delete vouchers" onclick="deleteVouchers()" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Export" OnClientClick="return canExport()" />
        <table id="vouchers" border="1"><thead><tr><th></th><th>ISEXPORT</th><th>VOUALLNO</th><th>VOUDATE</th><th>ACCYEAR</th><th>ACCMONTH</th><th>VOUNO</th><th>PREPARED</th><th>VKNO</th><th>AMTDR</th><th>AMTCR</th><th>FCYDR</th><th>FCYCR</th><th>AMTFCYDR</th><th>AMTFCYCR</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add line" onclick="openLine('add')" />
        <input type="button" value="Edit line" onclick="openLine('edit')" />
        <input type="button" value="Delete line" onclick="deleteLine()" />
        <table id="lines" border="1"><thead><tr><th>ISSYS</th><th>ITEMNO</th><th>EXPLAN</th><th>ACCID</th><th>ACCNAME</th><th>AMTDR</th><th>AMTCR</th><th>FCYDR</th><th>FCYCR</th><th>FCYEXRATE</th><th>CUSTOMERNAME</th><th>CORPID</th><th>SALE</th><th>BLNO</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_line" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_setting2" runat="server" />
        <input type="hidden" id="hid_header2" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        // The vouchers (CwVouchersListGridSource.aspx, by ORDNO) and the lines of the first chosen one
        // (CwVouchersListGridSource_2.aspx); the chosen vouchers' ORDNOs in hdGid, which the export reads.
        function value(id) { return document.getElementById(id).value; }
        function get(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function search() {
            document.getElementById("hdGid").value = "";
            Grid.load("vouchers", "CwVouchersListGridSource.aspx?handle=list&cur_page=1&show_page=100&strSel=all", "hdGid", loadLines);
        }
        function ordno() { return value("hdGid").split(",")[0]; }
        function loadLines() {
            document.getElementById("hid_line").value = "";
            Grid.load("lines", "CwVouchersListGridSource_2.aspx?read=list&showcount=100&ordno=" + encodeURIComponent(ordno()), "hid_line");
        }
        document.getElementById("vouchers").onclick = function () { setTimeout(loadLines, 0); };
        function openVoucher() {
            if (ordno() === "") { alert("请选择凭证！"); return; }
            window.open("CwVouchersAddDo.aspx?ordno=" + encodeURIComponent(ordno()));
        }
        function deleteVouchers() {
            if (value("hdGid") === "" || !confirm("删除所选凭证？")) return;
            var text = get("CwVouchersListGridSource.aspx?handle=delete&gids=" + encodeURIComponent(value("hdGid")));
            if (text !== "") alert(text);
            search();
        }
        function canExport() {
            if (value("hdGid") === "") { alert("请选择凭证！"); return false; }
            var text = get("CwVouchersListGridSource.aspx?handle=isexport&gids=" + encodeURIComponent(value("hdGid")));
            if (text !== "") { alert(text); return false; }
            return true;
        }
        function openLine(handle) {
            if (ordno() === "") { alert("请选择凭证！"); return; }
            var line = value("hid_line").split(",")[0];
            if (handle === "edit" && line === "") { alert("请选择分录！"); return; }
            window.open("CwVouchersInfo.aspx?handle=" + handle + "&hdenabled=true&ordno=" + encodeURIComponent(ordno()) + (handle === "edit" ? "&id=" + line : ""));
        }
        function deleteLine() {
            var line = value("hid_line").split(",")[0];
            if (line === "" || !confirm("删除所选分录？")) return;
            if (get("CwVouchersListGridSource_2.aspx?read=delete&gid=" + line) !== "1") alert("操作出错！");
            loadLines();
        }
        search();
    </script>
</body>
</html>
