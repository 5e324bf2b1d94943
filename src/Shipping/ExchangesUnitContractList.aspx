<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContractList.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContractList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContractList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('ExchangesUnitContract.aspx?handle=add&LINKID=' + linkid());" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="edit();" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search();" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_LINKID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <table id="grid" border="1"><thead><tr><th>CONTRACTNO</th><th>SIGNINGDATE</th><th>STARTDATE</th><th>CANCELDATE</th><th>CHIEF</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function linkid() { return encodeURIComponent(document.getElementById("hd_LINKID").value); }
        function search() { Grid.load("grid", "ExchangesUnitContractListGridSource.aspx?handle=list&cur_page=1&show_page=100&LINKID=" + linkid(), "hid_id"); }
        function edit() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("ExchangesUnitContract.aspx?handle=edit&id=" + encodeURIComponent(id) + "&LINKID=" + linkid()); else alert("Select a contract");
        }
        search();
    </script>
</body>
</html>
