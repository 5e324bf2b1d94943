<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMInfoFaqInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMInfoFaqInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMInfoFaqInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the form's combos: the client, the ports and the one who answers
        function getonload2() {
            Combo.initName("SHORTNAME", "CRMClientQuotationListGridSource.aspx?handle=getshortname", "hd_comboSHORTNAME");
            Combo.init("PORTLOAD", "../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTLOAD");
            Combo.init("PORTDISCHARGE", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboPORTDISCHARGE");
            Combo.initName("FAQREPLYMAN", "CRMInfoFaqListGridSource.aspx?handle=getfaqreplyman", "hd_comboFAQREPLYMAN");
        }
        // the question's title, into the reply box
        function copyTitle() {
            document.getElementById("tbPROBLEMCONTENT").value = Grid.text("CRMInfoFaqListGridSource.aspx?handle=copyto&gids=" + document.getElementById("hdGID").value);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="ibEnter" runat="server" alt="Enter" onclick="document.getElementById('btnEnter').click()" />
        <asp:ImageButton ID="ibFresh" runat="server" OnClick="ibFresh_Click" AlternateText="Fresh" />
        <input type="button" id="imgAdd" runat="server" value="Add" onclick="location.href = 'CRMInfoFaqInfo.aspx?handle=add&LINKID=' + document.getElementById('hdLINKID').value" />
        <input type="button" id="btCopy" runat="server" value="Copy" onclick="copyTitle()" />
        <asp:Panel ID="Panel2" runat="server"></asp:Panel>
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlSHORTNAME">SHORTNAME</label> <select id="ddlSHORTNAME" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlPROBLEMTYPE">PROBLEMTYPE</label> <asp:DropDownList ID="ddlPROBLEMTYPE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCNTRTOTAL">CNTRTOTAL</label> <asp:TextBox ID="tbCNTRTOTAL" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbGOODSNAME">GOODSNAME</label> <asp:TextBox ID="tbGOODSNAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbKGS">KGS</label> <asp:TextBox ID="tbKGS" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbPRICE">PRICE</label> <asp:TextBox ID="tbPRICE" runat="server" />
        <asp:CheckBox ID="cbISTHROUGH" runat="server" Text="ISTHROUGH" />
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlFAQREPLYMAN">FAQREPLYMAN</label> <select id="ddlFAQREPLYMAN" runat="server"></select>
        <asp:Panel ID="Panel1" runat="server"></asp:Panel>
        <asp:DataList ID="dlInfoShipper" runat="server">
            <ItemTemplate><%# Eval("ISPROBLEM") %> | <%# Eval("PROBLEMTITLE") %> | <%# Eval("PROBLEMCONTENT") %> | <%# Eval("CREATEUSER") %> | <%# Eval("CREATETIME") %></ItemTemplate>
        </asp:DataList>
        <asp:Panel ID="Panel3" runat="server"></asp:Panel>
        <label for="tbPROBLEMCONTENT">PROBLEMCONTENT</label> <asp:TextBox ID="tbPROBLEMCONTENT" runat="server" />
        <input type="button" id="tbEnter" runat="server" value="Enter" onclick="document.getElementById('btnEnter').click()" />
        <input type="hidden" id="hd_CREATEUSER" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdLINKID" runat="server" />
        <input type="hidden" id="hdISLINKID" runat="server" />
        <input type="hidden" id="hd_comboSHORTNAME" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboFAQREPLYMAN" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" style="display:none" />
    </form>
</body>
</html>
