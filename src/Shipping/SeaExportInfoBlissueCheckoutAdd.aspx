<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueCheckoutAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueCheckoutAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueCheckoutAdd</title>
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
        // the express company (typed, as its combo's field) and number go back to the checkout list, which checks the chosen bills out
        var corp = document.getElementById("hd_comboEXPRESS");
        corp.type = "text";
        corp.title = "EXPRESSCORP";
        document.getElementById("ddlEXPRESSCORP").style.display = "none";
        document.getElementById("ddlEXPRESSCORP").parentNode.insertBefore(corp, document.getElementById("ddlEXPRESSCORP"));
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
