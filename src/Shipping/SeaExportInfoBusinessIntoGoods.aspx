<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessIntoGoods.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessIntoGoods" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessIntoGoods</title>
    <script type="text/javascript">
        // the contact, clerk, yards and their chiefs are the hidden fields the code-behind reads, shown as text boxes (it calls initComboXXX)
        function combo(name) {
            var hd = document.getElementById("hd_combo" + name), sel = document.getElementById("ddl" + name);
            hd.type = "text";
            hd.title = name;
            sel.parentNode.insertBefore(hd, sel);
            sel.style.display = "none";
        }
        function initComboATTN() { combo("ATTN"); }
        function initComboDOC() { combo("DOC"); }
        function initComboYARD1() { combo("YARD"); }
        function initComboCHIEF() { combo("CHIEF"); }
        function initComboYARD2() { combo("YARD2"); }
        function initComboCHIEF21() { combo("CHIEF2"); }
        // after a save: the bill's letter list that opened this form shows it, and the form reopens it for editing
        function reloadParent(id, leid) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "SeaExportInfoBusinessIntoGoods.aspx?handle=edit&id=" + encodeURIComponent(id) + "&leid=" + encodeURIComponent(leid);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgEnter" runat="server" alt="Enter" onclick="document.getElementById('hdEnter').value = '1'; document.getElementById('form1').submit();" />
        <img id="imgPrint" runat="server" alt="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printseaebusinessintogoods&bsno=' + encodeURIComponent(new URLSearchParams(location.search).get('leid') || ''));" />
        <label for="tbTO">TO</label> <asp:TextBox ID="tbTO" runat="server" />
        <label for="ddlATTN">ATTN</label> <select id="ddlATTN" runat="server"></select>
        <label for="tbATTNTEL">ATTNTEL</label> <asp:TextBox ID="tbATTNTEL" runat="server" />
        <label for="tbATTNFAX">ATTNFAX</label> <asp:TextBox ID="tbATTNFAX" runat="server" />
        <label for="tbFM">FM</label> <asp:TextBox ID="tbFM" runat="server" />
        <label for="tbFMTEL">FMTEL</label> <asp:TextBox ID="tbFMTEL" runat="server" />
        <label for="tbFMFAX">FMFAX</label> <asp:TextBox ID="tbFMFAX" runat="server" />
        <label for="tbFMEMAIL">FMEMAIL</label> <asp:TextBox ID="tbFMEMAIL" runat="server" />
        <label for="ddlDOC">DOC</label> <select id="ddlDOC" runat="server"></select>
        <label for="tbDOCTEL">DOCTEL</label> <asp:TextBox ID="tbDOCTEL" runat="server" />
        <label for="tbDOCFAX">DOCFAX</label> <asp:TextBox ID="tbDOCFAX" runat="server" />
        <label for="tbDOCEMAIL">DOCEMAIL</label> <asp:TextBox ID="tbDOCEMAIL" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <label for="tbPORTDISCHARGE">PORTDISCHARGE</label> <asp:TextBox ID="tbPORTDISCHARGE" runat="server" />
        <label for="tbVESSELVOYNO">VESSELVOYNO</label> <asp:TextBox ID="tbVESSELVOYNO" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbETD" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <label for="tbPKC">PKC</label> <asp:TextBox ID="tbPKC" runat="server" />
        <label for="tbCNTR">CNTR</label> <asp:TextBox ID="tbCNTR" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="ddlYARD">YARD</label> <select id="ddlYARD" runat="server"></select>
        <label for="ddlCHIEF">CHIEF</label> <select id="ddlCHIEF" runat="server"></select>
        <label for="tbTel">Tel</label> <asp:TextBox ID="tbTel" runat="server" />
        <label for="tbAddress">Address</label> <asp:TextBox ID="tbAddress" runat="server" />
        <label for="ddlYARD2">YARD2</label> <select id="ddlYARD2" runat="server"></select>
        <label for="ddlCHIEF2">CHIEF2</label> <select id="ddlCHIEF2" runat="server"></select>
        <label for="tbTel2">Tel2</label> <asp:TextBox ID="tbTel2" runat="server" />
        <label for="tbAddress2">Address2</label> <asp:TextBox ID="tbAddress2" runat="server" />
        <label for="tbCLOSINGDATE">CLOSINGDATE</label> <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbCLOSINGDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <label for="tbCLOSEDOCDATE">CLOSEDOCDATE</label> <asp:TextBox ID="tbCLOSEDOCDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbCLOSEDOCDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <label for="tbExportCustoms">ExportCustoms</label> <asp:TextBox ID="tbExportCustoms" runat="server" />
        <label for="tbCustomsCode">CustomsCode</label> <asp:TextBox ID="tbCustomsCode" runat="server" />
        <label for="tbDeclarationCode">DeclarationCode</label> <asp:TextBox ID="tbDeclarationCode" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hd_comboATTN" runat="server" />
        <input type="hidden" id="hd_comboDOC" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboYARD2" runat="server" />
        <input type="hidden" id="hd_comboCHIEF" runat="server" />
        <input type="hidden" id="hd_comboCHIEF2" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
        <input type="hidden" id="hdISCLOSINGDATE" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdTOFalse" runat="server" />
    </form>
</body>
</html>
