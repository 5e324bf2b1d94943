<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientVisitInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientVisitInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientVisitInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
        <input type="button" id="btFaq" runat="server" />
        <input type="button" id="btQuotation" runat="server" />
        <select id="ddlSHORTNAME" runat="server"></select>
        <select id="ddlCONTACTNAME" runat="server"></select>
        <select id="ddlSALE" runat="server"></select>
        <asp:DropDownList ID="ddlVISITWAY" runat="server" />
        <asp:TextBox ID="tbVISITDATE" runat="server" />
        <asp:TextBox ID="tbVISITCONTENT" runat="server" />
        <asp:DropDownList ID="ddlNEXTACTION" runat="server" />
        <asp:TextBox ID="tbNEXTDATE" runat="server" />
        <asp:TextBox ID="tbNEXTCONTENT" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdLINKID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdISLINKID" runat="server" />
        <input type="hidden" id="hd_comboSHORTNAME" runat="server" />
        <input type="hidden" id="hd_comboCONTACTNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
    </form>
</body>
</html>
