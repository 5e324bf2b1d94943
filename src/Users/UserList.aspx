<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserList.aspx.cs" Inherits="CalbeRo.Users.UserList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_user" runat="server"></div>
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>CODENAME</th><th>SHOWNAME</th><th>COMPANY</th><th>DEPTNAME</th><th>OFFICEPHONE</th><th>FAX</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Edit" onclick="window.open('edit.aspx?handle=edit&id=' + document.getElementById('hid_id').value)" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
    </form>
    <script type="text/javascript">
        Grid.load("grid", "UserGridSource.aspx?handle=list", "hid_id");
    </script>
</body>
</html>
