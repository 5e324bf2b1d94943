<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierInfo.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divibAdd" runat="server"></div>
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <div id="divibFullAdd" runat="server"></div>
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" />
        <div id="divibEnter" runat="server"></div>
        <div id="divibDel" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
        <img id="imgFresh" runat="server" alt="" />
        <asp:Button ID="btSubmit" runat="server" OnClick="btSubmit_Click" />
        <asp:Label ID="Label6" runat="server" />
        <select id="ddlPODLOAD" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <select id="ddlDESTINATION" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <select id="ddlVIA" runat="server"></select>
        <asp:Label ID="Label30" runat="server" />
        <select id="ddlPIRICEVIAPORT" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbPOC" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <select id="ddlLANE" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <asp:TextBox ID="tbCARRIERLANE" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label35" runat="server" />
        <select id="ddlFORWARDER" runat="server"></select>
        <asp:Label ID="Label36" runat="server" />
        <select id="ddlETD" runat="server"></select>
        <asp:Label ID="Label19" runat="server" />
        <asp:TextBox ID="tbTT" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbEFFECTIVEDATE" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="tbVALIDDATE" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <select id="ddlSVC" runat="server"></select>
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="tbSC" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <asp:TextBox ID="tbNAMEAC" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <select id="ddlSICUT" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <select id="ddlCUSCLSG" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <select id="ddlCYCLSG" runat="server"></select>
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="tbOWS" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <asp:TextBox ID="tbCOMMODITY" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <img id="imgShow" runat="server" alt="" />
        <asp:Label ID="Label24" runat="server" />
        <asp:TextBox ID="tb20GP0" runat="server" />
        <asp:Label ID="Label38" runat="server" />
        <asp:TextBox ID="tb20RS0" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <asp:TextBox ID="tb40GP0" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <asp:TextBox ID="tb40HQ0" runat="server" />
        <asp:Label ID="Label260" runat="server" />
        <asp:TextBox ID="tb40RH0" runat="server" />
        <asp:Label ID="Label81" runat="server" />
        <asp:TextBox ID="tb40NOR0" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <asp:TextBox ID="tb45HQ0" runat="server" />
        <asp:Label ID="Label39" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <asp:TextBox ID="tbOF20GP" runat="server" />
        <asp:Label ID="Label92" runat="server" />
        <asp:TextBox ID="tbOF20RS" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <asp:TextBox ID="tbOF40GP" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <asp:TextBox ID="tbOF40HQ" runat="server" />
        <asp:Label ID="Label330" runat="server" />
        <asp:TextBox ID="tbOF40RH" runat="server" />
        <asp:Label ID="Label82" runat="server" />
        <asp:TextBox ID="tbOF40NOR" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <asp:TextBox ID="tbOF45HQ" runat="server" />
        <asp:Label ID="Label40" runat="server" />
        <asp:Label ID="Label41" runat="server" />
        <asp:TextBox ID="tbBAF20GP" runat="server" />
        <asp:Label ID="Label93" runat="server" />
        <asp:TextBox ID="tbBAF20RS" runat="server" />
        <asp:Label ID="Label42" runat="server" />
        <asp:TextBox ID="tbBAF40GP" runat="server" />
        <asp:Label ID="Label43" runat="server" />
        <asp:TextBox ID="tbBAF40HQ" runat="server" />
        <asp:Label ID="Label430" runat="server" />
        <asp:TextBox ID="tbBAF40RH" runat="server" />
        <asp:Label ID="Label83" runat="server" />
        <asp:TextBox ID="tbBAF40NOR" runat="server" />
        <asp:Label ID="Label44" runat="server" />
        <asp:TextBox ID="tbBAF45HQ" runat="server" />
        <asp:Label ID="Label45" runat="server" />
        <asp:Label ID="Label46" runat="server" />
        <asp:TextBox ID="tbCAF20GP" runat="server" />
        <asp:Label ID="Label94" runat="server" />
        <asp:TextBox ID="tbCAF20RS" runat="server" />
        <asp:Label ID="Label47" runat="server" />
        <asp:TextBox ID="tbCAF40GP" runat="server" />
        <asp:Label ID="Label48" runat="server" />
        <asp:TextBox ID="tbCAF40HQ" runat="server" />
        <asp:Label ID="Label480" runat="server" />
        <asp:TextBox ID="tbCAF40RH" runat="server" />
        <asp:Label ID="Label84" runat="server" />
        <asp:TextBox ID="tbCAF40NOR" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <asp:TextBox ID="tbCAF45HQ" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:Label ID="Label51" runat="server" />
        <asp:TextBox ID="tbPSS20GP" runat="server" />
        <asp:Label ID="Label95" runat="server" />
        <asp:TextBox ID="tbPSS20RS" runat="server" />
        <asp:Label ID="Label52" runat="server" />
        <asp:TextBox ID="tbPSS40GP" runat="server" />
        <asp:Label ID="Label53" runat="server" />
        <asp:TextBox ID="tbPSS40HQ" runat="server" />
        <asp:Label ID="Label530" runat="server" />
        <asp:TextBox ID="tbPSS40RH" runat="server" />
        <asp:Label ID="Label85" runat="server" />
        <asp:TextBox ID="tbPSS40NOR" runat="server" />
        <asp:Label ID="Label54" runat="server" />
        <asp:TextBox ID="tbPSS45HQ" runat="server" />
        <asp:Label ID="Label55" runat="server" />
        <asp:Label ID="Label56" runat="server" />
        <asp:TextBox ID="tbGRI20GP" runat="server" />
        <asp:Label ID="Label96" runat="server" />
        <asp:TextBox ID="tbGRI20RS" runat="server" />
        <asp:Label ID="Label57" runat="server" />
        <asp:TextBox ID="tbGRI40GP" runat="server" />
        <asp:Label ID="Label58" runat="server" />
        <asp:TextBox ID="tbGRI40HQ" runat="server" />
        <asp:Label ID="Label580" runat="server" />
        <asp:TextBox ID="tbGRI40RH" runat="server" />
        <asp:Label ID="Label86" runat="server" />
        <asp:TextBox ID="tbGRI40NOR" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <asp:TextBox ID="tbGRI45HQ" runat="server" />
        <asp:Label ID="Label60" runat="server" />
        <asp:Label ID="Label61" runat="server" />
        <asp:TextBox ID="tbINLAND20GP" runat="server" />
        <asp:Label ID="Label97" runat="server" />
        <asp:TextBox ID="tbINLAND20RS" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <asp:TextBox ID="tbINLAND40GP" runat="server" />
        <asp:Label ID="Label63" runat="server" />
        <asp:TextBox ID="tbINLAND40HQ" runat="server" />
        <asp:Label ID="Label630" runat="server" />
        <asp:TextBox ID="tbINLAND40RH" runat="server" />
        <asp:Label ID="Label87" runat="server" />
        <asp:TextBox ID="tbINLAND40NOR" runat="server" />
        <asp:Label ID="Label64" runat="server" />
        <asp:TextBox ID="tbINLAND45HQ" runat="server" />
        <asp:Label ID="Label65" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <asp:TextBox ID="tbISPS20GP" runat="server" />
        <asp:Label ID="Label98" runat="server" />
        <asp:TextBox ID="tbISPS20RS" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <asp:TextBox ID="tbISPS40GP" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <asp:TextBox ID="tbISPS40HQ" runat="server" />
        <asp:Label ID="Label680" runat="server" />
        <asp:TextBox ID="tbISPS40RH" runat="server" />
        <asp:Label ID="Label88" runat="server" />
        <asp:TextBox ID="tbISPS40NOR" runat="server" />
        <asp:Label ID="Label69" runat="server" />
        <asp:TextBox ID="tbISPS45HQ" runat="server" />
        <asp:Label ID="Label70" runat="server" />
        <asp:Label ID="Label71" runat="server" />
        <asp:TextBox ID="tbSZ20GP" runat="server" />
        <asp:Label ID="Label99" runat="server" />
        <asp:TextBox ID="tbSZ20RS" runat="server" />
        <asp:Label ID="Label72" runat="server" />
        <asp:TextBox ID="tbSZ40GP" runat="server" />
        <asp:Label ID="Label73" runat="server" />
        <asp:TextBox ID="tbSZ40HQ" runat="server" />
        <asp:Label ID="Label730" runat="server" />
        <asp:TextBox ID="tbSZ40RH" runat="server" />
        <asp:Label ID="Label89" runat="server" />
        <asp:TextBox ID="tbSZ40NOR" runat="server" />
        <asp:Label ID="Label74" runat="server" />
        <asp:TextBox ID="tbSZ45HQ" runat="server" />
        <asp:Label ID="Label75" runat="server" />
        <asp:Label ID="Label76" runat="server" />
        <asp:TextBox ID="tbAG20GP" runat="server" />
        <asp:Label ID="Label100" runat="server" />
        <asp:TextBox ID="tbAG20RS" runat="server" />
        <asp:Label ID="Label77" runat="server" />
        <asp:TextBox ID="tbAG40GP" runat="server" />
        <asp:Label ID="Label78" runat="server" />
        <asp:TextBox ID="tbAG40HQ" runat="server" />
        <asp:Label ID="Label780" runat="server" />
        <asp:TextBox ID="tbAG40RH" runat="server" />
        <asp:Label ID="Label90" runat="server" />
        <asp:TextBox ID="tbAG40NOR" runat="server" />
        <asp:Label ID="Label79" runat="server" />
        <asp:TextBox ID="tbAG45HQ" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <asp:TextBox ID="tbPROFIT20GP" runat="server" />
        <asp:Label ID="Label101" runat="server" />
        <asp:TextBox ID="tbPROFIT20RS" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <asp:TextBox ID="tbPROFIT40GP" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <asp:TextBox ID="tbPROFIT40HQ" runat="server" />
        <asp:Label ID="Label280" runat="server" />
        <asp:TextBox ID="tbPROFIT40RH" runat="server" />
        <asp:Label ID="Label91" runat="server" />
        <asp:TextBox ID="tbPROFIT40NOR" runat="server" />
        <asp:Label ID="Label29" runat="server" />
        <asp:TextBox ID="tbPROFIT45HQ" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:Label ID="Label241" runat="server" />
        <asp:TextBox ID="tb20GP1" runat="server" />
        <asp:Label ID="Label102" runat="server" />
        <asp:TextBox ID="tb20RS1" runat="server" />
        <asp:Label ID="Label251" runat="server" />
        <asp:TextBox ID="tb40GP1" runat="server" />
        <asp:Label ID="Label261" runat="server" />
        <asp:TextBox ID="tb40HQ1" runat="server" />
        <asp:Label ID="Label266" runat="server" />
        <asp:TextBox ID="tb40RH1" runat="server" />
        <asp:Label ID="Label104" runat="server" />
        <asp:TextBox ID="tb40NOR1" runat="server" />
        <asp:Label ID="Label271" runat="server" />
        <asp:TextBox ID="tb45HQ1" runat="server" />
        <asp:Label ID="Label80" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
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
