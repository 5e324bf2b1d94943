<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangeRateList.aspx.cs" Inherits="CalbeRo.FeeCodes.ExchangeRateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangeRateList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" value="Add" onclick="window.open('../ParameterSet/ExchangeRateEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <input type="button" value="Delete" onclick="del()" />
        <input type="button" value="Refresh" onclick="search()" />
        <table id="ratelist" border="1"><thead><tr><th></th><th>CODENAME</th><th>DESCRIPTION</th><th>VALUE</th><th>TYPE</th><th>STARTTIME</th><th>ENDTIME</th><th>COMPANYNAME</th><th>SHOWNAME</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_rateid" />
        <div id="mygrid_container_ratelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_recvamountid" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("ratelist", "ExchangeRateListGridSource.aspx?handle=ratelist&cur_page=1&show_page=100", "h_rateid");
        }
        function selected() {
            return document.getElementById("h_rateid").value.split(",")[0];
        }
        function edit() {
            if (selected()) window.open("../ParameterSet/ExchangeRateEdit.aspx?handle=edit&id=" + selected());
        }
        function del() {
            if (!selected()) return;
            var req = new XMLHttpRequest();
            req.open("GET", "ExchangeRateListGridSource.aspx?handle=deleterate&exchangeid=" + encodeURIComponent(selected()), false);
            req.send(null);
            document.getElementById("h_rateid").value = "";
            search();
        }
        search();
    </script>
</body>
</html>
