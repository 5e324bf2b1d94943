<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateList.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlISISSUE">ISISSUE</label> <asp:DropDownList ID="ddlISISSUE" runat="server" />
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <label for="tbCREATETIME">CREATETIME</label> <asp:TextBox ID="tbCREATETIME" runat="server" />
        <label for="tbCREATETIME2">CREATETIME2</label> <asp:TextBox ID="tbCREATETIME2" runat="server" />
        <img id="imgAdd" runat="server" alt="Add" />
        <img id="imgEdit" runat="server" alt="Edit" />
        <img id="imgDel" runat="server" alt="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_comboCARRIE" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hdISISSUEGID" runat="server" />
        <input type="hidden" id="isISISSUEGID" runat="server" />
        <input type="hidden" id="hdISSUEGID" runat="server" />
        <input type="hidden" id="isISSUE" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btSubmit" runat="server" OnClick="btSubmit_Click" Text="Submit" />
        <asp:Button ID="btExcel1" runat="server" OnClick="btExcel1_Click" Text="Excel1" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "OpSailingDateListGridSource.aspx?handle=list&cur_page=1&show_page=30", "hid_id");
    </script>
</body>
</html>
