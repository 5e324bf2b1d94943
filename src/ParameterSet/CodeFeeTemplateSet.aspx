<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeTemplateSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeTemplateSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeTemplateSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="ddlFEETYPE">FEETYPE</label> <asp:DropDownList ID="ddlFEETYPE" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add" onclick="window.open('CodeFeeTemplateSetEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <table id="grid" border="1"><thead><tr><th></th><th>OPTYPE</th><th>FEETYPE</th><th>NAME</th><th>DESCRIPTION</th><th>CREATEUSER</th><th>CREATETIME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            var sel = "", name = document.getElementById("tbNAME").value;
            if (name) sel += " and NAME like '%" + name.replace(/'/g, "''") + "%'";
            document.getElementById("hid_sel").value = sel;
            Grid.load("grid", "CodeFeeTemplateSetGridSource.aspx?handle=list&cur_page=1&show_page=100&hid_sel=" + escape(sel), "hid_associatedno");
        }
        function edit() {
            var id = document.getElementById("hid_associatedno").value.split(",")[0];
            if (id) window.open("CodeFeeTemplateSetEdit.aspx?handle=edit&id=" + id);
        }
        search();
    </script>
</body>
</html>
