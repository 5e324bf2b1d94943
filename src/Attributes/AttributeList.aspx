<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_attributelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <table id="grid" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>TYPENAME</th><th>DEFAULTVALUE</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <label for="total">Total</label> <span id="total"></span>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Add" onclick="window.open('AttributeEdit.aspx')" />
        <input type="button" value="Edit" onclick="window.open('AttributeEdit.aspx?id=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Delete" onclick="del()" />
    </form>
    <script type="text/javascript">
        function load() {
            Grid.load("grid", "AttributeGridSource.aspx?handle=attrlist", "hid_id");
            total("AttributeGridSource.aspx?handle=attrlistpage");
        }
        // the rows' total (the grid source's page count)
        function total(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            document.getElementById("total").textContent = req.responseText.split(/<!DOCTYPE/i)[0].replace(/^\s+|\s+$/g, "");
        }
        function del() {
            var req = new XMLHttpRequest();
            req.open("GET", "AttributeGridSource.aspx?handle=deleteattr&attrid=" + document.getElementById("hid_id").value, false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
