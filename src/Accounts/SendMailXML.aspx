<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SendMailXML.aspx.cs" Inherits="CalbeRo.Accounts.SendMailXML" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SendMailXML</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Save" onclick="save()" />
        <label for="tbMAILSERVE">MAILSERVE</label> <asp:TextBox ID="tbMAILSERVE" runat="server" />
        <label for="tbSENDER">SENDER</label> <asp:TextBox ID="tbSENDER" runat="server" />
        <label for="tbPASSWORD">PASSWORD</label> <asp:TextBox ID="tbPASSWORD" runat="server" />
        <label for="tbTITLEAUDIT">TITLEAUDIT</label> <asp:TextBox ID="tbTITLEAUDIT" runat="server" />
        <label for="tbREMARKAUDIT">REMARKAUDIT</label> <asp:TextBox ID="tbREMARKAUDIT" runat="server" />
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdPASSWORD" runat="server" />
    </form>
    <script type="text/javascript">
        // Saves the mail settings: the code-behind writes them when hdExport is set, the password from hdPASSWORD.
        function save() {
            document.getElementById("hdPASSWORD").value = document.getElementById("tbPASSWORD").value;
            document.getElementById("hdExport").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
