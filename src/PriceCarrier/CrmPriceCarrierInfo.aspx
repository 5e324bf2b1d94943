<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierInfo.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the values that the rates already use, from the rate adapter
        function rates(kind) { return "../FeeCodes/CrmPriceCarrierAdapter.aspx?yunjia=" + kind + "&companyid=" + document.getElementById("hdCompanyid").value; }
        function initcomboCARRIER() { Combo.init("CARRIER", rates("webcrmclientadapter"), "hd_comboCARRIER"); }
        function initComboFORWARDER() { Combo.init("FORWARDER", rates("forwarder"), "hd_comboFORWARDER"); }
        function initComboPODLOAD() { Combo.init("PODLOAD", rates("tcodeloadportadapter"), "hd_comboPODLOAD"); }
        function initcomboVIA() { Combo.init("VIA", rates("via"), "hd_comboVIA"); }
        function initComboPIRICEVIAPORT() { Combo.init("PIRICEVIAPORT", rates("piriceviaport"), "hd_comboPIRICEVIAPORT"); }
        function initComboPORTDISCHARGE() { Combo.init("PORTDISCHARGE", rates("tcodedisportadapter"), "hd_comboPORTDISCHARGE"); }
        function initcomboDESTINATION() { Combo.init("DESTINATION", rates("destination"), "hd_comboDESTINATION"); }
        function initComboSVC() { Combo.init("SVC", rates("svc"), "hd_comboSVC"); }
        function initComboLANE() { Combo.init("LANE", rates("tcodelanesadapter"), "hd_comboLANE"); }
        function initcomboETD() { Combo.plain("ETD", "hd_comboETD"); }
        function initcomboSICUT() { Combo.plain("SICUT", "hd_comboSICUT"); }
        function initcomboCUSCLSG() { Combo.plain("CUSCLSG", "hd_comboCUSCLSG"); }
        function initcomboCYCLSG() { Combo.plain("CYCLSG", "hd_comboCYCLSG"); }
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the list that opened this form shows the saved row
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divibAdd" runat="server"></div>
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibFullAdd" runat="server"></div>
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <div id="divibEnter" runat="server"><input type="button" value="Enter" onclick="if (!this.parentNode.hasAttribute('disabled')) enter()" /></div>
        <div id="divibDel" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = 'CrmPriceCarrierInfo.aspx?handle=edit&id=' + document.getElementById('hdGid').value" />
        <asp:Button ID="btSubmit" runat="server" OnClick="btSubmit_Click" Text="Submit" />
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlPODLOAD">PODLOAD</label> <select id="ddlPODLOAD" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlDESTINATION">DESTINATION</label> <select id="ddlDESTINATION" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlVIA">VIA</label> <select id="ddlVIA" runat="server"></select>
        <asp:Label ID="Label30" runat="server" />
        <label for="ddlPIRICEVIAPORT">PIRICEVIAPORT</label> <select id="ddlPIRICEVIAPORT" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="tbPOC">POC</label> <asp:TextBox ID="tbPOC" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlLANE">LANE</label> <select id="ddlLANE" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="tbCARRIERLANE">CARRIERLANE</label> <asp:TextBox ID="tbCARRIERLANE" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label35" runat="server" />
        <label for="ddlFORWARDER">FORWARDER</label> <select id="ddlFORWARDER" runat="server"></select>
        <asp:Label ID="Label36" runat="server" />
        <label for="ddlETD">ETD</label> <select id="ddlETD" runat="server"></select>
        <asp:Label ID="Label19" runat="server" />
        <label for="tbTT">TT</label> <asp:TextBox ID="tbTT" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbEFFECTIVEDATE">EFFECTIVEDATE</label> <asp:TextBox ID="tbEFFECTIVEDATE" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbVALIDDATE">VALIDDATE</label> <asp:TextBox ID="tbVALIDDATE" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="ddlSVC">SVC</label> <select id="ddlSVC" runat="server"></select>
        <asp:Label ID="Label16" runat="server" />
        <label for="tbSC">SC</label> <asp:TextBox ID="tbSC" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbNAMEAC">NAMEAC</label> <asp:TextBox ID="tbNAMEAC" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlSICUT">SICUT</label> <select id="ddlSICUT" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlCUSCLSG">CUSCLSG</label> <select id="ddlCUSCLSG" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlCYCLSG">CYCLSG</label> <select id="ddlCYCLSG" runat="server"></select>
        <asp:Label ID="Label5" runat="server" />
        <label for="tbOWS">OWS</label> <asp:TextBox ID="tbOWS" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <label for="tbCOMMODITY">COMMODITY</label> <asp:TextBox ID="tbCOMMODITY" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <img id="imgShow" runat="server" alt="Show" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tb20GP0">20GP0</label> <asp:TextBox ID="tb20GP0" runat="server" />
        <asp:Label ID="Label38" runat="server" />
        <label for="tb20RS0">20RS0</label> <asp:TextBox ID="tb20RS0" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <label for="tb40GP0">40GP0</label> <asp:TextBox ID="tb40GP0" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="tb40HQ0">40HQ0</label> <asp:TextBox ID="tb40HQ0" runat="server" />
        <asp:Label ID="Label260" runat="server" />
        <label for="tb40RH0">40RH0</label> <asp:TextBox ID="tb40RH0" runat="server" />
        <asp:Label ID="Label81" runat="server" />
        <label for="tb40NOR0">40NOR0</label> <asp:TextBox ID="tb40NOR0" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="tb45HQ0">45HQ0</label> <asp:TextBox ID="tb45HQ0" runat="server" />
        <asp:Label ID="Label39" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <label for="tbOF20GP">OF20GP</label> <asp:TextBox ID="tbOF20GP" runat="server" />
        <asp:Label ID="Label92" runat="server" />
        <label for="tbOF20RS">OF20RS</label> <asp:TextBox ID="tbOF20RS" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbOF40GP">OF40GP</label> <asp:TextBox ID="tbOF40GP" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="tbOF40HQ">OF40HQ</label> <asp:TextBox ID="tbOF40HQ" runat="server" />
        <asp:Label ID="Label330" runat="server" />
        <label for="tbOF40RH">OF40RH</label> <asp:TextBox ID="tbOF40RH" runat="server" />
        <asp:Label ID="Label82" runat="server" />
        <label for="tbOF40NOR">OF40NOR</label> <asp:TextBox ID="tbOF40NOR" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <label for="tbOF45HQ">OF45HQ</label> <asp:TextBox ID="tbOF45HQ" runat="server" />
        <asp:Label ID="Label40" runat="server" />
        <asp:Label ID="Label41" runat="server" />
        <label for="tbBAF20GP">BAF20GP</label> <asp:TextBox ID="tbBAF20GP" runat="server" />
        <asp:Label ID="Label93" runat="server" />
        <label for="tbBAF20RS">BAF20RS</label> <asp:TextBox ID="tbBAF20RS" runat="server" />
        <asp:Label ID="Label42" runat="server" />
        <label for="tbBAF40GP">BAF40GP</label> <asp:TextBox ID="tbBAF40GP" runat="server" />
        <asp:Label ID="Label43" runat="server" />
        <label for="tbBAF40HQ">BAF40HQ</label> <asp:TextBox ID="tbBAF40HQ" runat="server" />
        <asp:Label ID="Label430" runat="server" />
        <label for="tbBAF40RH">BAF40RH</label> <asp:TextBox ID="tbBAF40RH" runat="server" />
        <asp:Label ID="Label83" runat="server" />
        <label for="tbBAF40NOR">BAF40NOR</label> <asp:TextBox ID="tbBAF40NOR" runat="server" />
        <asp:Label ID="Label44" runat="server" />
        <label for="tbBAF45HQ">BAF45HQ</label> <asp:TextBox ID="tbBAF45HQ" runat="server" />
        <asp:Label ID="Label45" runat="server" />
        <asp:Label ID="Label46" runat="server" />
        <label for="tbCAF20GP">CAF20GP</label> <asp:TextBox ID="tbCAF20GP" runat="server" />
        <asp:Label ID="Label94" runat="server" />
        <label for="tbCAF20RS">CAF20RS</label> <asp:TextBox ID="tbCAF20RS" runat="server" />
        <asp:Label ID="Label47" runat="server" />
        <label for="tbCAF40GP">CAF40GP</label> <asp:TextBox ID="tbCAF40GP" runat="server" />
        <asp:Label ID="Label48" runat="server" />
        <label for="tbCAF40HQ">CAF40HQ</label> <asp:TextBox ID="tbCAF40HQ" runat="server" />
        <asp:Label ID="Label480" runat="server" />
        <label for="tbCAF40RH">CAF40RH</label> <asp:TextBox ID="tbCAF40RH" runat="server" />
        <asp:Label ID="Label84" runat="server" />
        <label for="tbCAF40NOR">CAF40NOR</label> <asp:TextBox ID="tbCAF40NOR" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <label for="tbCAF45HQ">CAF45HQ</label> <asp:TextBox ID="tbCAF45HQ" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:Label ID="Label51" runat="server" />
        <label for="tbPSS20GP">PSS20GP</label> <asp:TextBox ID="tbPSS20GP" runat="server" />
        <asp:Label ID="Label95" runat="server" />
        <label for="tbPSS20RS">PSS20RS</label> <asp:TextBox ID="tbPSS20RS" runat="server" />
        <asp:Label ID="Label52" runat="server" />
        <label for="tbPSS40GP">PSS40GP</label> <asp:TextBox ID="tbPSS40GP" runat="server" />
        <asp:Label ID="Label53" runat="server" />
        <label for="tbPSS40HQ">PSS40HQ</label> <asp:TextBox ID="tbPSS40HQ" runat="server" />
        <asp:Label ID="Label530" runat="server" />
        <label for="tbPSS40RH">PSS40RH</label> <asp:TextBox ID="tbPSS40RH" runat="server" />
        <asp:Label ID="Label85" runat="server" />
        <label for="tbPSS40NOR">PSS40NOR</label> <asp:TextBox ID="tbPSS40NOR" runat="server" />
        <asp:Label ID="Label54" runat="server" />
        <label for="tbPSS45HQ">PSS45HQ</label> <asp:TextBox ID="tbPSS45HQ" runat="server" />
        <asp:Label ID="Label55" runat="server" />
        <asp:Label ID="Label56" runat="server" />
        <label for="tbGRI20GP">GRI20GP</label> <asp:TextBox ID="tbGRI20GP" runat="server" />
        <asp:Label ID="Label96" runat="server" />
        <label for="tbGRI20RS">GRI20RS</label> <asp:TextBox ID="tbGRI20RS" runat="server" />
        <asp:Label ID="Label57" runat="server" />
        <label for="tbGRI40GP">GRI40GP</label> <asp:TextBox ID="tbGRI40GP" runat="server" />
        <asp:Label ID="Label58" runat="server" />
        <label for="tbGRI40HQ">GRI40HQ</label> <asp:TextBox ID="tbGRI40HQ" runat="server" />
        <asp:Label ID="Label580" runat="server" />
        <label for="tbGRI40RH">GRI40RH</label> <asp:TextBox ID="tbGRI40RH" runat="server" />
        <asp:Label ID="Label86" runat="server" />
        <label for="tbGRI40NOR">GRI40NOR</label> <asp:TextBox ID="tbGRI40NOR" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <label for="tbGRI45HQ">GRI45HQ</label> <asp:TextBox ID="tbGRI45HQ" runat="server" />
        <asp:Label ID="Label60" runat="server" />
        <asp:Label ID="Label61" runat="server" />
        <label for="tbINLAND20GP">INLAND20GP</label> <asp:TextBox ID="tbINLAND20GP" runat="server" />
        <asp:Label ID="Label97" runat="server" />
        <label for="tbINLAND20RS">INLAND20RS</label> <asp:TextBox ID="tbINLAND20RS" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <label for="tbINLAND40GP">INLAND40GP</label> <asp:TextBox ID="tbINLAND40GP" runat="server" />
        <asp:Label ID="Label63" runat="server" />
        <label for="tbINLAND40HQ">INLAND40HQ</label> <asp:TextBox ID="tbINLAND40HQ" runat="server" />
        <asp:Label ID="Label630" runat="server" />
        <label for="tbINLAND40RH">INLAND40RH</label> <asp:TextBox ID="tbINLAND40RH" runat="server" />
        <asp:Label ID="Label87" runat="server" />
        <label for="tbINLAND40NOR">INLAND40NOR</label> <asp:TextBox ID="tbINLAND40NOR" runat="server" />
        <asp:Label ID="Label64" runat="server" />
        <label for="tbINLAND45HQ">INLAND45HQ</label> <asp:TextBox ID="tbINLAND45HQ" runat="server" />
        <asp:Label ID="Label65" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <label for="tbISPS20GP">ISPS20GP</label> <asp:TextBox ID="tbISPS20GP" runat="server" />
        <asp:Label ID="Label98" runat="server" />
        <label for="tbISPS20RS">ISPS20RS</label> <asp:TextBox ID="tbISPS20RS" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <label for="tbISPS40GP">ISPS40GP</label> <asp:TextBox ID="tbISPS40GP" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <label for="tbISPS40HQ">ISPS40HQ</label> <asp:TextBox ID="tbISPS40HQ" runat="server" />
        <asp:Label ID="Label680" runat="server" />
        <label for="tbISPS40RH">ISPS40RH</label> <asp:TextBox ID="tbISPS40RH" runat="server" />
        <asp:Label ID="Label88" runat="server" />
        <label for="tbISPS40NOR">ISPS40NOR</label> <asp:TextBox ID="tbISPS40NOR" runat="server" />
        <asp:Label ID="Label69" runat="server" />
        <label for="tbISPS45HQ">ISPS45HQ</label> <asp:TextBox ID="tbISPS45HQ" runat="server" />
        <asp:Label ID="Label70" runat="server" />
        <asp:Label ID="Label71" runat="server" />
        <label for="tbSZ20GP">SZ20GP</label> <asp:TextBox ID="tbSZ20GP" runat="server" />
        <asp:Label ID="Label99" runat="server" />
        <label for="tbSZ20RS">SZ20RS</label> <asp:TextBox ID="tbSZ20RS" runat="server" />
        <asp:Label ID="Label72" runat="server" />
        <label for="tbSZ40GP">SZ40GP</label> <asp:TextBox ID="tbSZ40GP" runat="server" />
        <asp:Label ID="Label73" runat="server" />
        <label for="tbSZ40HQ">SZ40HQ</label> <asp:TextBox ID="tbSZ40HQ" runat="server" />
        <asp:Label ID="Label730" runat="server" />
        <label for="tbSZ40RH">SZ40RH</label> <asp:TextBox ID="tbSZ40RH" runat="server" />
        <asp:Label ID="Label89" runat="server" />
        <label for="tbSZ40NOR">SZ40NOR</label> <asp:TextBox ID="tbSZ40NOR" runat="server" />
        <asp:Label ID="Label74" runat="server" />
        <label for="tbSZ45HQ">SZ45HQ</label> <asp:TextBox ID="tbSZ45HQ" runat="server" />
        <asp:Label ID="Label75" runat="server" />
        <asp:Label ID="Label76" runat="server" />
        <label for="tbAG20GP">AG20GP</label> <asp:TextBox ID="tbAG20GP" runat="server" />
        <asp:Label ID="Label100" runat="server" />
        <label for="tbAG20RS">AG20RS</label> <asp:TextBox ID="tbAG20RS" runat="server" />
        <asp:Label ID="Label77" runat="server" />
        <label for="tbAG40GP">AG40GP</label> <asp:TextBox ID="tbAG40GP" runat="server" />
        <asp:Label ID="Label78" runat="server" />
        <label for="tbAG40HQ">AG40HQ</label> <asp:TextBox ID="tbAG40HQ" runat="server" />
        <asp:Label ID="Label780" runat="server" />
        <label for="tbAG40RH">AG40RH</label> <asp:TextBox ID="tbAG40RH" runat="server" />
        <asp:Label ID="Label90" runat="server" />
        <label for="tbAG40NOR">AG40NOR</label> <asp:TextBox ID="tbAG40NOR" runat="server" />
        <asp:Label ID="Label79" runat="server" />
        <label for="tbAG45HQ">AG45HQ</label> <asp:TextBox ID="tbAG45HQ" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbPROFIT20GP">PROFIT20GP</label> <asp:TextBox ID="tbPROFIT20GP" runat="server" />
        <asp:Label ID="Label101" runat="server" />
        <label for="tbPROFIT20RS">PROFIT20RS</label> <asp:TextBox ID="tbPROFIT20RS" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <label for="tbPROFIT40GP">PROFIT40GP</label> <asp:TextBox ID="tbPROFIT40GP" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <label for="tbPROFIT40HQ">PROFIT40HQ</label> <asp:TextBox ID="tbPROFIT40HQ" runat="server" />
        <asp:Label ID="Label280" runat="server" />
        <label for="tbPROFIT40RH">PROFIT40RH</label> <asp:TextBox ID="tbPROFIT40RH" runat="server" />
        <asp:Label ID="Label91" runat="server" />
        <label for="tbPROFIT40NOR">PROFIT40NOR</label> <asp:TextBox ID="tbPROFIT40NOR" runat="server" />
        <asp:Label ID="Label29" runat="server" />
        <label for="tbPROFIT45HQ">PROFIT45HQ</label> <asp:TextBox ID="tbPROFIT45HQ" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:Label ID="Label241" runat="server" />
        <label for="tb20GP1">20GP1</label> <asp:TextBox ID="tb20GP1" runat="server" />
        <asp:Label ID="Label102" runat="server" />
        <label for="tb20RS1">20RS1</label> <asp:TextBox ID="tb20RS1" runat="server" />
        <asp:Label ID="Label251" runat="server" />
        <label for="tb40GP1">40GP1</label> <asp:TextBox ID="tb40GP1" runat="server" />
        <asp:Label ID="Label261" runat="server" />
        <label for="tb40HQ1">40HQ1</label> <asp:TextBox ID="tb40HQ1" runat="server" />
        <asp:Label ID="Label266" runat="server" />
        <label for="tb40RH1">40RH1</label> <asp:TextBox ID="tb40RH1" runat="server" />
        <asp:Label ID="Label104" runat="server" />
        <label for="tb40NOR1">40NOR1</label> <asp:TextBox ID="tb40NOR1" runat="server" />
        <asp:Label ID="Label271" runat="server" />
        <label for="tb45HQ1">45HQ1</label> <asp:TextBox ID="tb45HQ1" runat="server" />
        <asp:Label ID="Label80" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdLOCKFLAG" runat="server" />
        <input type="hidden" id="isEnabled" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboFORWARDER" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboDESTINATION" runat="server" />
        <input type="hidden" id="hd_comboSVC" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hd_comboETD" runat="server" />
        <input type="hidden" id="hd_comboSICUT" runat="server" />
        <input type="hidden" id="hd_comboCUSCLSG" runat="server" />
        <input type="hidden" id="hd_comboCYCLSG" runat="server" />
        <input type="hidden" id="hd_comboVIA" runat="server" />
        <input type="hidden" id="hd_comboPIRICEVIAPORT" runat="server" />
        <input type="hidden" id="hdCompanyid" runat="server" />
        <input type="hidden" id="hdLANE" runat="server" />
    </form>
</body>
</html>
