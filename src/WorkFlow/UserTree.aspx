<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserTree.aspx.cs" Inherits="CalbeRo.WorkFlow.UserTree" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserTree</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_auditor">auditor</label> <select id="sel_auditor" runat="server"></select>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="button" value="OK" onclick="ok()" />
    </form>
    <script type="text/javascript">
        // the users of the company/department tree into the auditor list
        var req = new XMLHttpRequest();
        req.open("GET", "WorkFlowGridSource.aspx?handle=usertree", true);
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            var sel = document.getElementById("sel_auditor"), text = req.responseText, cut = text.search(/<!DOCTYPE/i);
            (function walk(node) {
                if (/#user$/.test(node.id)) sel.options.add(new Option(node.text, node.id.replace("#user", "")));
                for (var i = 0; node.item && i < node.item.length; i++) walk(node.item[i]);
            })(new Function("return (" + (cut >= 0 ? text.substring(0, cut) : text) + ");")());
        };
        req.send(null);
        function ok() {
            var r = new XMLHttpRequest();
            r.open("GET", "WorkFlowGridSource.aspx?handle=updateauditor&auditor=" + document.getElementById("sel_auditor").value
                + "&stepid=" + document.getElementById("h_step").value + "&flowid=" + document.getElementById("h_workflow").value, false);
            r.send(null);
            window.close();
        }
    </script>
</body>
</html>
