<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeVoynoSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeVoynoSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeVoynoSet</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboPORTLOAD").value = document.getElementById("comboPORTLOAD").value;
            document.getElementById("hd_comboPORTDISCHARGE").value = document.getElementById("comboPORTDISCHARGE").value;
            document.getElementById("hd_comboENTREPORT").value = document.getElementById("comboENTREPORT").value;
            document.getElementById("hd_comboYARD").value = document.getElementById("comboYARD").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboENTREPORT() {
            document.getElementById("comboENTREPORT").value = document.getElementById("hd_comboENTREPORT").value;
        }
        function initComboPORTDISCHARGE() {
            document.getElementById("comboPORTDISCHARGE").value = document.getElementById("hd_comboPORTDISCHARGE").value;
        }
        function initComboPORTLOAD() {
            document.getElementById("comboPORTLOAD").value = document.getElementById("hd_comboPORTLOAD").value;
        }
        function initComboYARD() {
            document.getElementById("comboYARD").value = document.getElementById("hd_comboYARD").value;
        }
        // the list that opened this form shows the saved or deleted row
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibEnter" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbVESSEL">VESSEL</label> <asp:TextBox ID="tbVESSEL" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbVOYNO">VOYNO</label> <asp:TextBox ID="tbVOYNO" runat="server" />
        <asp:Label ID="Label44" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlENTREPORT">ENTREPORT</label> <select id="ddlENTREPORT" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="tbCLOSINGDATE">CLOSINGDATE</label> <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:Label ID="Label45" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label5" runat="server" />
        <label for="tbETA">ETA</label> <asp:TextBox ID="tbETA" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlYARD">YARD</label> <select id="ddlYARD" runat="server"></select>
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdVSID" runat="server" />
        <label for="comboPORTLOAD">PORTLOAD</label> <input type="text" id="comboPORTLOAD" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <label for="comboPORTDISCHARGE">PORTDISCHARGE</label> <input type="text" id="comboPORTDISCHARGE" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <label for="comboENTREPORT">ENTREPORT</label> <input type="text" id="comboENTREPORT" />
        <input type="hidden" id="hd_comboENTREPORT" runat="server" />
        <label for="comboYARD">YARD</label> <input type="text" id="comboYARD" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
