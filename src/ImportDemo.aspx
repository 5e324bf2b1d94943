<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportDemo.aspx.cs" Inherits="CalbeRo.ImportDemo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportDemo</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="import_file">import_file</label> <input type="file" id="import_file" runat="server" />
        <asp:Button ID="btn_import" runat="server" OnClick="btn_import_Click" Text="import" />
        <asp:Button ID="btn_in" runat="server" OnClick="btn_in_Click" Text="in" />
        <div id="dvResult" runat="server"></div>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" />
    </form>
</body>
</html>
