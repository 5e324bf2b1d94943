<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmProxyMailListHtml.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmProxyMailListHtml" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmProxyMailListHtml</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <label for="tbBEGINTIME">BEGINTIME</label> <asp:TextBox ID="tbBEGINTIME" runat="server" />
        <label for="tbBEGINTIME2">BEGINTIME2</label> <asp:TextBox ID="tbBEGINTIME2" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            Grid.load("grid", "CrmProxyMailListHtmlGridSource.aspx?handle=list&cur_page=1&show_page=100&TITLE=" + v("tbTITLE") + "&begintime=" + v("tbBEGINTIME") + "&begintime2=" + v("tbBEGINTIME2"), "hid_id");
        }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("CrmProxyMailInfoHtml.aspx?id=" + id);
        }
        search();
    </script>
</body>
</html>
