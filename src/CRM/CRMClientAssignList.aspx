<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientAssignList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientAssignList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientAssignList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function initComboSALE() {
            Combo.initName("SALE", "CRMClientAssignListGridSource.aspx?handle=issaleman", "hd_comboSALE");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <input type="button" id="Button4" runat="server" value="Button4" />
        <input type="button" id="Button5" runat="server" value="Button5" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgDel" runat="server" alt="Del" onclick="handle('isdel', '删除选中的客户？')" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <input type="button" id="btAssign" runat="server" value="Assign" onclick="handle('setassign&sale=' + escape(document.getElementById('hd_comboSALE').value), '把选中的客户分配给所选的销售？')" />
        <input type="button" id="btISJHCU" runat="server" value="ISJHCU" onclick="approve()" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <asp:Button ID="btExcel2" runat="server" Text="btExcel2" OnClick="btExcel2_Click" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CRMClientAssignListGridSource.aspx?handle=list&cur_page=1&show_page=100&tbname=" + escape(document.getElementById("tbname").value)
                + "&sale=" + escape(document.getElementById("hd_comboSALE").value));
        }
        // the grid source's handle over the selected clients; its answer is the code's message
        function handle(query, question) {
            var ids = Grid.selected("grid");
            if (ids.length === 0 || !confirm(question)) return;
            var text = Grid.text("CRMClientAssignListGridSource.aspx?handle=" + query + "&gids=" + ids.join(","));
            if (text) alert(text);
            search();
        }
        // approves the applied clients; those that the pool already has are approved over it when the user agrees
        function approve() {
            var ids = Grid.selected("grid"), ask = "是否覆盖原信息？";
            if (ids.length === 0) return;
            var text = Grid.text("CRMClientAssignListGridSource.aspx?handle=isjhcu&gids=" + ids.join(",")), at = text.indexOf(ask);
            if (at < 0) { if (text) alert(text); }
            else if (confirm(text.substring(0, at + ask.length))) alert(Grid.text("CRMClientAssignListGridSource.aspx?handle=isjhcuupdate&gids=" + text.substring(at + ask.length)));
            search();
        }
        search();
    </script>
</body>
</html>
