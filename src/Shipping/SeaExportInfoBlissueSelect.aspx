<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSelect.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSelect" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSelect</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="divrollback" runat="server"></div>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="tbNO">NO</label> <asp:TextBox ID="tbNO" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server"><asp:ListItem Value="ALL" Text="全部" /><asp:ListItem Value="正本" Text="正本" /><asp:ListItem Value="电放" Text="电放" /></asp:DropDownList>
        <label for="ddlBLSTATUS">BLSTATUS</label> <asp:DropDownList ID="ddlBLSTATUS" runat="server"><asp:ListItem Value="ALL" Text="全部" /><asp:ListItem Value="申请提单" Text="申请提单" /><asp:ListItem Value="提单签收" Text="提单签收" /><asp:ListItem Value="提单签出" Text="提单签出" /><asp:ListItem Value="提单电放" Text="提单电放" /></asp:DropDownList>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hdsel" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>BLSTATUS</th><th>MBLNO</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>OPNAME</th><th>OPTIME</th><th>ISSUETYPE</th><th>DElFLAG</th><th>EXPRESSCORP</th><th>EXPRESSNO</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function search() {
            document.getElementById("hdsel").value = "1";
            var url = "SeaExportInfoBlissueSelectGridSource.aspx?handle=list&cur_page=1&show_page=100&hdsel=" + document.getElementById("hdsel").value;
            var names = ["tbNO", "tbETD", "tbETD2", "ddlISSUETYPE", "ddlBLSTATUS"];
            for (var i = 0; i < names.length; i++) url += "&" + names[i] + "=" + encodeURIComponent(document.getElementById(names[i]).value);
            Grid.load("grid", url + "&VESSEL=" + encodeURIComponent(document.getElementById("ddlVESSEL").value) + "&VOYNO=" + encodeURIComponent(document.getElementById("ddlVOYNO").value), "hid_id");
        }
    </script>
</body>
</html>
