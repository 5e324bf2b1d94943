<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessTruck.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessTruck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessTruck</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the trucker, yard and return yard, by name, from the trading partners of their kind
        function partner(name, kind, field) { Combo.name(name, "../FeeCodes/WebCrmClientAdapter.aspx?strIS=" + kind, field); }
        function initComboTRUCK() { partner("TRUCK", "ISTRUCK", "hd_comboTRUCK"); }
        function initComboYARD() { partner("YARD", "ISYARD", "hd_comboYARD"); }
        function initcomboRETURNYARD() { partner("RETURNYARD", "ISYARD", "hd_comboRETURNYARD"); }
        // after a save: the bill's letter list that opened this form shows it, and the form reopens it for editing
        function reloadParent(id, leid) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "SeaExportInfoBusinessTruck.aspx?handle=edit&id=" + encodeURIComponent(id) + "&leid=" + encodeURIComponent(leid);
        }
        // Enter: Page_Load saves the letter when hdEnter is 1
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgEnter" runat="server" alt="Enter" onclick="enter();" />
        <img id="imgPrint" runat="server" alt="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printseaebusinesstruck&bsno=' + encodeURIComponent(new URLSearchParams(location.search).get('leid') || ''));" />
        <label for="ddlTRUCK">TRUCK</label> <select id="ddlTRUCK" runat="server"></select>
        <label for="tbATTNFAX">ATTNFAX</label> <asp:TextBox ID="tbATTNFAX" runat="server" />
        <label for="tbTO">TO</label> <asp:TextBox ID="tbTO" runat="server" />
        <label for="tbATTN">ATTN</label> <asp:TextBox ID="tbATTN" runat="server" />
        <label for="tbFM">FM</label> <asp:TextBox ID="tbFM" runat="server" />
        <label for="tbCTNS">CTNS</label> <asp:TextBox ID="tbCTNS" runat="server" />
        <label for="tbTRUCKFEE">TRUCKFEE</label> <asp:TextBox ID="tbTRUCKFEE" runat="server" />
        <label for="tbPAYTYPE">PAYTYPE</label> <asp:TextBox ID="tbPAYTYPE" runat="server" />
        <label for="ddlYARD">YARD</label> <select id="ddlYARD" runat="server"></select>
        <label for="tbYARDATTN">YARDATTN</label> <asp:TextBox ID="tbYARDATTN" runat="server" />
        <label for="tbYARDTEL">YARDTEL</label> <asp:TextBox ID="tbYARDTEL" runat="server" />
        <label for="tbFACTRYADDR">FACTRYADDR</label> <asp:TextBox ID="tbFACTRYADDR" runat="server" />
        <label for="tbFACTRYTIME">FACTRYTIME</label> <asp:TextBox ID="tbFACTRYTIME" runat="server" />
        <label for="tbFACTRYATTN">FACTRYATTN</label> <asp:TextBox ID="tbFACTRYATTN" runat="server" />
        <label for="tbFACTRYTEL">FACTRYTEL</label> <asp:TextBox ID="tbFACTRYTEL" runat="server" />
        <label for="ddlRETURNYARD">RETURNYARD</label> <select id="ddlRETURNYARD" runat="server"></select>
        <label for="tbRETURNATTN">RETURNATTN</label> <asp:TextBox ID="tbRETURNATTN" runat="server" />
        <label for="tbRETURNTEL">RETURNTEL</label> <asp:TextBox ID="tbRETURNTEL" runat="server" />
        <label for="tbCLOSINGDATE">CLOSINGDATE</label> <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbCLOSINGDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboRETURNYARD" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
        <input type="hidden" id="hdISCLOSINGDATE" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
