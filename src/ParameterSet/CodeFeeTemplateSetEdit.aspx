<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeTemplateSetEdit.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeTemplateSetEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeTemplateSetEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvOptype" runat="server"></div>
        <label for="sel_optype">optype</label> <select id="sel_optype" runat="server"><option value="1" selected="selected">海运出口</option><option value="2">海运进口</option><option value="3">报关业务</option></select>
        <div id="dvDescription" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"><option value="1" selected="selected">收</option><option value="2">付</option></select>
        <div id="dvType" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvImgUrl" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <div id="dvRemark" runat="server"></div>
        <label for="txt_remark">remark</label> <input type="text" id="txt_remark" runat="server" />
        <input type="button" id="btn_update" runat="server" value="Save" onclick="saveTemplate()" />
        <div id="dvAf" runat="server"><input type="button" value="Add fee" onclick="addFee()" /></div>
        <div id="dvStl" runat="server"><input type="button" value="Save fees" onclick="saveFees()" /></div>
        <div id="dvDf" runat="server"><input type="button" value="Delete fee" onclick="deleteFee()" /></div>
        <div id="dvRfl" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>FEENAME</th><th>CLIENT</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>REMARK</th><th>SORT</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_fee" runat="server"></div>
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feenamecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
    </form>
    <script type="text/javascript">
        var names = ["", "fname", "client", "cust", "unit", "price", "cur", "exchange", "remark", "sort"];
        function templateId() {
            return document.getElementById("h_templateid").value;
        }
        function search() {
            if (!templateId()) return;
            Grid.load("grid", "CodeFeeTemplateSetGridSource.aspx?handle=detaillist&cur_page=1&show_page=100&id=" + templateId(), null, function () {
                var cells = document.getElementById("grid").tBodies[0].getElementsByTagName("td");
                for (var i = 0; i < cells.length; i++) cells[i].contentEditable = "true";
            });
        }
        function saveTemplate() {
            document.getElementById("h_post").value = "2";
            document.getElementById("form1").submit();
        }
        function addFee() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) {
                var r = Math.random() * 16 | 0;
                return (c === "x" ? r : (r & 3 | 8)).toString(16);
            });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        // the fee rows as the code-behind reads them from h_feecache (type: the template's receivable/payable)
        function saveFees() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var row = rows[i];
                list.push({ id: row.id, type: document.getElementById("sel_feetype").value, fname: row.fname, cust: row.cust, client: row.client, unit: row.unit,
                    price: row.price, cur: row.cur, exchange: row.exchange || "1", remark: row.remark, sort: row.sort || String(i + 1) });
            }
            document.getElementById("h_feecache").value = JSON.stringify(list);
            document.getElementById("h_post").value = "1";
            document.getElementById("form1").submit();
        }
        function deleteFee() {
            var ids = Grid.selected("grid");
            if (!ids.length) return;
            var req = new XMLHttpRequest();
            req.open("GET", "CodeFeeTemplateSetGridSource.aspx?handle=deletedetail&detailid=" + ids[0], false);
            req.send(null);
            search();
        }
        search();
    </script>
</body>
</html>
