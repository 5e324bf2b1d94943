<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueCheckoutAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueCheckoutAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueCheckoutAdd</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the express company, by name, from the trading partners that are express companies, where the page has its select
        function initComboEXPRESS() {
            var sel = document.getElementById("ddlEXPRESSCORP");
            sel.parentNode.insertBefore(document.getElementById("hd_comboEXPRESS"), sel);
            sel.style.display = "none";
            document.querySelector("label[for=ddlEXPRESSCORP]").style.display = "none";
            Combo.name("EXPRESS", "../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISEXPRESS");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlEXPRESSCORP">EXPRESSCORP</label> <select id="ddlEXPRESSCORP" runat="server"></select>
        <asp:Label ID="Label2" runat="server" />
        <label for="tbEXPRESSNO">EXPRESSNO</label> <asp:TextBox ID="tbEXPRESSNO" runat="server" />
        <input type="hidden" id="hd_comboEXPRESS" runat="server" />
        <asp:Button ID="btnEnter" runat="server" Text="Enter" OnClientClick="return enter();" />
    </form>
    <script type="text/javascript">
        // the express company (its combo's field) and number go back to the checkout list, which checks the chosen bills out
        var corp = document.getElementById("hd_comboEXPRESS");
        function enter() {
            var list = window.opener.document;
            list.getElementById("hdEXPRESSCORP").value = corp.value;
            list.getElementById("hdEXPRESSNO").value = document.getElementById("tbEXPRESSNO").value;
            list.getElementById("btAdd").click();
            window.close();
            return false;
        }
    </script>
</body>
</html>
