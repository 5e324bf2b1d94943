<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleSearch.aspx.cs" Inherits="CalbeRo.Search.MultipleSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleSearch</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_option1">option1</label> <select id="sel_option1" runat="server"></select>
        <label for="sel_name1">name1</label> <select id="sel_name1" runat="server"></select>
        <label for="sel_equal1">equal1</label> <select id="sel_equal1" runat="server"></select>
        <label for="txt_value1">value1</label> <input type="text" id="txt_value1" runat="server" />
        <label for="sel_option2">option2</label> <select id="sel_option2" runat="server"></select>
        <label for="sel_name2">name2</label> <select id="sel_name2" runat="server"></select>
        <label for="sel_equal2">equal2</label> <select id="sel_equal2" runat="server"></select>
        <label for="txt_value2">value2</label> <input type="text" id="txt_value2" runat="server" />
        <label for="sel_option3">option3</label> <select id="sel_option3" runat="server"></select>
        <label for="sel_name3">name3</label> <select id="sel_name3" runat="server"></select>
        <label for="sel_equal3">equal3</label> <select id="sel_equal3" runat="server"></select>
        <label for="txt_value3">value3</label> <input type="text" id="txt_value3" runat="server" />
        <label for="sel_option4">option4</label> <select id="sel_option4" runat="server"></select>
        <label for="sel_name4">name4</label> <select id="sel_name4" runat="server"></select>
        <label for="sel_equal4">equal4</label> <select id="sel_equal4" runat="server"></select>
        <label for="txt_value4">value4</label> <input type="text" id="txt_value4" runat="server" />
        <label for="sel_option5">option5</label> <select id="sel_option5" runat="server"></select>
        <label for="sel_name5">name5</label> <select id="sel_name5" runat="server"></select>
        <label for="sel_equal5">equal5</label> <select id="sel_equal5" runat="server"></select>
        <label for="txt_value5">value5</label> <input type="text" id="txt_value5" runat="server" />
        <label for="sel_option6">option6</label> <select id="sel_option6" runat="server"></select>
        <label for="sel_name6">name6</label> <select id="sel_name6" runat="server"></select>
        <label for="sel_equal6">equal6</label> <select id="sel_equal6" runat="server"></select>
        <label for="txt_value6">value6</label> <input type="text" id="txt_value6" runat="server" />
        <input type="button" id="btn_search" runat="server" value="search" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
        <input type="button" id="btn_initsearch" runat="server" value="initsearch" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_opentype" runat="server" />
    </form>
    <script type="text/javascript">
        // the conditions' choices: the sea export bill's columns, the comparisons the chart's source knows
        var columns = [["MBLNO", "str"], ["CUSTOMERNAME", "str"], ["VESSEL", "str"], ["VOYNO", "str"], ["BSDATE", "sdate"], ["TEU", "int"]];
        var equals = ["=", "in", "notin", "null", "notnull", "&lt", "&gt"];
        for (var i = 1; i <= 6; i++) {
            var field = document.getElementById("sel_name" + i), equal = document.getElementById("sel_equal" + i), option = document.getElementById("sel_option" + i);
            field.options.add(new Option("", ""));
            for (var j = 0; j < columns.length; j++) field.options.add(new Option(columns[j][0], columns[j][0]));
            for (var j = 0; j < equals.length; j++) equal.options.add(new Option(equals[j], equals[j]));
            option.options.add(new Option("AND", "1")); option.options.add(new Option("OR", "2"));
        }
        document.getElementById("btn_search").onclick = function () {
            var search = {};
            for (var i = 1; i <= 6; i++) {
                var name = document.getElementById("sel_name" + i).value;
                if (!name) continue;
                if (i > 1) search["option" + i] = document.getElementById("sel_option" + i).value;
                search["search" + i] = name;
                search["equal" + i] = document.getElementById("sel_equal" + i).value;
                for (var j = 0; j < columns.length; j++) if (columns[j][0] === name) search["type" + i] = columns[j][1];
                search["value" + i] = document.getElementById("txt_value" + i).value;
            }
            var cache = document.getElementById("h_searchcache").value || "multiplesearch";
            var req = new XMLHttpRequest();
            req.open("GET", "MultipleSearchService.aspx?handle=cachesearch&searchcachename=" + cache + "&search=" + encodeURIComponent(JSON.stringify(search)), false);
            req.send(null);
            window.open("../Charts/OpSeaeTotalChart.aspx?searchcachename=" + cache);
        };
        document.getElementById("btn_cancel").onclick = function () { window.close(); };
        document.getElementById("btn_initsearch").onclick = function () { document.forms[0].reset(); };
    </script>
</body>
</html>
