<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusiness.aspx.cs" Inherits="CalbeRo.box.BoxBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusiness</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_tdh">tdh</label> <asp:TextBox ID="txt_tdh" runat="server" />
        <label for="txt_cm">cm</label> <asp:TextBox ID="txt_cm" runat="server" />
        <label for="txt_hc">hc</label> <asp:TextBox ID="txt_hc" runat="server" />
        <label for="txt_xh">xh</label> <asp:TextBox ID="txt_xh" runat="server" />
        <label for="dsdate">dsdate</label> <asp:TextBox ID="dsdate" runat="server" />
        <label for="dedate">dedate</label> <asp:TextBox ID="dedate" runat="server" />
        <label for="asdate">asdate</label> <asp:TextBox ID="asdate" runat="server" />
        <label for="aedate">aedate</label> <asp:TextBox ID="aedate" runat="server" />
        <label for="isdate">isdate</label> <asp:TextBox ID="isdate" runat="server" />
        <label for="iedate">iedate</label> <asp:TextBox ID="iedate" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btExcel" runat="server" value="Excel" onclick="window.open('BoxBusinessExcel.aspx')" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" value="Inputs" onclick="window.open('BoxBusinessInputs.aspx')" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>Box_No</th><th>BLNO</th><th>Vessel</th><th>Voyage</th><th>fobport</th><th>Etd</th><th>position</th><th>ReachTime</th><th>OperMan</th><th>OperTime</th><th>State</th><th>remarks</th><th>container_info</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            var q = "", fields = { tdh: "txt_tdh", cm: "txt_cm", hc: "txt_hc", xh: "txt_xh", dsdate: "dsdate", dedate: "dedate", asdate: "asdate", aedate: "aedate", isdate: "isdate", iedate: "iedate" };
            for (var k in fields) q += "&" + k + "=" + encodeURIComponent(document.getElementById(fields[k]).value);
            Grid.load("grid", "BoxBusinessGridSource.aspx?handle=list&cur_page=1&show_page=100" + q, "hid_id");
        }
        search();
    </script>
</body>
</html>
