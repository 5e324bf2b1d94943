<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmProxyMailInfo.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmProxyMailInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmProxyMailInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the list that opened this form shows the saved, published or deleted notice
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
        <asp:Button ID="btISISSUE" runat="server" OnClick="btISISSUE_Click" Text="ISISSUE" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <label for="tbCONTENTS">CONTENTS</label> <asp:TextBox ID="tbCONTENTS" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
    </form>
</body>
</html>
