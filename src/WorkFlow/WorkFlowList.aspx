<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkFlowList.aspx.cs" Inherits="CalbeRo.WorkFlow.WorkFlowList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WorkFlowList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_workflow" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>MODULE</th><th>STEP</th><th>CREATEUSER</th><th>CREATETIME</th><th>STATE</th><th>SORT</th><th>ISDELETE</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Add" onclick="window.open('Edit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="window.open('Edit.aspx?handle=edit&flowid=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Steps" onclick="window.open('StepEdit.aspx?flowid=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Delete" onclick="del()" />
    </form>
    <script type="text/javascript">
        function load() { Grid.load("grid", "WorkFlowGridSource.aspx?handle=workflowlist", "hid_id"); }
        function del() {
            var req = new XMLHttpRequest();
            req.open("GET", "WorkFlowGridSource.aspx?handle=delete&flowid=" + document.getElementById("hid_id").value, false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
