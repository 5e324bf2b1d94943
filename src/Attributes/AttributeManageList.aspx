<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeManageList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeManageList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeManageList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <table id="grid" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <label for="total">Total</label> <span id="total"></span>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Add" onclick="window.open('AttributeTypeEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="window.open('AttributeTypeEdit.aspx?handle=edit&id=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Refresh" onclick="load()" />
    </form>
    <script type="text/javascript">
        function load() {
            Grid.load("grid", "AttributeGridSource.aspx?handle=attrtype", "hid_id");
            total("AttributeGridSource.aspx?handle=attrtypepage");
        }
        // the rows' total (the grid source's page count)
        function total(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            document.getElementById("total").textContent = req.responseText.split(/<!DOCTYPE/i)[0].replace(/^\s+|\s+$/g, "");
        }
        load();
    </script>
</body>
</html>
