<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContact.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContact" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContact</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
        <asp:CheckBox ID="cbISSTOP" runat="server" Text="ISSTOP" />
        <asp:CheckBox ID="cbISFINANCIALSTAFF" runat="server" Text="ISFINANCIALSTAFF" />
        <asp:CheckBox ID="cbISOPERATOR" runat="server" Text="ISOPERATOR" />
        <asp:CheckBox ID="cbISSALEMAN" runat="server" Text="ISSALEMAN" />
        <asp:CheckBox ID="cbISOTHER" runat="server" Text="ISOTHER" />
        <label for="tbSHOWNAME">SHOWNAME</label> <asp:TextBox ID="tbSHOWNAME" runat="server" />
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <label for="tbADDR">ADDR</label> <asp:TextBox ID="tbADDR" runat="server" />
        <label for="tbEMAIL">EMAIL</label> <asp:TextBox ID="tbEMAIL" runat="server" />
        <label for="tbTEL1">TEL1</label> <asp:TextBox ID="tbTEL1" runat="server" />
        <label for="tbTEL2">TEL2</label> <asp:TextBox ID="tbTEL2" runat="server" />
        <label for="tbTEL">TEL</label> <asp:TextBox ID="tbTEL" runat="server" />
        <label for="tbFAX1">FAX1</label> <asp:TextBox ID="tbFAX1" runat="server" />
        <label for="tbFAX2">FAX2</label> <asp:TextBox ID="tbFAX2" runat="server" />
        <label for="tbFAX">FAX</label> <asp:TextBox ID="tbFAX" runat="server" />
        <label for="tbMOBILE1">MOBILE1</label> <asp:TextBox ID="tbMOBILE1" runat="server" />
        <label for="tbMOBILE">MOBILE</label> <asp:TextBox ID="tbMOBILE" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <table id="contacts" border="1"><thead><tr><th>SHOWNAME</th><th>TEL</th><th>EMAIL</th><th>ADDR</th><th>ISFINANCIALSTAFF</th><th>ISOPERATOR</th><th>ISSALEMAN</th><th>ISOTHER</th><th>ISSTOP</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the partner's (LINKID) contacts; a click opens that contact in this form
        var partner = new URLSearchParams(location.search).get("LINKID") || "";
        Grid.load("contacts", "Exchanges_Unit_ContactListGridSource.aspx?handle=list&cur_page=1&show_page=100&LINKID=" + encodeURIComponent(partner), null, function () {
            document.getElementById("contacts").onclick = function () {
                var id = Grid.selected("contacts")[0];
                if (id) location = "ExchangesUnitContact.aspx?handle=edit&id=" + encodeURIComponent(id) + "&LINKID=" + encodeURIComponent(partner);
            };
        });
    </script>
</body>
</html>
