<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSurAudit.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSurAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSurAudit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBLSTATUS">BLSTATUS</label> <asp:DropDownList ID="ddlBLSTATUS" runat="server"><asp:ListItem Value="0" Text="电放待审核" /><asp:ListItem Value="1" Text="电放已审核" /><asp:ListItem Value="2" Text="放单待审核" /><asp:ListItem Value="3" Text="放单已审核" /><asp:ListItem Value="4" Text="全部" /></asp:DropDownList>
        <input type="button" id="imgApply" runat="server" value="Apply" onclick="apply()" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdFEESTATUS" runat="server" />
        <input type="hidden" id="hdDisabled" runat="server" />
        <input type="hidden" id="hdqx" runat="server" />
        <input type="hidden" id="hdPut" runat="server" />
        <input type="hidden" id="hdSur" runat="server" />
        <asp:Button ID="btSQDF" runat="server" UseSubmitBehavior="false" OnClick="btSQDF_Click" Text="SQDF" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>BLSTATUS</th><th>MBLNO</th><th>CUSTOMERNAME</th><th>OPNAME</th><th>OPTIME</th><th>REMARK</th><th>BSNO</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the surrender requests by state; Apply approves the chosen ones (their ids into hdSur, which the code-behind reads)
        function search() {
            Grid.load("grid", "SeaExportInfoBlissueSurAuditGridSource.aspx?handle=list&cur_page=1&show_page=100&BLSTATUS=" + document.getElementById("ddlBLSTATUS").value, "hid_id");
        }
        function apply() {
            document.getElementById("hdSur").value = document.getElementById("hid_id").value;
            if (document.getElementById("hdSur").value != "") document.getElementById("btSQDF").click();
        }
        search();
    </script>
</body>
</html>
