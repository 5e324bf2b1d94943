<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateList.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISISSUE">ISISSUE</label> <asp:DropDownList ID="ddlISISSUE" runat="server"><asp:ListItem Value="9" Selected="True">全部</asp:ListItem><asp:ListItem Value="0">未发布</asp:ListItem><asp:ListItem Value="1">已发布</asp:ListItem></asp:DropDownList>
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <label for="tbCREATETIME">CREATETIME</label> <asp:TextBox ID="tbCREATETIME" runat="server" />
        <label for="tbCREATETIME2">CREATETIME2</label> <asp:TextBox ID="tbCREATETIME2" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('OpSailingDateInfo.aspx?handle=add')" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length && confirm('删除选中的船期？')) document.getElementById('btDel').click()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <input type="button" value="发布" onclick="issue('1')" />
        <input type="button" value="取消发布" onclick="issue('0')" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_comboCARRIE" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hdISISSUEGID" runat="server" />
        <input type="hidden" id="isISISSUEGID" runat="server" />
        <input type="hidden" id="hdISSUEGID" runat="server" />
        <input type="hidden" id="isISSUE" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btSubmit" runat="server" UseSubmitBehavior="false" OnClick="btSubmit_Click" Text="Submit" />
        <asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            Grid.load("grid", "OpSailingDateListGridSource.aspx?handle=list&cur_page=1&show_page=100&TITLE=" + v("tbTITLE") + "&createtime=" + v("tbCREATETIME")
                + "&createtime2=" + v("tbCREATETIME2") + "&isissue=" + v("ddlISISSUE"), "hid_id");
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("OpSailingDateInfo.aspx?handle=edit&id=" + id);
        }
        // publish (1) or withdraw (0) the selected sailings
        function issue(kind) {
            var ids = Grid.selected("grid");
            if (ids.length === 0) return;
            document.getElementById("hdISISSUEGID").value = ids.join(",");
            document.getElementById("isISISSUEGID").value = kind;
            document.getElementById("btSubmit").click();
        }
        search();
    </script>
</body>
</html>
