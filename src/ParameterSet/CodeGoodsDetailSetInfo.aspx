<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsDetailSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsDetailSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsDetailSetInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboGOODSNAME").value = document.getElementById("comboGOODSNAME").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboGOODSNAME() {
            document.getElementById("comboGOODSNAME").value = document.getElementById("hd_comboGOODSNAME").value;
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
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="tbGOODSDETAILNAME">GOODSDETAILNAME</label> <asp:TextBox ID="tbGOODSDETAILNAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <label for="comboGOODSNAME">GOODSNAME</label> <input type="text" id="comboGOODSNAME" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
