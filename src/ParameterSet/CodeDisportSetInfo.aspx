<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeDisportSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeDisportSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeDisportSetInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboCOUNTRY").value = document.getElementById("comboCOUNTRY").value;
            document.getElementById("hd_comboCHAU").value = document.getElementById("comboCHAU").value;
            document.getElementById("hd_comboLANEGID").value = document.getElementById("comboLANEGID").value;
            document.getElementById("hd_comboLANE").value = document.getElementById("comboLANE").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboCHAU() {
            document.getElementById("comboCHAU").value = document.getElementById("hd_comboCHAU").value;
            Combo.offer("comboCHAU", "../FeeCodes/CodeCountrySetAdapter.aspx?type=chau");
        }
        function initComboCOUNTRY() {
            document.getElementById("comboCOUNTRY").value = document.getElementById("hd_comboCOUNTRY").value;
            Combo.offer("comboCOUNTRY", "../FeeCodes/CodeCountrySetAdapter.aspx?type=guo");
        }
        function initComboLANEGID() {
            document.getElementById("comboLANEGID").value = document.getElementById("hd_comboLANEGID").value;
        }
        // the list that opened this form shows the saved or deleted row
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibEnter" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbPORT">PORT</label> <asp:TextBox ID="tbPORT" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCNAME">CNAME</label> <asp:TextBox ID="tbCNAME" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPORTTYPE">PORTTYPE</label> <asp:DropDownList ID="ddlPORTTYPE" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">基本港</asp:ListItem><asp:ListItem Value="2">非基本港</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCOUNTRY">COUNTRY</label> <select id="ddlCOUNTRY" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbCOUNTRYID">COUNTRYID</label> <asp:TextBox ID="tbCOUNTRYID" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCHAU">CHAU</label> <select id="ddlCHAU" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlLANEGID">LANEGID</label> <select id="ddlLANEGID" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <label for="tbEDICODE">EDICODE</label> <asp:TextBox ID="tbEDICODE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbEXPLAIN">EXPLAIN</label> <asp:TextBox ID="tbEXPLAIN" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <label for="comboCOUNTRY">COUNTRY</label> <input type="text" id="comboCOUNTRY" />
        <input type="hidden" id="hd_comboCOUNTRY" runat="server" />
        <label for="comboCHAU">CHAU</label> <input type="text" id="comboCHAU" />
        <input type="hidden" id="hd_comboCHAU" runat="server" />
        <label for="comboLANEGID">LANEGID</label> <input type="text" id="comboLANEGID" />
        <input type="hidden" id="hd_comboLANEGID" runat="server" />
        <label for="comboLANE">LANE</label> <input type="text" id="comboLANE" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
