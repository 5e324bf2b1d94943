<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeCompanyList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeCompanyList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeCompanyList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_attrlist" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_checkvalue" runat="server" />
        <label for="txt_compid">company</label> <input type="text" id="txt_compid" value="C0000000-0000-0000-0000-000000000001" />
        <input type="button" value="Search" onclick="load()" />
        <table id="grid" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>VALUE</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <label for="total">Total</label> <span id="total"></span>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Add" onclick="window.open('AttributeCompanyEdit.aspx?handle=add&checkcompid=' + document.getElementById('h_compid').value)" />
        <input type="button" value="Edit" onclick="window.open('AttributeCompanyEdit.aspx?handle=edit&checkcompid=' + document.getElementById('h_compid').value + '&id=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Delete" onclick="del()" />
    </form>
    <script type="text/javascript">
        function load() {
            document.getElementById("h_compid").value = document.getElementById("txt_compid").value;
            Grid.load("grid", "AttributeGridSource.aspx?handle=compattrlist&checkcompid=" + document.getElementById("h_compid").value, "hid_id");
            total("AttributeGridSource.aspx?handle=compattrlistpage&checkcompid=" + document.getElementById("h_compid").value);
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
            req.open("GET", "AttributeGridSource.aspx?handle=deletecompattr&compattrid=" + document.getElementById("hid_id").value, false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
