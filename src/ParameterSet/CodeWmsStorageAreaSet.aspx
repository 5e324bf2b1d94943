<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeWmsStorageAreaSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeWmsStorageAreaSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeWmsStorageAreaSet</title>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hd_comboSTORAGENAME").value = document.getElementById("comboSTORAGENAME").value;
            return true;
        }
        function initComboSTORAGENAME() {
            document.getElementById("comboSTORAGENAME").value = document.getElementById("hd_comboSTORAGENAME").value;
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
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbAREACODE">AREACODE</label> <asp:TextBox ID="tbAREACODE" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbAREANAME">AREANAME</label> <asp:TextBox ID="tbAREANAME" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbACREAGE">ACREAGE</label> <asp:TextBox ID="tbACREAGE" runat="server" />
        <asp:CheckBox ID="cbISENABLE" runat="server" Text="ISENABLE" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <label for="comboSTORAGENAME">STORAGENAME</label> <input type="text" id="comboSTORAGENAME" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClientClick="return enter();" OnClick="ibEnter_Click" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
    </form>
</body>
</html>
