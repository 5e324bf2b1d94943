<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISJHCU">ISJHCU</label> <asp:DropDownList ID="ddlISJHCU" runat="server"><asp:ListItem Value="" Selected="True"></asp:ListItem><asp:ListItem Value="0">未转正</asp:ListItem><asp:ListItem Value="1">申请转正</asp:ListItem><asp:ListItem Value="2">已转正</asp:ListItem></asp:DropDownList>
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('CRMClientEdit.aspx?handle=add')" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgDel" runat="server" alt="Del" onclick="handle('isdel', '删除选中的客户？')" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <input type="button" id="btISJHCU" runat="server" value="ISJHCU" onclick="handle('isjhcu', '选中的客户申请转正？')" />
        <table id="grid" border="1"><thead><tr><th></th><th>ISJHCU</th><th>CODENAME</th><th>SHORTNAME</th><th>DESCRIPTION</th><th>CHIEF</th><th>TEL</th><th>FAX</th><th>STLNAME</th><th>SALE</th><th>OPNAME</th><th>OPTIME</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CRMClientListGridSource.aspx?handle=list&cur_page=1&show_page=100&tbname=" + escape(document.getElementById("tbname").value)
                + "&ddlISJHCU=" + document.getElementById("ddlISJHCU").value);
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("CRMClientEdit.aspx?handle=edit&id=" + id);
        }
        // the grid source's handle over the selected clients; its answer is the code's message
        function handle(name, question) {
            var ids = Grid.selected("grid");
            if (ids.length === 0 || !confirm(question)) return;
            var text = Grid.text("CRMClientListGridSource.aspx?handle=" + name + "&gids=" + ids.join(","));
            if (text) alert(text);
            search();
        }
        search();
    </script>
</body>
</html>
