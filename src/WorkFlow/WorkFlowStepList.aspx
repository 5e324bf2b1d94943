<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkFlowStepList.aspx.cs" Inherits="CalbeRo.WorkFlow.WorkFlowStepList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WorkFlowStepList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <table id="grid" border="1"><thead><tr><th></th><th>STEPNO</th><th>NAME</th><th>DESCRIPTION</th><th>CONDITION</th><th>AUDITOR</th><th>ISMUST</th><th>ISLAST</th><th>ISPARALLEL</th><th>ISDEPARTMENT</th><th>DEPTNAME</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Auditor" onclick="window.open('UserTree.aspx?stepid=' + document.getElementById('hid_id').value)" />
        <input type="button" value="Delete step" onclick="deleteStep()" />
    </form>
    <script type="text/javascript">
        function load() {
            Grid.load("grid", "WorkFlowGridSource.aspx?handle=steplist&flowid=" + (location.search.match(/flowid=([^&]*)/) || ["", ""])[1], "hid_id");
        }
        // a step that a running workflow uses stays (the grid source answers -2)
        function deleteStep() {
            var req = new XMLHttpRequest();
            req.open("GET", "WorkFlowGridSource.aspx?handle=deleteStep&stepid=" + encodeURIComponent(document.getElementById("hid_id").value), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
