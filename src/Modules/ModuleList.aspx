<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ModuleList.aspx.cs" Inherits="CalbeRo.Modules.ModuleList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ModuleList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <label for="txt_url">url</label> <input type="text" id="txt_url" runat="server" />
        <label for="txt_parent">parent</label> <input type="text" id="txt_parent" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <div id="mygrid_container_module" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>MODULEURL</th><th>MODULEICON</th><th>STATE</th><th>SORT</th><th>VIEW</th><th>CREATEUSER</th><th>CREATETIME</th><th>TYPE</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Add" onclick="window.open('Add.aspx')" />
    </form>
    <script type="text/javascript">
        function search() {
            var search = { name: document.getElementById("txt_name").value, url: document.getElementById("txt_url").value, parent: document.getElementById("txt_parent").value };
            Grid.load("grid", "ModuleGridSource.aspx?handle=list&search=" + encodeURIComponent(JSON.stringify(search)), "hid_id");
        }
        search();
    </script>
</body>
</html>
