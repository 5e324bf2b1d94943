<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoBusinessAdding.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoBusinessAdding" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoBusinessAdding</title>
    <script type="text/javascript">
        // The kinds of letter a business may add; the choice goes into hd_comboAdd.
        function initComboAdd() {
            var list = document.getElementById("ddlAdd"), kinds = ["入货通知", "更改通知", "电放保函", "派车通知"];
            for (var i = 0; i < kinds.length; i++) list.options.add(new Option(kinds[i], kinds[i]));
            list.onchange = function () { document.getElementById("hd_comboAdd").value = list.value; };
            document.getElementById("hd_comboAdd").value = list.value;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlAdd">Add</label> <select id="ddlAdd" runat="server"></select>
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" Text="Enter" />
        <input type="hidden" id="hd_comboAdd" runat="server" />
    </form>
</body>
</html>
