<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsSetInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboGoodsTypeName").value = document.getElementById("comboGoodsTypeName").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboGoodsTypeName() {
            document.getElementById("comboGoodsTypeName").value = document.getElementById("hd_comboGoodsTypeName").value;
            Combo.offer("comboGoodsTypeName", "../FeeCodes/TcoodeGoodsTypeAdapter.aspx");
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
        <asp:CheckBox ID="cbISSTOP" runat="server" Text="ISSTOP" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlGoodsType">GoodsType</label> <select id="ddlGoodsType" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbGOODCODE">GOODCODE</label> <asp:TextBox ID="tbGOODCODE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbGOODNAME">GOODNAME</label> <asp:TextBox ID="tbGOODNAME" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbARRATE">ARRATE</label> <asp:TextBox ID="tbARRATE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbAPRATE">APRATE</label> <asp:TextBox ID="tbAPRATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbAROUTRATE">AROUTRATE</label> <asp:TextBox ID="tbAROUTRATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbAPOUTRATE">APOUTRATE</label> <asp:TextBox ID="tbAPOUTRATE" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbDESCRIP">DESCRIP</label> <asp:TextBox ID="tbDESCRIP" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <label for="comboGoodsTypeName">GoodsTypeName</label> <input type="text" id="comboGoodsTypeName" />
        <input type="hidden" id="hd_comboGoodsTypeName" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
