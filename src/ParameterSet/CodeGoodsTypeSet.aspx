<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsTypeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsTypeSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsTypeSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbGoodsTypeName">GoodsTypeName</label> <asp:TextBox ID="tbGoodsTypeName" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="window.open('CodeGoodsTypeSetInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th>GoodsTypeCode</th><th>GoodsTypeName</th><th>Description</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click1" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeGoodsTypeSetGridSource.aspx?handle=list&cur_page=1&show_page=100" + "&GoodsTypeName=" + escape(document.getElementById("tbGoodsTypeName").value), "hid_id");
        }
        function edit() {
            var id = document.getElementById("hid_id").value.split(",")[0];
            if (id) window.open("CodeGoodsTypeSetInfo.aspx?handle=edit&id=" + id);
        }
        search();
    </script>
</body>
</html>
