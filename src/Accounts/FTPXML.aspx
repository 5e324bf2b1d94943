<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FTPXML.aspx.cs" Inherits="CalbeRo.Accounts.FTPXML" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FTPXML</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Save" onclick="save()" />
        <label for="tbFTPSERVE">FTPSERVE</label> <asp:TextBox ID="tbFTPSERVE" runat="server" />
        <label for="tbSENDER">SENDER</label> <asp:TextBox ID="tbSENDER" runat="server" />
        <label for="tbPASSWORD">PASSWORD</label> <asp:TextBox ID="tbPASSWORD" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdPASSWORD" runat="server" />
    </form>
    <script type="text/javascript">
        // Saves the FTP settings: the code-behind writes them when hdExport is set, the password from hdPASSWORD.
        function save() {
            document.getElementById("hdPASSWORD").value = document.getElementById("tbPASSWORD").value;
            document.getElementById("hdExport").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
