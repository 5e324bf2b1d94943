<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmKeyCodeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CrmKeyCodeSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmKeyCodeSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlKEYTYPE">KEYTYPE</label> <asp:DropDownList ID="ddlKEYTYPE" runat="server" onchange="search()" />
        <div id="btn_recvadd" runat="server"></div>
        <div id="btn_recvsave" runat="server"></div>
        <div id="btn_recvdel" runat="server"></div>
        <div id="btn_recvrefresh" runat="server"></div>
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Delete" onclick="del()" />
        <input type="button" value="Refresh" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>KEYVALUE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_cachetemplate" runat="server" />
        <input type="hidden" id="h_importtype" runat="server" />
        <input type="hidden" id="h_authority" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cachehistory" runat="server" />
        <input type="hidden" id="h_historytype" runat="server" />
        <input type="hidden" id="h_historycachename" runat="server" />
        <input type="hidden" id="h_historyoptype" runat="server" />
        <input type="hidden" id="h_IsFeeGain" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
    <script type="text/javascript">
        function keytype() {
            return document.getElementById("ddlKEYTYPE").value;
        }
        function search() {
            Grid.load("grid", "CrmKeyCodeSetGridSource.aspx?handle=list&keytype=" + escape(keytype()), null, function () {
                var rows = document.getElementById("grid").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) rows[i].cells[1].contentEditable = "true";
            });
        }
        function refreshRecv() {
            search();
        }
        function add() {
            var req = new XMLHttpRequest();
            req.open("GET", "CrmKeyCodeSetGridSource.aspx?handle=add", false);
            req.send(null);
            Grid.addRow("grid", ["", "KEYVALUE"]).setAttribute("data-id", Grid.parse(req.responseText)[0].id);
        }
        // the rows as the code-behind reads them from recvContainer: keyid, keytype, keycalue
        function save() {
            var rows = Grid.json("grid", ["", "KEYVALUE"]), list = [];
            for (var i = 0; i < rows.length; i++)
                list.push({ keyid: rows[i].id, keytype: keytype(), keycalue: rows[i].KEYVALUE });
            document.getElementById("recvContainer").value = JSON.stringify(list);
            document.getElementById("h_post").value = "1";
            document.getElementById("form1").submit();
        }
        function del() {
            var req = new XMLHttpRequest();
            req.open("GET", "CrmKeyCodeSetGridSource.aspx?handle=delete&gids=" + Grid.selected("grid").join(","), false);
            req.send(null);
            search();
        }
        search();
    </script>
    </form>
</body>
</html>
