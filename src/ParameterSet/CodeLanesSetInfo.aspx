<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeLanesSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeLanesSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeLanesSetInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdLANE").value = document.getElementById("tbLANE").value;
            document.getElementById("hdEnter").value = "1";
            return true;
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
        <asp:Label ID="Label6" runat="server" />
        <label for="tbLANEID">LANEID</label> <asp:TextBox ID="tbLANEID" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbLANE">LANE</label> <asp:TextBox ID="tbLANE" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbLANEEN">LANEEN</label> <asp:TextBox ID="tbLANEEN" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbEDICODE">EDICODE</label> <asp:TextBox ID="tbEDICODE" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdLANE" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
