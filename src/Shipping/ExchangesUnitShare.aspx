<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitShare.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitShare" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitShare</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvUserTree" runat="server"></div>
        <div id="mygrid_container_user" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_checkvalue" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <label for="company">COMPANY</label> <select id="company"></select> <input type="button" value="Share" onclick="share()" />
        <table id="grid" border="1"><thead><tr><th></th><th>SHORTNAME</th><th>COMPANY</th><th>ISMASTER</th><th>ISSHARE</th><th>CREATEUSER</th><th>CREATETIME</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the companies (the grid source's company tree) to share the partner with, and the companies it is shared with
        var client = document.getElementById("hdGid").value;
        function load() { Grid.load("grid", "ExchangesUnitShareGridSource.aspx?handle=userlist&id=" + encodeURIComponent(client)); }
        var req = new XMLHttpRequest();
        req.open("GET", "ExchangesUnitShareGridSource.aspx?handle=comptree&_=" + new Date().getTime(), false);
        req.send(null);
        var text = req.responseText, tree = new Function("return (" + text.substring(0, text.search(/<!DOCTYPE/i)) + ");")();
        for (var i = 0; tree.item && i < tree.item.length; i++) document.getElementById("company").options.add(new Option(tree.item[i].text, tree.item[i].id.split("#")[0]));
        // the companies it is already shared with (iscompanyid: "companyid#comp,...") are marked in the list
        function marks() {
            var ask = new XMLHttpRequest(), options = document.getElementById("company").options;
            ask.open("GET", "ExchangesUnitShareGridSource.aspx?handle=iscompanyid&clientid=" + encodeURIComponent(client) + "&_=" + new Date().getTime(), false);
            ask.send(null);
            var shared = "," + ask.responseText.split("<")[0] + ",";
            for (var i = 0; i < options.length; i++) options[i].text = options[i].text.replace(/ \(shared\)$/, "") + (shared.indexOf("," + options[i].value + "#comp,") >= 0 ? " (shared)" : "");
        }
        marks();
        function share() {
            if (document.getElementById("hdEnabled").value == "false") return;
            var save = new XMLHttpRequest();
            save.open("GET", "ExchangesUnitShareGridSource.aspx?handle=save&clientid=" + encodeURIComponent(client) + "&companyid=" + encodeURIComponent(document.getElementById("company").value), false);
            save.send(null);
            load();
            marks();
        }
        load();
    </script>
</body>
</html>
