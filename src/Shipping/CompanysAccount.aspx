<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysAccount.aspx.cs" Inherits="CalbeRo.Shipping.CompanysAccount" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysAccount</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="button" value="Add" onclick="addAccount()" />
        <input type="button" value="Save" onclick="saveAccounts()" />
        <input type="button" value="Delete" onclick="delAccount()" />
        <input type="button" value="Rollback" onclick="Grid.recover('grid', '../ComBase/CompanysAccountGridSource.aspx', 'recover')" />
        <table id="grid" border="1"><thead><tr><th>CODENAME</th><th>CURRENCY</th><th>BANKNAME</th><th>ACCOUNT</th><th>SubjectCode</th><th>FINANCESOFTCODE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the company's (dvOrderNumVal) bank accounts from their grid source, edited in place; saved as the JSON the
        // code-behind reads from recvContainer (Account1 the account's GID, 2-8 its columns, 9 the company)
        var company = document.getElementById("dvOrderNumVal").value, names = ["Account2", "Account3", "Account4", "Account5", "Account6", "Account7", "Account8"];
        function load() {
            var req = new XMLHttpRequest();
            req.open("GET", "../ComBase/CompanysAccountGridSource.aspx?read=1&LINKID=" + encodeURIComponent(company) + "&_=" + new Date().getTime(), false);
            req.send(null);
            var rows = Grid.parse(req.responseText), body = document.getElementById("grid").tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            for (var i = 0; i < rows.length; i++) {
                var tr = Grid.addRow("grid", names);
                tr.setAttribute("data-id", rows[i].id);
                tr.onclick = select;
                for (var j = 0; j < names.length; j++) tr.cells[j].firstChild.value = rows[i].data[j] || "";
            }
        }
        function select() { var rows = document.getElementById("grid").tBodies[0].rows; for (var k = 0; k < rows.length; k++) rows[k].className = ""; this.className = "selected"; }
        function addAccount() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            var tr = Grid.addRow("grid", names);
            tr.setAttribute("data-id", req.responseText.substring(0, 36));
            tr.onclick = select;
        }
        function saveAccounts() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonAccountEntity, CalbeRo", Account1: rows[i].id, Account9: company };
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                list.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonAccountGroupEntity, CalbeRo", JsonAccountEntities: list });
            document.getElementById("form1").submit();
        }
        function delAccount() {
            var ids = Grid.selected("grid");
            if (ids.length == 0) return;
            var req = new XMLHttpRequest();
            req.open("GET", "../ComBase/CompanysAccountGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[0]), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
