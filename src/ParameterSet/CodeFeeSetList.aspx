<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeSetList.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeSetList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeSetList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbFEECODE">FEECODE</label> <asp:TextBox ID="tbFEECODE" runat="server" />
        <label for="tbFEENAME">FEENAME</label> <asp:TextBox ID="tbFEENAME" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="window.open('CodeFeeSetInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th>FEECODE</th><th>NAME</th><th>DEFAULTCURR</th><th>ISSEA</th><th>ISAIR</th><th>ISTRUCKING</th><th>ISTRUCKINGFIXED</th><th>ISWMS</th><th>DEFAULTUNIT</th><th>DEFAULTDEBIT</th><th>DEFAULTCREDIT</th><th>CREATEUSER</th><th>CREATETIME</th><th>FEEGROUP</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeFeeSetListGridSource.aspx?handle=list&cur_page=1&show_page=100" + "&FEECODE=" + escape(document.getElementById("tbFEECODE").value) + "&FEENAME=" + escape(document.getElementById("tbFEENAME").value), "hid_id");
        }
        function edit() {
            var id = document.getElementById("hid_id").value.split(",")[0];
            if (id) window.open("CodeFeeSetInfo.aspx?handle=edit&id=" + id);
        }
        search();
    </script>
</body>
</html>
