<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCountrySet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCountrySet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCountrySet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbCOUNTRY">COUNTRY</label> <asp:TextBox ID="tbCOUNTRY" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th>COUNTRYID</th><th>COUNTRY</th><th>CAPITAL</th><th>CHAU</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" Text="Delete" OnClick="btDel_Click" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "CodeCountrySetGridSource.aspx?handle=list&COUNTRY=" + escape(document.getElementById("tbCOUNTRY").value), "hid_id");
        }
        search();
    </script>
</body>
</html>
