<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckList.aspx.cs" Inherits="CalbeRo.Cheque.ChCheckList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Void" onclick="voidCheque()" />
        <input type="button" value="New" onclick="window.open('../Shipping/ChCheckInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="if (document.getElementById('hid_id').value) window.open('../Shipping/ChCheckInfo.aspx?handle=edit&amp;id=' + document.getElementById('hid_id').value.split(',')[0])" />
        <div id="mygrid_container_Chequelist" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>CHEQUETYPE</th><th>ISPRINT</th><th>ISDELETE</th><th>CHEQUENO</th><th>CUSTOMERNAME</th><th>CHEQUECUSTNAME</th><th>CHEQUEAMOUNT</th><th>CHEQUECURRENCY</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th><th>PRINTUSER</th><th>PRINTTIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        function search() {
            var s = JSON.stringify({ cus: document.getElementById("sel_customer").value, no: document.getElementById("txt_billno").value });
            Grid.load("grid", "ChCheckListGridSource.aspx?handle=chchecklist&cur_page=1&show_page=30&search=" + encodeURIComponent(s), "hid_id");
        }
        function voidCheque() {
            var req = new XMLHttpRequest();
            req.open("GET", "ChCheckListGridSource.aspx?handle=voidcheque&Chequeid=" + document.getElementById("hid_id").value, false);
            req.send(null);
            search();
        }
        var check = new XMLHttpRequest();
        check.open("GET", "ChCheckListGridSource.aspx?handle=validatechcheck", false);
        check.send(null);
        if (check.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") === "-1") alert("没有支票管理的权限");
        search();
    </script>
</body>
</html>
