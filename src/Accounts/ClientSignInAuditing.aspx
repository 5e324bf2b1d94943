<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientSignInAuditing.aspx.cs" Inherits="CalbeRo.Accounts.ClientSignInAuditing" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientSignInAuditing</title>
    <script type="text/javascript">
        // Called by the code-behind inside the form, so defined ahead of it.
        function initComboSALE() {
            var sale = document.getElementById("ddlSALE"), value = document.getElementById("hd_comboSALE").value;
            if (value !== "" && sale.options.length === 0) sale.options.add(new Option(value, value));
            sale.value = value;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbSHORTNAME">SHORTNAME</label> <asp:TextBox ID="tbSHORTNAME" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdSHORTNAME" runat="server" />
        <input type="hidden" id="hdCODENAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hdSender" runat="server" />
        <input type="hidden" id="hdPassWord" runat="server" />
        <input type="hidden" id="hdMailServe" runat="server" />
        <input type="hidden" id="hdTITLEAUDIT" runat="server" />
        <input type="hidden" id="hdREMARKAUDIT" runat="server" />
        <asp:LinkButton ID="btLogin" runat="server" OnClick="btLogin_Click" Text="Audit" OnClientClick="document.getElementById('hd_comboSALE').value = document.getElementById('ddlSALE').value || document.getElementById('hd_comboSALE').value;" />
    </form>
    <script type="text/javascript">
    </script>
</body>
</html>
