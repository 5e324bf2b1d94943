<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanyTree.aspx.cs" Inherits="CalbeRo.WorkFlow.CompanyTree" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanyTree</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_company">company</label> <select id="sel_company" runat="server" onchange="choose()"></select>
        <input type="hidden" id="h_companyid" runat="server" />
        <input type="hidden" id="h_companyname" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
    </form>
    <script type="text/javascript">
        // the companies (the grid source's company tree) as the choices; the chosen one into the workflow's form
        var req = new XMLHttpRequest();
        req.open("GET", "WorkFlowGridSource.aspx?handle=companytree", false);
        req.send(null);
        var text = req.responseText, cut = text.search(/<!DOCTYPE/i), sel = document.getElementById("sel_company");
        var tree = new Function("return (" + (cut >= 0 ? text.substring(0, cut) : text) + ");")(), shown = sel.value;
        while (sel.options.length) sel.remove(0);
        sel.options.add(new Option("", ""));
        for (var i = 0; tree.item && i < tree.item.length; i++) sel.options.add(new Option(tree.item[i].text, tree.item[i].id));
        sel.value = shown;
        function choose() {
            document.getElementById("h_companyid").value = sel.value;
            document.getElementById("h_companyname").value = sel.options[sel.selectedIndex].text;
            if (window.opener && window.opener.document.getElementById("h_compid")) {
                window.opener.document.getElementById("h_compid").value = sel.value;
                window.opener.document.getElementById("txt_company").value = sel.options[sel.selectedIndex].text;
                window.close();
            }
        }
    </script>
</body>
</html>
