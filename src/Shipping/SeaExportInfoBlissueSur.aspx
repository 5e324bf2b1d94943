<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSur.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSur" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSur</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgPut" runat="server" value="Put" onclick="window.open('SeaExportInfoBlissueSurPutSingle.aspx?handle=add&bsno=' + encodeURIComponent(document.getElementById('hid_BSNO').value))" />
        <input type="button" id="imgApply" runat="server" value="Apply" onclick="document.getElementById('btSQDF').click()" />
        <input type="button" id="imgAdd" runat="server" value="Add" onclick="addLine();" />
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save();" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del();" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdFEESTATUS" runat="server" />
        <input type="hidden" id="hdDisabled" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hdqx" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <asp:Button ID="btSQDF" runat="server" UseSubmitBehavior="false" OnClick="btSQDF_Click" Text="SQDF" />
        <table id="grid" border="1"><thead><tr><th>BLSTATUS</th><th>OPTIME</th><th>OPNAME</th><th>DElFLAG</th><th>ISADD</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <table id="lines" border="1"><thead><tr><th>BLSTATUS</th><th>OPTIME</th><th>OPNAME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    <script type="text/javascript">
        // the bill's issue records; Apply asks for its surrender (btSQDF), Put opens the release of the chosen record
        var bsno = document.getElementById("hid_BSNO").value, names = ["BLSTATUS", "OPTIME", "OPNAME", "REMARK"];
        function ask(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url + "&_=" + new Date().getTime(), false);
            req.send(null);
            return req.responseText.split(/<!DOCTYPE/i)[0].replace(/^\s+|\s+$/g, "");
        }
        // the records (with none the grid source answers -3); a status cell lists the other statuses after its own
        function load() {
            Grid.loadRows("grid", "SeaExportInfoBlissueSurGridSource.aspx?read=view&BSNO=" + encodeURIComponent(bsno));
        }
        // Add: a new record's line, its time and handler asked of the grid source (addrq, addname); Save sends the new
        // lines as the JSON the code-behind reads (OpBlissue1 the id, 2 the status, 3 the time, 4 the handler, 7 the remark, 8 the bill)
        function addLine() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            var tr = Grid.addRow("lines", names);
            tr.setAttribute("data-id", req.responseText.substring(0, 36));
            tr.cells[1].firstChild.value = ask("SeaExportInfoBlissueSurGridSource.aspx?read=addrq");
            tr.cells[2].firstChild.value = ask("SeaExportInfoBlissueSurGridSource.aspx?read=addname");
        }
        function save() {
            var rows = Grid.json("lines", names), list = [];
            for (var i = 0; i < rows.length; i++)
                list.push({ "$type": "CalbeRo.Models.JsonOpBlissueEntity, CalbeRo", OpBlissue1: rows[i].id, OpBlissue2: rows[i].BLSTATUS, OpBlissue3: rows[i].OPTIME, OpBlissue4: rows[i].OPNAME, OpBlissue7: rows[i].REMARK, OpBlissue8: bsno });
            if (!list.length) return;
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonOpBlissueGroupEntity, CalbeRo", JsonOpBlissueEntities: list });
            document.getElementById("form1").submit();
        }
        // Delete: the chosen record, by the grid source (read=delete)
        function del() {
            var id = Grid.selected("grid")[0];
            if (!id || !confirm("Delete?")) return;
            ask("SeaExportInfoBlissueSurGridSource.aspx?read=delete&gid=" + encodeURIComponent(id));
            load();
        }
        // after Apply or Save the code-behind shows the records again
        function ShowDetailFresh() { load(); }
        load();
    </script>
    </form>
</body>
</html>
