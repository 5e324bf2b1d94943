<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Companys.aspx.cs" Inherits="CalbeRo.Shipping.Companys" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Companys</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="button" value="Add" onclick="window.open('CompanysEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="if (document.getElementById('hid_id').value) window.open('CompanysEdit.aspx?handle=edit&amp;id=' + encodeURIComponent(document.getElementById('hid_id').value))" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>CODENAME</th><th>NAME</th><th>FULLNAME</th><th>OFFICEPHONE</th><th>FAX</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "CompanysGridSource.aspx?handle=list&cur_page=1&show_page=100", "hid_id");
    </script>
</body>
</html>
