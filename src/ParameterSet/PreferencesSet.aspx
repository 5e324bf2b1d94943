<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PreferencesSet.aspx.cs" Inherits="CalbeRo.ParameterSet.PreferencesSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PreferencesSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the pickers' values into the hidden fields that the code-behind reads
        function enter() {
            document.getElementById("hd_comboSubCompanyID").value = document.getElementById("comboSubCompanyID").value;
            document.getElementById("hd_comboPORTLOADID").value = document.getElementById("comboPORTLOADID").value;
            document.getElementById("hd_comboPORTLOAD").value = document.getElementById("comboPORTLOAD").value;
            document.getElementById("hd_comboBLFRT").value = document.getElementById("comboBLFRT").value;
            document.getElementById("hd_comboSERVICE").value = document.getElementById("comboSERVICE").value;
            document.getElementById("hd_comboSubCompany").value = document.getElementById("comboSubCompanyID").value;
            document.getElementById("hd_kgs").value = document.getElementById("ddlKGS").value;
            return true;
        }
        function initComboSubCompany() {
            document.getElementById("comboSubCompanyID").value = document.getElementById("hd_comboSubCompanyID").value;
            Combo.offer("comboSubCompanyID", "../FeeCodes/CompanysAdapter.aspx", true);
        }
        function initComboPORTLOAD() {
            document.getElementById("comboPORTLOADID").value = document.getElementById("hd_comboPORTLOADID").value;
            document.getElementById("comboPORTLOAD").value = document.getElementById("hd_comboPORTLOAD").value;
            Combo.offer("comboPORTLOAD", "../FeeCodes/TCodeLoadportAdapter.aspx");
        }
        function initComboBLFRT() {
            document.getElementById("comboBLFRT").value = document.getElementById("hd_comboBLFRT").value;
            Combo.offer("comboBLFRT", "../FeeCodes/TCodeFrtAdapter.aspx");
        }
        function initComboSERVICE() {
            document.getElementById("comboSERVICE").value = document.getElementById("hd_comboSERVICE").value;
            Combo.offer("comboSERVICE", "../FeeCodes/TcodeServiceAdapter.aspx");
        }
        // the weight to show: 毛重 (gross) or 净重 (net)
        function setValueComboKGS() {
            var kgs = document.getElementById("ddlKGS");
            kgs.innerHTML = "<option>毛重</option><option>净重</option>";
            kgs.value = document.getElementById("hd_kgs").value;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" OnClick="btnEnter_Click" AlternateText="Enter" />
        <label for="ddlSubCompany">SubCompany</label> <select id="ddlSubCompany" runat="server"></select>
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <label for="ddlBLFRT">BLFRT</label> <select id="ddlBLFRT" runat="server"></select>
        <label for="ddlSERVICE">SERVICE</label> <select id="ddlSERVICE" runat="server"></select>
        <asp:CheckBox ID="chkIsShowRemember" runat="server" Text="IsShowRemember" />
        <label for="ddlKGS">KGS</label> <select id="ddlKGS" runat="server"></select>
        <label for="cbISCGOL">ISCGOL</label> <input type="checkbox" id="cbISCGOL" runat="server" />
        <label for="cbISADVANCE">ISADVANCE</label> <input type="checkbox" id="cbISADVANCE" runat="server" />
        <label for="comboSubCompanyID">SubCompanyID</label> <input type="text" id="comboSubCompanyID" />
        <input type="hidden" id="hd_comboSubCompanyID" runat="server" />
        <input type="hidden" id="hd_comboSubCompany" runat="server" />
        <label for="comboPORTLOADID">PORTLOADID</label> <input type="text" id="comboPORTLOADID" />
        <input type="hidden" id="hd_comboPORTLOADID" runat="server" />
        <label for="comboPORTLOAD">PORTLOAD</label> <input type="text" id="comboPORTLOAD" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <label for="comboBLFRT">BLFRT</label> <input type="text" id="comboBLFRT" />
        <input type="hidden" id="hd_comboBLFRT" runat="server" />
        <label for="comboSERVICE">SERVICE</label> <input type="text" id="comboSERVICE" />
        <input type="hidden" id="hd_comboSERVICE" runat="server" />
        <input type="hidden" id="hd_kgs" runat="server" />
    </form>
</body>
</html>
