<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientQuotationList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientQuotationList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientQuotationList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function initComboSALE() {
            Combo.initName("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman", "hd_comboSALE");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="tbtime">time</label> <asp:TextBox ID="tbtime" runat="server" />
        <label for="tbtime1">time1</label> <asp:TextBox ID="tbtime1" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('CRMClientQuotationInfo.aspx?handle=add&clientgid=' + document.getElementById('hd_clientgid').value)" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgDel" runat="server" alt="Del" onclick="del()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_clientgid" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() {
            var v = function (id) { return encodeURIComponent(document.getElementById(id).value); };
            Grid.load("grid", "CRMClientQuotationListGridSource.aspx?handle=list&cur_page=1&show_page=100&clientgid=" + v("hd_clientgid") + "&tbname=" + v("tbname")
                + "&sale=" + v("hd_comboSALE") + "&tbtime=" + v("tbtime") + "&tbtime1=" + v("tbtime1"));
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("CRMClientQuotationInfo.aspx?handle=edit&id=" + id);
        }
        function del() {
            var ids = Grid.selected("grid");
            if (ids.length === 0 || !confirm("删除选中的报价？")) return;
            var text = Grid.text("CRMClientQuotationListGridSource.aspx?handle=isdel&gids=" + ids.join(","));
            if (text) alert(text);
            search();
        }
        search();
    </script>
</body>
</html>
