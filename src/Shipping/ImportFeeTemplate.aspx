<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFeeTemplate.aspx.cs" Inherits="CalbeRo.Shipping.ImportFeeTemplate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFeeTemplate</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add" onclick="window.open('../ParameterSet/CodeFeeTemplateSetEdit.aspx?handle=add')" />
        <div id="mygrid_container_feetemplate" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="feetemplate" border="1"><thead><tr><th>checked</th><th>OPTYPE</th><th>FEETYPE</th><th>NAME</th><th>DESCRIPTION</th><th>CREATEUSER</th></tr></thead><tbody></tbody></table>
        <table id="fee" border="1"><thead><tr><th>checked</th><th>FEENAME</th><th>CLIENT</th><th>UNIT</th><th>UNITPRICE</th><th>CURRENCY</th></tr></thead><tbody></tbody></table>
        <input type="button" id="btn_import" runat="server" value="import" onclick="importFees()" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" onclick="window.close()" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postcachename" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
    </form>
    <script type="text/javascript">
        // the fee templates of the fee kind asked for (h_type), a template (or some of its fees) ticked into the session
        // cache (h_cachename) that the fee screen imports from
        var v = function (id) { return document.getElementById(id).value; }, source = "../ParameterSet/FeeTemplateGridSource.aspx?type=" + encodeURIComponent(v("h_type"));
        if (!v("h_cachename")) document.getElementById("h_cachename").value = "feetemplate" + new Date().getTime();
        function call(query) { var req = new XMLHttpRequest(); req.open("GET", source + "&cachename=" + encodeURIComponent(v("h_cachename")) + query + "&_=" + new Date().getTime(), false); req.send(null); return req.responseText; }
        function search() {
            var name = v("tbNAME").replace(/[",:{}\[\]]/g, "");
            Grid.fill("feetemplate", Grid.parse(call("&handle=poptemplate&cur_page=1&show_page=100" + (name ? "&search=" + encodeURIComponent('{"name":"' + name + '"}') : ""))), "h_templateid");
            var rows = document.querySelectorAll("#feetemplate tbody tr");
            for (var i = 0; i < rows.length; i++) rows[i].ondblclick = function () { call("&handle=checktemplate&op=" + (this.cells[0].textContent == "1" ? "uncheck" : "check") + "&id=" + encodeURIComponent(this.getAttribute("data-id"))); search(); };
            document.getElementById("feetemplate").onclick = function () { setTimeout(fees, 0); };
        }
        function fees() {
            Grid.fill("fee", Grid.parse(call("&handle=popfee&cur_page=1&show_page=100&id=" + encodeURIComponent(v("h_templateid")))), null);
            var rows = document.querySelectorAll("#fee tbody tr");
            for (var i = 0; i < rows.length; i++) rows[i].ondblclick = function () { call("&handle=checkfee&op=" + (this.cells[0].textContent == "1" ? "uncheck" : "check") + "&detailid=" + encodeURIComponent(this.getAttribute("data-id"))); fees(); };
        }
        function importFees() {
            if (call("&handle=importfee").charAt(0) != "1") { alert("没有选择有效模板费用"); return; }
            document.getElementById("h_post").value = v("h_cachename");
            if (window.opener && !window.opener.closed) window.opener.location.reload();
            window.close();
        }
        search();
    </script>
</body>
</html>
