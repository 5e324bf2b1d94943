<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeCodeList.aspx.cs" Inherits="CalbeRo.ParameterSet.FeeCodeList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeCodeList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <table id="grid" border="1"><thead><tr><th>FEECODE</th><th>NAME</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_feecode" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        // the fee codes ({feecode:[{id, code, name}]}) into the table
        var req = new XMLHttpRequest();
        req.open("GET", "../FeeCodes/FeeCodeService.aspx?handle=feecode", true);
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            var fees = Grid.parse(req.responseText)[0].feecode, rows = [];
            for (var i = 0; i < fees.length; i++) rows.push({ id: fees[i].id, data: [fees[i].code, fees[i].name] });
            Grid.fill("grid", rows, null);
        };
        req.send(null);
    </script>
</body>
</html>
