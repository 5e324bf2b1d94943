<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientQuotationList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientQuotationList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientQuotationList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="tbtime">time</label> <asp:TextBox ID="tbtime" runat="server" />
        <label for="tbtime1">time1</label> <asp:TextBox ID="tbtime1" runat="server" />
        <img id="imgAdd" runat="server" alt="Add" />
        <img id="imgEdit" runat="server" alt="Edit" />
        <img id="imgDel" runat="server" alt="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" />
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
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "CRMClientQuotationListGridSource.aspx?handle=list&cur_page=1&show_page=30", "");
    </script>
</body>
</html>
