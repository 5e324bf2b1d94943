<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeVesselSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeVesselSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeVesselSetInfo</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboCARRIER").value = document.getElementById("comboCARRIER").value;
            document.getElementById("hdEnter").value = "1";
            return true;
        }
        function initComboCARRIER() {
            document.getElementById("comboCARRIER").value = document.getElementById("hd_comboCARRIER").value;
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
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbVESSEL">VESSEL</label> <asp:TextBox ID="tbVESSEL" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCNAME">CNAME</label> <asp:TextBox ID="tbCNAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbEDICODE">EDICODE</label> <asp:TextBox ID="tbEDICODE" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <label for="comboCARRIER">CARRIER</label> <input type="text" id="comboCARRIER" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" AlternateText="Enter" />
    </form>
</body>
</html>
