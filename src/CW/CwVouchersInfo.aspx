<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersInfo.aspx.cs" Inherits="CalbeRo.CW.CwVouchersInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
        <img id="imgFresh" runat="server" alt="" />
        <img id="ibPrint" runat="server" alt="" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbITEMNO" runat="server" />
        <asp:Label ID="Label41" runat="server" />
        <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <select id="ddlACCID" runat="server"></select>
        <asp:Label ID="lbACCNAME" runat="server" />
        <asp:TextBox ID="tbACCNAME" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbCORPID" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbAMTDR" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbAMTCR" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbFCYDR" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:TextBox ID="tbFCYCR" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbFCYEXRATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="tbEXPLAN" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:TextBox ID="tbBLNO" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdORDNO" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboACCID" runat="server" />
    </form>
</body>
</html>
