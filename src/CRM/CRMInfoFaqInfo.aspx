<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMInfoFaqInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMInfoFaqInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMInfoFaqInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibFresh" runat="server" OnClick="ibFresh_Click" />
        <input type="button" id="imgAdd" runat="server" />
        <input type="button" id="btCopy" runat="server" />
        <asp:Panel ID="Panel2" runat="server"></asp:Panel>
        <asp:Label ID="Label5" runat="server" />
        <select id="ddlSHORTNAME" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <asp:DropDownList ID="ddlPROBLEMTYPE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbCNTRTOTAL" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbGOODSNAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbKGS" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbPRICE" runat="server" />
        <asp:CheckBox ID="cbISTHROUGH" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <select id="ddlFAQREPLYMAN" runat="server"></select>
        <asp:Panel ID="Panel1" runat="server"></asp:Panel>
        <asp:DataList ID="dlInfoShipper" runat="server">
            <ItemTemplate><%# Eval("ISPROBLEM") %> | <%# Eval("PROBLEMTITLE") %> | <%# Eval("PROBLEMCONTENT") %> | <%# Eval("CREATEUSER") %> | <%# Eval("CREATETIME") %></ItemTemplate>
        </asp:DataList>
        <asp:Panel ID="Panel3" runat="server"></asp:Panel>
        <asp:TextBox ID="tbPROBLEMCONTENT" runat="server" />
        <input type="button" id="tbEnter" runat="server" />
        <input type="hidden" id="hd_CREATEUSER" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdLINKID" runat="server" />
        <input type="hidden" id="hdISLINKID" runat="server" />
        <input type="hidden" id="hd_comboSHORTNAME" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboFAQREPLYMAN" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
    </form>
</body>
</html>
