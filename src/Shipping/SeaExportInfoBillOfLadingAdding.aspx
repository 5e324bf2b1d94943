<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingAdding.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingAdding" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingAdding</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="RadioButtonList1">RadioButtonList1</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value="0" Selected="True">主单</asp:ListItem><asp:ListItem Value="1">分单</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlAdd">Add</label> <select id="ddlAdd" runat="server"></select>
        <input type="hidden" id="hd_comboAdd" runat="server" />
        <asp:Button ID="btnEnter" runat="server" Text="Enter" OnClientClick="enter(); return false;" />
    <script type="text/javascript">
        // the bill's kind (0 主单, 1 分单) and template chosen here open the bill of lading's form for the
        // business (id) it was asked for from: SeaExportInfoBillOfLadingAdd.aspx?handle=&id=&BILLTYPE=&TEMPLATE=&strIS=
        var query = {};
        location.search.substring(1).replace(/([^&=]+)=([^&]*)/g, function (all, k, v) { query[k] = decodeURIComponent(v.replace(/\+/g, " ")); });
        function initComboAdd() {
            var req = new XMLHttpRequest(), select = document.getElementById("ddlAdd");
            req.open("GET", "../FeeCodes/TCodeTemplateAdapter.aspx?mask=1", false);
            req.send(null);
            select.innerHTML = req.responseText.replace(/^[\s\S]*?<complete[^>]*>|<\/complete>[\s\S]*$/g, "");
            select.value = document.getElementById("hd_comboAdd").value;
        }
        function enter() {
            var type = document.querySelector("input[name='RadioButtonList1']:checked");
            location.href = "SeaExportInfoBillOfLadingAdd.aspx?handle=" + encodeURIComponent(query.handle || "add") + "&id=" + encodeURIComponent(query.id || "")
                + "&BILLTYPE=" + (type ? type.value : "0") + "&TEMPLATE=" + encodeURIComponent(document.getElementById("ddlAdd").value) + "&strIS=true"
                + (query.asid ? "&asid=" + encodeURIComponent(query.asid) : "");
        }
    </script>
    </form>
</body>
</html>
