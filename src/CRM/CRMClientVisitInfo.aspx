<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function initComboSHORTNAME() {
            Combo.initName("SHORTNAME", "CRMClientVisitListGridSource.aspx?handle=getshortname", "hd_comboSHORTNAME");
            document.getElementById("combo_SHORTNAME").addEventListener("input", initComboCONTACTNAME);
        }
        // the chosen client's contacts
        function initComboCONTACTNAME() {
            var old = document.getElementById("combo_CONTACTNAME");
            if (old) old.parentNode.parentNode.removeChild(old.parentNode);
            Combo.init("CONTACTNAME", "CRMClientVisitListGridSource.aspx?handle=getcontactname&clientname=" + encodeURIComponent(document.getElementById("hd_comboSHORTNAME").value), "hd_comboCONTACTNAME");
        }
        function initComboSALE() {
            Combo.initName("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + document.getElementById("hdUserID").value, "hd_comboSALE");
        }
        function openLinked(page, key) {
            window.open(page + "?handle=add&" + key + "=" + document.getElementById("hdLINKID").value);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="document.getElementById('btnEnter').click()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
        <input type="button" id="btFaq" runat="server" value="Faq" onclick="openLinked('CRMInfoFaqInfo.aspx', 'LINKID')" />
        <input type="button" id="btQuotation" runat="server" value="Quotation" onclick="openLinked('CRMClientQuotationInfo.aspx', 'clientgid')" />
        <label for="ddlSHORTNAME">SHORTNAME</label> <select id="ddlSHORTNAME" runat="server"></select>
        <label for="ddlCONTACTNAME">CONTACTNAME</label> <select id="ddlCONTACTNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="ddlVISITWAY">VISITWAY</label> <asp:DropDownList ID="ddlVISITWAY" runat="server" />
        <label for="tbVISITDATE">VISITDATE</label> <asp:TextBox ID="tbVISITDATE" runat="server" />
        <label for="tbVISITCONTENT">VISITCONTENT</label> <asp:TextBox ID="tbVISITCONTENT" runat="server" />
        <label for="ddlNEXTACTION">NEXTACTION</label> <asp:DropDownList ID="ddlNEXTACTION" runat="server" />
        <label for="tbNEXTDATE">NEXTDATE</label> <asp:TextBox ID="tbNEXTDATE" runat="server" />
        <label for="tbNEXTCONTENT">NEXTCONTENT</label> <asp:TextBox ID="tbNEXTCONTENT" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdLINKID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdISLINKID" runat="server" />
        <input type="hidden" id="hd_comboSHORTNAME" runat="server" />
        <input type="hidden" id="hd_comboCONTACTNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" style="display:none" />
    </form>
</body>
</html>
