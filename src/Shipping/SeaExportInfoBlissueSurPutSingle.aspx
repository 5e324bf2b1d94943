<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSurPutSingle.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSurPutSingle" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSurPutSingle</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // after a save: the list that opened this form shows it, and the form reopens the line for editing
        function reloadParent(bsno, id) {
            if (window.opener && window.opener.search) window.opener.search();
            location = "SeaExportInfoBlissueSurPutSingle.aspx?handle=edit&bsno=" + encodeURIComponent(bsno) + "&id=" + encodeURIComponent(id);
        }
        // Enter: Page_Load saves the application when hdEnter is 1 (not on a bill opened read only)
        function enter() {
            if (document.getElementById("hdEnabled").value == "false") return;
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="imgEnter" runat="server" alt="Enter" onclick="enter();" />
        <asp:Label ID="lbVESSELVOYNO" runat="server" />
        <asp:Label ID="lbETD" runat="server" />
        <asp:Label ID="lbMBLNO" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbPUTSINGLETIME">PUTSINGLETIME</label> <asp:TextBox ID="tbPUTSINGLETIME" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbPUTSINGLETIME" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbPAYTIME">PAYTIME</label> <asp:TextBox ID="tbPAYTIME" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbPAYTIME" ErrorMessage="*" Display="Dynamic" ValidationExpression="\d{4}-\d{1,2}-\d{1,2}( \d{1,2}:\d{1,2}(:\d{1,2})?)?" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbPAYRMB">PAYRMB</label> <asp:TextBox ID="tbPAYRMB" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbPAYUSD">PAYUSD</label> <asp:TextBox ID="tbPAYUSD" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbPUTSINGLE">PUTSINGLE</label> <asp:TextBox ID="tbPUTSINGLE" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdISSUETYPE" runat="server" />
        <input type="hidden" id="hdSALE" runat="server" />
    </form>
</body>
</html>
