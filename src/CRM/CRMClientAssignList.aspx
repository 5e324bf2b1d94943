<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientAssignList.aspx.cs" Inherits="CalbeRo.CRM.CRMClientAssignList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientAssignList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbname">name</label> <asp:TextBox ID="tbname" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <input type="button" id="Button4" runat="server" value="Button4" />
        <input type="button" id="Button5" runat="server" value="Button5" />
        <img id="imgDel" runat="server" alt="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" />
        <input type="button" id="btAssign" runat="server" value="Assign" />
        <input type="button" id="btISJHCU" runat="server" value="ISJHCU" />
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_exceltitle" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <asp:Button ID="btExcel2" runat="server" Text="btExcel2" OnClick="btExcel2_Click" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "CRMClientAssignListGridSource.aspx?handle=list&cur_page=1&show_page=30", "");
    </script>
</body>
</html>
