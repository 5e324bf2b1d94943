<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactAnniversaryList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactAnniversaryList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactAnniversaryList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddltime">time</label> <asp:DropDownList ID="ddltime" runat="server"><asp:ListItem Value="本周">本周</asp:ListItem><asp:ListItem Value="最近两周">最近两周</asp:ListItem><asp:ListItem Value="本月" Selected="True">本月</asp:ListItem><asp:ListItem Value="自定义">自定义</asp:ListItem></asp:DropDownList>
        <div id="divzdy" runat="server"></div>
        <label for="tbtime">time</label> <asp:TextBox ID="tbtime" runat="server" />
        <div id="divzdy1" runat="server"></div>
        <label for="tbtime1">time1</label> <asp:TextBox ID="tbtime1" runat="server" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_clientgid" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the contacts whose days fall in the chosen time (自定义: from tbtime to tbtime1)
        function search() {
            var v = function (id) { return encodeURIComponent(document.getElementById(id).value); };
            Grid.load("grid", "CRMClientContactAnniversaryListGridSource.aspx?handle=list&cur_page=1&show_page=100&ddltime=" + v("ddltime") + "&tbtime=" + v("tbtime") + "&tbtime1=" + v("tbtime1"));
        }
        search();
    </script>
</body>
</html>
