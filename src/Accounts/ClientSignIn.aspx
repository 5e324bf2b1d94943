<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientSignIn.aspx.cs" Inherits="CalbeRo.Accounts.ClientSignIn" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientSignIn</title>
    <script type="text/javascript">
        // After a client's registration is kept: back to the clients' login (LoginEB reads info_client's LOGINNAME).
        function getlbClien() { location.href = "../LoginEB.aspx"; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="tbLOGINNAME">LOGINNAME</label> <asp:TextBox ID="tbLOGINNAME" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbLOGINPASSWORD">LOGINPASSWORD</label> <asp:TextBox ID="tbLOGINPASSWORD" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbLPWACK">LPWACK</label> <asp:TextBox ID="tbLPWACK" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="tbEMAIL">EMAIL</label> <asp:TextBox ID="tbEMAIL" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbTEL1">TEL1</label> <asp:TextBox ID="tbTEL1" runat="server" />
        <label for="tbTEL2">TEL2</label> <asp:TextBox ID="tbTEL2" runat="server" />
        <label for="tbTEL">TEL</label> <asp:TextBox ID="tbTEL" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbADDR">ADDR</label> <asp:TextBox ID="tbADDR" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbMSN">MSN</label> <asp:TextBox ID="tbMSN" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbQQ">QQ</label> <asp:TextBox ID="tbQQ" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbSALE">SALE</label> <asp:TextBox ID="tbSALE" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
        <input type="hidden" id="hdCLIENTGID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdDESCRIPTION" runat="server" />
        <input type="hidden" id="hdLOGINNAME" runat="server" />
        <input type="hidden" id="hdEMAIL" runat="server" />
        <input type="button" value="Register" onclick="enter()" />
        <asp:LinkButton ID="btLogin" runat="server" OnClick="btLogin_Click" Text="Login" />
    </form>
    <script type="text/javascript">
        function enter() {
            if (document.getElementById("tbLOGINPASSWORD").value !== document.getElementById("tbLPWACK").value) {
                alert("两次输入的密码不一致");
                return;
            }
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
