<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="boxlist.aspx.cs" Inherits="CalbeRo.box.boxlist" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>boxlist</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="file">file</label> <asp:FileUpload ID="file" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Import" />
        <label for="txt_xh">xh</label> <asp:TextBox ID="txt_xh" runat="server" />
        <label for="txt_xz">xz</label> <asp:TextBox ID="txt_xz" runat="server" />
        <label for="txt_xx">xx</label> <asp:TextBox ID="txt_xx" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="window.open('BoxEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="var id = document.getElementById('hid_id').value; if (id) window.open('BoxEdit.aspx?handle=edit&id=' + id.split(',')[0])" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>cntrno</th><th>cntrowner</th><th>cntype</th><th>cnsource</th><th>buytime</th><th>rent_begintime</th><th>rent_endtime</th><th>status</th><th>vessel</th><th>voyage</th><th>position</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            var q = "";
            var fields = { xh: "txt_xh", xz: "txt_xz", xx: "txt_xx" };
            for (var k in fields) q += "&" + k + "=" + encodeURIComponent(document.getElementById(fields[k]).value);
            Grid.load("grid", "BoxGridSource.aspx?handle=list&cur_page=1&show_page=100" + q, "hid_id");
        }
        search();
    </script>
</body>
</html>
