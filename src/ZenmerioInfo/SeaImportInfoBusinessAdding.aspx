<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoBusinessAdding.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoBusinessAdding" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoBusinessAdding</title>
    <script type="text/javascript">
        // The kinds of letter that have a form; the choice goes into hd_comboAdd, and Enter opens its
        // form for the business (id) that the letters page asked for, as SeaExportInfoBusiness's letter() does.
        var pages = { "入货通知": "../Shipping/SeaExportInfoBusinessIntoGoods.aspx", "电放保函": "../Shipping/SeaExportInfoBusinessSur.aspx", "派车通知": "../Shipping/SeaExportInfoBusinessTruck.aspx" };
        function initComboAdd() {
            var list = document.getElementById("ddlAdd");
            for (var kind in pages) list.options.add(new Option(kind, kind));
            list.onchange = function () { document.getElementById("hd_comboAdd").value = list.value; };
            document.getElementById("hd_comboAdd").value = list.value;
        }
        function enter() {
            var id = (location.search.match(/[?&]id=([^&]*)/) || [])[1] || "";
            location.href = pages[document.getElementById("ddlAdd").value] + "?handle=add&id=" + id;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlAdd">Add</label> <select id="ddlAdd" runat="server"></select>
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" Text="Enter" OnClientClick="enter(); return false;" />
        <input type="hidden" id="hd_comboAdd" runat="server" />
    </form>
</body>
</html>
