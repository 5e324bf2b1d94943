<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitList</title>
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
        <label for="ddlVISITWAY">VISITWAY</label> <asp:DropDownList ID="ddlVISITWAY" runat="server" OnLoad="ddlVISITWAY_Load" />
        <label for="tbtime">time</label> <asp:TextBox ID="tbtime" runat="server" />
        <label for="tbtime1">time1</label> <asp:TextBox ID="tbtime1" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('CRMClientVisitInfo.aspx?handle=add&LINKID=' + document.getElementById('hd_clientgid').value)" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgDel" runat="server" alt="Del" onclick="del()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>SHORTNAME</th><th>CONTACTNAME</th><th>SALE</th><th>VISITWAY</th><th>VISITDATE</th><th>VISITCONTENT</th><th>NEXTACTION</th><th>NEXTDATE</th><th>NEXTCONTENT</th></tr></thead><tbody></tbody></table>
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
    </form>
    <script type="text/javascript">
        function search() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            Grid.load("grid", "CRMClientVisitListGridSource.aspx?handle=list&cur_page=1&show_page=100&clientgid=" + v("hd_clientgid") + "&tbname=" + v("tbname")
                + "&sale=" + v("hd_comboSALE") + "&ddlVISITWAY=" + v("ddlVISITWAY") + "&tbtime=" + v("tbtime") + "&tbtime1=" + v("tbtime1"));
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("CRMClientVisitInfo.aspx?handle=edit&id=" + id + "&LINKID=" + document.getElementById("hd_clientgid").value);
        }
        function del() {
            var ids = Grid.selected("grid");
            if (ids.length === 0 || !confirm("删除选中的拜访？")) return;
            var text = Grid.text("CRMClientVisitListGridSource.aspx?handle=isdel&gids=" + ids.join(","));
            if (text) alert(text);
            search();
        }
        search();
    </script>
</body>
</html>
