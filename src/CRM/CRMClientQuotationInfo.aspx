<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientQuotationInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientQuotationInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientQuotationInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function initComboSHORTNAME() {
            Combo.initName("SHORTNAME", "CRMClientQuotationListGridSource.aspx?handle=getshortname", "hd_comboSHORTNAME");
            document.getElementById("combo_SHORTNAME").addEventListener("input", initComboCONTACTNAME);
        }
        // the chosen client's contacts
        function initComboCONTACTNAME() {
            var old = document.getElementById("combo_CONTACTNAME");
            if (old) old.parentNode.parentNode.removeChild(old.parentNode);
            Combo.init("CONTACTNAME", "CRMClientQuotationListGridSource.aspx?handle=getcontactname&clientname=" + encodeURIComponent(document.getElementById("hd_comboSHORTNAME").value), "hd_comboCONTACTNAME");
        }
        function initComboSALE() { Combo.initName("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman", "hd_comboSALE"); }
        function initComboPORTLOAD() { Combo.init("PORTLOAD", "../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTLOAD"); }
        function initComboPORTDISCHARGE() { Combo.init("PORTDISCHARGE", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboPORTDISCHARGE"); }
        function initComboENTREPORT() { Combo.init("ENTREPORT", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboENTREPORT"); }
        function initComboLANE() { Combo.init("LANE", "../FeeCodes/TCodeLanesAdapter.aspx", "hd_comboLANE"); }
        function initComboCARRIER() { Combo.init("CARRIER", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCARRIER", "hd_comboCARRIER"); }
        // after a save: the list that opened the form shows the quotation, and the form opens it with its fees
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
            location.href = "CRMClientQuotationInfo.aspx?handle=edit&id=" + id;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="Div2" runat="server"></div>
        <div id="Div6" runat="server"></div>
        <label for="ddlSHORTNAME">SHORTNAME</label> <select id="ddlSHORTNAME" runat="server"></select>
        <label for="ddlCONTACTNAME">CONTACTNAME</label> <select id="ddlCONTACTNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="tbQUOTATIONDATE">QUOTATIONDATE</label> <asp:TextBox ID="tbQUOTATIONDATE" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <label for="ddlENTREPORT">ENTREPORT</label> <select id="ddlENTREPORT" runat="server"></select>
        <label for="ddlLANE">LANE</label> <select id="ddlLANE" runat="server"></select>
        <label for="tbTT">TT</label> <asp:TextBox ID="tbTT" runat="server" />
        <label for="tbGOODSNAME">GOODSNAME</label> <asp:TextBox ID="tbGOODSNAME" runat="server" />
        <label for="tbVALIDDATE">VALIDDATE</label> <asp:TextBox ID="tbVALIDDATE" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="lbWEEK">WEEK</label> <input type="text" id="lbWEEK" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <div id="btn_recvadd" runat="server"><input type="button" id="btRecvRow" value="海运费及附加费 +" onclick="Grid.addRow('recvGrid', feeNames);" /></div>
        <div id="btn_recvsave" runat="server"><input type="submit" id="btSave" value="保存" onclick="return saveFees();" /></div>
        <div id="btn_recvdel" runat="server"><input type="button" id="btFeeDel" value="删除费用" onclick="delFee();" /></div>
        <div id="btn_recvrefresh" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <div id="btn_payadd" runat="server"><input type="button" id="btPayRow" value="人民币费用 +" onclick="Grid.addRow('payGrid', payNames);" /></div>
        <div id="btn_paysave" runat="server"></div>
        <div id="btn_paydel" runat="server"></div>
        <div id="btn_payrefresh" runat="server"></div>
        <div id="mygrid_container_pay" runat="server"></div>
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_cachetemplate" runat="server" />
        <input type="hidden" id="h_importtype" runat="server" />
        <input type="hidden" id="h_authority" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_payauthority" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cachehistory" runat="server" />
        <input type="hidden" id="h_historytype" runat="server" />
        <input type="hidden" id="h_historycachename" runat="server" />
        <input type="hidden" id="h_historyoptype" runat="server" />
        <input type="hidden" id="h_IsFeeGain" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="hd_comboSHORTNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboENTREPORT" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hd_comboCONTACTNAME" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCLIENTGID" runat="server" />
        <input type="hidden" id="hdISCLIENTGID" runat="server" />
        <table id="recvGrid" border="1"><tbody></tbody></table>
        <table id="payGrid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the RMB rows have no carrier: 5 cells (the grid source's type=2)
        var feeNames = ["ck", "fname", "cust", "unit", "price", "remark"], payNames = ["ck", "fname", "unit", "price", "remark"], linkgid = encodeURIComponent(document.getElementById("hdGID").value);
        function loadFees() {
            Grid.load("recvGrid", "CRMClientQuotationListGridSource.aspx?handle=cells&type=1&linkgid=" + linkgid, "");
            Grid.load("payGrid", "CRMClientQuotationListGridSource.aspx?handle=cells&type=2&linkgid=" + linkgid, "");
        }
        loadFees();
        // the chosen saved fee rows, deleted by the grid source's handle=delete
        function delFee() {
            var ids = Grid.selected("recvGrid").concat(Grid.selected("payGrid"));
            if (!ids.length || !confirm("删除所选费用？")) return;
            for (var i = 0; i < ids.length; i++) Grid.text("CRMClientQuotationListGridSource.aspx?handle=delete&feegid=" + encodeURIComponent(ids[i]));
            loadFees();
        }
        function saveFees() {
            document.getElementById("recvContainer").value = JSON.stringify({ rows: Grid.json("recvGrid", feeNames) });
            document.getElementById("payContainer").value = JSON.stringify({ rows: Grid.json("payGrid", payNames) });
            document.getElementById("h_post").value = "1";
            return true;
        }
    </script>
</body>
</html>
