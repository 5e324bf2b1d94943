<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnit.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <label for="tbATTN">ATTN</label> <asp:TextBox ID="tbATTN" runat="server" />
        <label for="tbOPTIME">OPTIME</label> <asp:TextBox ID="tbOPTIME" runat="server" />
        <label for="tbOPTIME2">OPTIME2</label> <asp:TextBox ID="tbOPTIME2" runat="server" />
        <label for="ddlAttribute">Attribute</label> <asp:DropDownList ID="ddlAttribute" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <img id="imgAdd" runat="server" alt="Add" onclick="window.open('ExchangesUnitEdit.aspx?handle=add')" />
        <img id="imgEdit" runat="server" alt="Edit" onclick="if (document.getElementById('hid_id').value) window.open('ExchangesUnitEdit.aspx?handle=edit&id=' + encodeURIComponent(document.getElementById('hid_id').value))" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (document.getElementById('hid_id').value &amp;&amp; confirm('Delete?')) document.getElementById('btDel').click();" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = location.href;" />
        <div id="divexcel" runat="server"></div>
        <input type="button" id="btUpdate" runat="server" value="Update" onclick="var id = document.getElementById('hid_id').value; if (id) window.open('ExchangesUnitUpdate.aspx?id=' + encodeURIComponent(id));" />
        <input type="button" id="btRepeat" runat="server" value="Repeat" onclick="var id = document.getElementById('hid_id').value; if (id) window.open('ExchangesUnitRepeat.aspx?id=' + encodeURIComponent(id));" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdUserName" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" />
    </form>
</body>
</html>
