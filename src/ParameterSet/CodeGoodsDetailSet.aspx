<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsDetailSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsDetailSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsDetailSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <label for="tbGOODSDETAILNAME">GOODSDETAILNAME</label> <asp:TextBox ID="tbGOODSDETAILNAME" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="window.open('CodeGoodsDetailSetInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th>GOODNAME</th><th>GOODSDETAILNAME</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeGoodsDetailSetGridSource.aspx?handle=list&cur_page=1&show_page=100" + "&GOODSDETAILNAME=" + escape(document.getElementById("tbGOODSDETAILNAME").value), "hid_id");
        }
        function edit() {
            var id = document.getElementById("hid_id").value.split(",")[0];
            if (id) window.open("CodeGoodsDetailSetInfo.aspx?handle=edit&id=" + id);
        }
        search();
    </script>
</body>
</html>
