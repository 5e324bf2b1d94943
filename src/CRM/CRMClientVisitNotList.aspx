<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitNotList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitNotList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitNotList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbDay">Day</label> <asp:TextBox ID="tbDay" runat="server" />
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
        // the clients not visited for tbDay days (30 where it is empty)
        function search() {
            Grid.load("grid", "CRMClientVisitNotListGridSource.aspx?handle=list&cur_page=1&show_page=100&tbDay=" + encodeURIComponent(document.getElementById("tbDay").value || "30"));
        }
        search();
    </script>
</body>
</html>
