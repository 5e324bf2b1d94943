<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikFee.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikFee" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikFee</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // The month's handling fees (FEEYEAR, FEEMONTH), edited in place; Save sends them as recvContainer.
        var names = ["", "PriteVikFee2", "PriteVikFee3", "PriteVikFee4", "PriteVikFee5", "PriteVikFee6", "PriteVikFee7", "PriteVikFee8", "PriteVikFee9"];
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function refreshRecv() {
            Grid.loadRows("grid", "PriteVikFeeGridSource.aspx?read=list&showcount=100&year=" + v("ddlFEEYEAR") + "&month=" + v("ddlFEEMONTH"), "", function () {
                var body = document.getElementById("grid").tBodies[0];
                for (var r = 0; r < body.rows.length; r++)
                    for (var c = 1; c < names.length; c++) body.rows[r].cells[c].innerHTML = "<input type=\"text\" title=\"" + names[c] + "\" value=\"" + body.rows[r].cells[c].textContent + "\" />";
            });
        }
        function addFee() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        function save() {
            var rows = Grid.json("grid", names), fees = [];
            for (var i = 0; i < rows.length; i++) {
                var fee = { "$type": "CalbeRo.Models.JsonPriteVikFeeEntity, CalbeRo", PriteVikFee1: rows[i].id };
                for (var j = 1; j < names.length; j++) fee[names[j]] = j >= 4 && j <= 6 ? +rows[i][names[j]] || 0 : rows[i][names[j]];
                fees.push(fee);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonPriteVikFeeGroupEntity, CalbeRo", JsonPriteVikFeeEntities: fees });
            document.forms[0].submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            for (var i = 0; i < ids.length; i++) answer("PriteVikFeeGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[i]));
            refreshRecv();
        }
        // A chosen saved fee gets back its saved values (recover answers its id, 0, then its cells, comma-separated).
        function recover() {
            var rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var values = answer("PriteVikFeeGridSource.aspx?read=recover&gid=" + encodeURIComponent(rows[i].getAttribute("data-id"))).split(",");
                for (var j = 1; j < names.length && j + 1 < values.length; j++) rows[i].cells[j].firstChild.value = values[j + 1];
            }
        }
        function lock(read) {
            var msg = answer("PriteVikFeeGridSource.aspx?read=" + read + "&gids=" + encodeURIComponent(Grid.selected("grid").join(",")));
            if (msg) alert(msg);
            refreshRecv();
        }
        // Copy: the fees of one month (FEEYEAR1, FEEMONTH1) entered again for another (FEEYEAR2, FEEMONTH2).
        function showCopy() { var copy = document.getElementById("copy"); copy.hidden = !copy.hidden; }
        function copyMonth() {
            alert(answer("PriteVikFeeGridSource.aspx?read=setcopy&year1=" + v("ddlFEEYEAR1") + "&month1=" + v("ddlFEEMONTH1") + "&year2=" + v("ddlFEEYEAR2") + "&month2=" + v("ddlFEEMONTH2")));
            refreshRecv();
        }
        window.onload = function () {
            document.getElementById("ddlFEEYEAR").onchange = document.getElementById("ddlFEEMONTH").onchange = refreshRecv;
            refreshRecv();
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="addFee()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /> <input type="button" value="Recover" onclick="recover()" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="refreshRecv()" /></div>
        <input type="button" id="btislock" runat="server" value="islock" onclick="lock('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="lock('notlock')" />
        <input type="button" id="btDivCopy" runat="server" value="DivCopy" onclick="showCopy()" />
        <span id="copy" hidden="hidden">
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlFEEYEAR1">FEEYEAR1</label> <asp:DropDownList ID="ddlFEEYEAR1" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlFEEMONTH1">FEEMONTH1</label> <asp:DropDownList ID="ddlFEEMONTH1" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlFEEYEAR2">FEEYEAR2</label> <asp:DropDownList ID="ddlFEEYEAR2" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlFEEMONTH2">FEEMONTH2</label> <asp:DropDownList ID="ddlFEEMONTH2" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label1" runat="server" />
        <input type="button" id="btCopy" runat="server" value="Copy" onclick="copyMonth()" />
        </span>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlFEEYEAR">FEEYEAR</label> <asp:DropDownList ID="ddlFEEYEAR" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlFEEMONTH">FEEMONTH</label> <asp:DropDownList ID="ddlFEEMONTH" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <div id="mygrid_recv" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>CLIENTNAME</th><th>STORAGENAME</th><th>AREANAME</th><th>UNITPRICE</th><th>ACREAGE</th><th>ARFEE</th><th>UNIT</th><th>REMARK</th><th>ISLOCK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboWMSOP" runat="server" />
        <input type="hidden" id="hd_comboSTOREMAN" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdFEEYEAR" runat="server" />
        <input type="hidden" id="hdFEEMONTH" runat="server" />
        <input type="hidden" id="h_isDivYM" runat="server" />
    </form>
</body>
</html>
