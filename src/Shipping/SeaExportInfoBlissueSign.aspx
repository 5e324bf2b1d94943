<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSign.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSign" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSign</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="RadioButtonList1">签收方式</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value="正本" Selected="True">正本</asp:ListItem><asp:ListItem Value="电放">电放</asp:ListItem><asp:ListItem Value="海运单">海运单</asp:ListItem></asp:RadioButtonList>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server"><asp:ListItem Value="ALL" Text="全部" /><asp:ListItem Value="正本" Text="正本" /><asp:ListItem Value="电放" Text="电放" /><asp:ListItem Value="海运单" Text="海运单" /></asp:DropDownList>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <asp:Button ID="btAdd" runat="server" OnClick="btAdd_Click" Text="Add" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>MBLNO</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>CUSTOMERNAME</th><th>STLNAME</th><th>PORTDISCHARGE</th><th>CARRIER</th><th>ISSUETYPE</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the bills applied for and not yet signed in (SeaExportInfoBlissueSignAdd lists them); Add signs the chosen ones in
        function search() {
            var sel = "", v = function (id) { return document.getElementById(id).value.replace(/'/g, "''"); };
            if (v("tbETD") != "") sel += " and convert(char(10),ETD,20)>='" + v("tbETD") + "'";
            if (v("tbETD2") != "") sel += " and convert(char(10),ETD,20)<='" + v("tbETD2") + "'";
            if (v("ddlISSUETYPE") != "" && v("ddlISSUETYPE") != "ALL") sel += " and ISSUETYPE='" + v("ddlISSUETYPE") + "'";
            document.getElementById("hid_sel").value = sel == "" ? "all" : sel;
            Grid.load("grid", "SeaExportInfoBlissueSignAdd.aspx?handle=list&cur_page=1&show_page=100&strSel=" + encodeURIComponent(document.getElementById("hid_sel").value), "hid_id");
        }
        search();
    </script>
</body>
</html>
