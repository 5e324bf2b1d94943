<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitInfo.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <asp:CheckBox ID="cbISSTOP" runat="server" />
        <select id="ddlSALE" runat="server"></select>
        <select id="ddlOP" runat="server"></select>
        <select id="ddlDOC" runat="server"></select>
        <asp:TextBox ID="tbORDERNO" runat="server" />
        <asp:TextBox ID="tbCHIEF" runat="server" />
        <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:TextBox ID="tbCODENAME" runat="server" />
        <asp:TextBox ID="tbSHORTNAME" runat="server" />
        <asp:TextBox ID="tbNAME" runat="server" />
        <asp:TextBox ID="tbEnFullName" runat="server" />
        <asp:TextBox ID="tbTEL1" runat="server" />
        <asp:TextBox ID="tbTEL2" runat="server" />
        <asp:TextBox ID="tbTEL" runat="server" />
        <asp:TextBox ID="tbFAX1" runat="server" />
        <asp:TextBox ID="tbFAX2" runat="server" />
        <asp:TextBox ID="tbFAX" runat="server" />
        <asp:TextBox ID="tbADDR" runat="server" />
        <asp:TextBox ID="tbEMAIL" runat="server" />
        <asp:TextBox ID="tbWEB" runat="server" />
        <asp:TextBox ID="tbQQ" runat="server" />
        <asp:TextBox ID="tbMSN" runat="server" />
        <asp:TextBox ID="tbREGISTRATIONNO" runat="server" />
        <asp:TextBox ID="tbUNITPRICE" runat="server" />
        <asp:TextBox ID="tbEDICODE" runat="server" />
        <select id="ddlCustomAttributes1" runat="server"></select>
        <select id="ddlCustomAttributes2" runat="server"></select>
        <asp:CheckBox ID="cbISCARRIER" runat="server" />
        <asp:CheckBox ID="cbISCONTROLLER" runat="server" />
        <asp:CheckBox ID="cbISYARD" runat="server" />
        <asp:CheckBox ID="cbISCUSTOM" runat="server" />
        <asp:CheckBox ID="cbISSHIPPER" runat="server" />
        <asp:CheckBox ID="cbISCONSIGNEE" runat="server" />
        <asp:CheckBox ID="cbISBOOKING" runat="server" />
        <asp:CheckBox ID="cbISAIRLINES" runat="server" />
        <asp:CheckBox ID="cbISWAREHOUSE" runat="server" />
        <asp:CheckBox ID="cbISEXPRESS" runat="server" />
        <asp:CheckBox ID="cbISAGENTCN" runat="server" />
        <asp:CheckBox ID="cbISAGENT" runat="server" />
        <asp:CheckBox ID="cbISTRUCK" runat="server" />
        <asp:CheckBox ID="cbISWHARF" runat="server" />
        <asp:CheckBox ID="cbISSHIPPINGAGENT" runat="server" />
        <asp:CheckBox ID="cbISINSURE" runat="server" />
        <asp:CheckBox ID="cbISLEASING" runat="server" />
        <asp:CheckBox ID="cbISTradingAgency" runat="server" />
        <asp:CheckBox ID="cbISENTERP" runat="server" />
        <asp:CheckBox ID="cbISOTHER" runat="server" />
        <asp:TextBox ID="tbOTHERS" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:RadioButtonList ID="rblLEVEL" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbLOGINNAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbLOGINPASSWORD" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboDOC" runat="server" />
        <input type="hidden" id="hdDESCRIPTION" runat="server" />
        <input type="hidden" id="hdSHORTNAME" runat="server" />
        <input type="hidden" id="hdCODENAME" runat="server" />
        <input type="hidden" id="hdLOGINNAME" runat="server" />
        <input type="hidden" id="hdhandle" runat="server" />
        <input type="hidden" id="hdRises" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
    </form>
</body>
</html>
