<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeDisportSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeDisportSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeDisportSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbPORT">PORT</label> <asp:TextBox ID="tbPORT" runat="server" />
        <label for="tbCNAME">CNAME</label> <asp:TextBox ID="tbCNAME" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="window.open('CodeDisportSetInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th>PORT</th><th>CNAME</th><th>COUNTRY</th><th>CHAU</th><th>PORTTYPE</th><th>LANE</th><th>EDICODE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeDisportSetGridSource.aspx?handle=list&cur_page=1&show_page=100" + "&PORT=" + escape(document.getElementById("tbPORT").value) + "&CNAME=" + escape(document.getElementById("tbCNAME").value), "hid_id");
        }
        function edit() {
            var id = document.getElementById("hid_id").value.split(",")[0];
            if (id) window.open("CodeDisportSetInfo.aspx?handle=edit&id=" + id);
        }
        search();
    </script>
</body>
</html>
