<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessIntoGoods.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessIntoGoods" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessIntoGoods</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgEnter" runat="server" alt="" />
        <img id="imgPrint" runat="server" alt="" />
        <asp:TextBox ID="tbTO" runat="server" />
        <select id="ddlATTN" runat="server"></select>
        <asp:TextBox ID="tbATTNTEL" runat="server" />
        <asp:TextBox ID="tbATTNFAX" runat="server" />
        <asp:TextBox ID="tbFM" runat="server" />
        <asp:TextBox ID="tbFMTEL" runat="server" />
        <asp:TextBox ID="tbFMFAX" runat="server" />
        <asp:TextBox ID="tbFMEMAIL" runat="server" />
        <select id="ddlDOC" runat="server"></select>
        <asp:TextBox ID="tbDOCTEL" runat="server" />
        <asp:TextBox ID="tbDOCFAX" runat="server" />
        <asp:TextBox ID="tbDOCEMAIL" runat="server" />
        <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:TextBox ID="tbPORTDISCHARGE" runat="server" />
        <asp:TextBox ID="tbVESSELVOYNO" runat="server" />
        <asp:TextBox ID="tbETD" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbETD" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:TextBox ID="tbPKC" runat="server" />
        <asp:TextBox ID="tbCNTR" runat="server" />
        <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <select id="ddlYARD" runat="server"></select>
        <select id="ddlCHIEF" runat="server"></select>
        <asp:TextBox ID="tbTel" runat="server" />
        <asp:TextBox ID="tbAddress" runat="server" />
        <select id="ddlYARD2" runat="server"></select>
        <select id="ddlCHIEF2" runat="server"></select>
        <asp:TextBox ID="tbTel2" runat="server" />
        <asp:TextBox ID="tbAddress2" runat="server" />
        <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbCLOSINGDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:TextBox ID="tbCLOSEDOCDATE" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbCLOSEDOCDATE" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:TextBox ID="tbExportCustoms" runat="server" />
        <asp:TextBox ID="tbCustomsCode" runat="server" />
        <asp:TextBox ID="tbDeclarationCode" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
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
