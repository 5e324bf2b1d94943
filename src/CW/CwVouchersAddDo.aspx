<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersAddDo.aspx.cs" Inherits="CalbeRo.CW.CwVouchersAddDo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersAddDo</title>
    <script type="text/javascript">
        // The preparer combo (ddlPREPARED) offers the user the page names in hd_comboPREPARED, which the code-behind reads.
        function initcomboPREPARED() {
            var combo = document.getElementById("ddlPREPARED"), name = document.getElementById("hd_comboPREPARED").value;
            if (name !== "") combo.options.add(new Option(name, name));
            combo.onchange = function () { document.getElementById("hd_comboPREPARED").value = combo.value; };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" id="imgAdd" runat="server" value="Refresh" onclick="load()" />
        <input type="button" value="Recover" onclick="recover()" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPREPARED">PREPARED</label> <select id="ddlPREPARED" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbVOUDATE">VOUDATE</label> <asp:TextBox ID="tbVOUDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbRATE">RATE</label> <asp:TextBox ID="tbRATE" runat="server" />
        <asp:CheckBox ID="cbISRATE" runat="server" Text="ISRATE" />
        <div id="mygrid_recv" runat="server"></div>
        <table id="items" border="1"><thead><tr><th>ITEMNO</th><th>EXPLAN</th><th>ACCID</th><th>ACCNAME</th><th>AMTDR</th><th>AMTCR</th><th>FCYDR</th><th>FCYCR</th><th>FCYEXRATE</th><th>CUSTOMERNAME</th><th>CORPID</th><th>SALE</th><th>BLNO</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdOrdno" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hd_comboPREPARED" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdVOUALLNO" runat="server" />
    </form>
    <script type="text/javascript">
        // Opened with settlements (gids), the voucher source makes their voucher and the page opens it
        // (ordno); a voucher's items come from CwVouchersAddDoGridSource.ashx (the text before a cell's
        // choices is its value), their explanations edited, and go back as the JSON in recvContainer.
        function value(id) { return document.getElementById(id).value; }
        var gids = /[?&]gids=([^&]*)/.exec(location.search);
        if (gids && value("hdOrdno") === "") {
            var req = new XMLHttpRequest();
            req.open("GET", "CwVouchersAddDoGridSource.ashx?read=isvouchers&gids=" + gids[1], false);
            req.send(null);
            var ordno = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "").split(",")[0];
            if (ordno !== "") location.href = "CwVouchersAddDo.aspx?ordno=" + ordno;
            else alert("凭证生成出错！");
        }
        function load() {
            if (value("hdOrdno") === "") return;
            var req = new XMLHttpRequest();
            req.open("GET", "CwVouchersAddDoGridSource.ashx?read=edit&showcount=100&ordno=" + value("hdOrdno"), false);
            req.send(null);
            var rows = new DOMParser().parseFromString(req.responseText, "text/xml").getElementsByTagName("row"), body = document.getElementById("items").tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            for (var i = 0; i < rows.length; i++) {
                var tr = body.insertRow(-1), cells = rows[i].getElementsByTagName("cell");
                tr.setAttribute("data-id", rows[i].getAttribute("id"));
                for (var j = 1; j < cells.length; j++) {
                    var text = cells[j].firstChild && cells[j].firstChild.nodeType === 3 ? cells[j].firstChild.nodeValue : "";
                    tr.insertCell(-1).innerHTML = j === 2 ? "<input type=\"text\" title=\"EXPLAN\" />" : "";
                    if (j === 2) tr.cells[j - 1].firstChild.value = text; else tr.cells[j - 1].textContent = text;
                }
            }
        }
        function save() {
            var items = [], rows = document.getElementById("items").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonCwVouchersAddDoEntity, CalbeRo", CwVouchersAddDo1: rows[i].getAttribute("data-id") };
                for (var j = 0; j < rows[i].cells.length; j++)
                    item["CwVouchersAddDo" + (j + 2)] = j === 1 ? rows[i].cells[j].firstChild.value : rows[i].cells[j].textContent;
                items.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonCwVouchersAddDoGroupEntity, CalbeRo", JsonCwVouchersAddDoEntities: items });
            document.getElementById("form1").submit();
        }
        // Recover: each item's explanation back to what is saved (the source's recover gives the item's
        // saved values, comma-separated: GID, ITEMNO, EXPLAN, ...).
        function recover() {
            var rows = document.getElementById("items").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", "CwVouchersAddDoGridSource.ashx?read=recover&gid=" + rows[i].getAttribute("data-id"), false);
                req.send(null);
                var saved = req.responseText.split(",");
                if (saved.length > 2) rows[i].cells[1].firstChild.value = saved[2];
            }
        }
        load();
    </script>
</body>
</html>
