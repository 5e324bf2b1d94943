<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GridEdit.aspx.cs" Inherits="CalbeRo.UserSettings.GridEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GridEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_gtype">gtype</label> <select id="sel_gtype" runat="server"></select>
        <label for="txt_title">title</label> <input type="text" id="txt_title" runat="server" />
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <input type="button" id="btn_new" runat="server" value="new" />
        <asp:Button ID="btn_save" runat="server" OnClick="btn_save_Click" Text="save" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_name" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_origcache" runat="server" />
        <input type="hidden" id="h_gridcache" runat="server" />
        <input type="hidden" id="h_templatename" runat="server" />
        <table id="grid" border="1"><thead><tr><th>title</th><th>name</th><th>index</th><th>type</th><th>width</th><th>sort</th><th>remark</th><th>gtype</th><th>align</th><th>pk</th><th>close</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add column" onclick="Grid.addRow('grid', names)" />
    </form>
    <script type="text/javascript">
        // the grid's columns, one row each, saved as the JSON that the save reads from h_gridcache
        var names = ["title", "name", "index", "type", "width", "sort", "remark", "gtype", "align", "pk", "close"];
        // the template's columns (UserGridSource/Template<name>Grid.js) as the table's first rows
        for (var i = 0; window.templateColumns && i < templateColumns.length; i++) {
            var tr = Grid.addRow("grid", names);
            for (var j = 0; j < names.length; j++) tr.cells[j].getElementsByTagName("input")[0].value = templateColumns[i][names[j]];
        }
        var added = document.getElementById("btn_new");
        if (added) added.onclick = function () { Grid.addRow("grid", names); };
        document.getElementById("btn_save").onclick = function () {
            document.getElementById("h_gridcache").value = JSON.stringify(Grid.json("grid", names));
        };
    </script>
</body>
</html>
