<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleSearch.aspx.cs" Inherits="CalbeRo.Search.MultipleSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleSearch</title>
</head>
<body>
    <form id="form1" runat="server">
        <select id="sel_option1" runat="server"></select>
        <select id="sel_name1" runat="server"></select>
        <select id="sel_equal1" runat="server"></select>
        <input type="text" id="txt_value1" runat="server" />
        <select id="sel_option2" runat="server"></select>
        <select id="sel_name2" runat="server"></select>
        <select id="sel_equal2" runat="server"></select>
        <input type="text" id="txt_value2" runat="server" />
        <select id="sel_option3" runat="server"></select>
        <select id="sel_name3" runat="server"></select>
        <select id="sel_equal3" runat="server"></select>
        <input type="text" id="txt_value3" runat="server" />
        <select id="sel_option4" runat="server"></select>
        <select id="sel_name4" runat="server"></select>
        <select id="sel_equal4" runat="server"></select>
        <input type="text" id="txt_value4" runat="server" />
        <select id="sel_option5" runat="server"></select>
        <select id="sel_name5" runat="server"></select>
        <select id="sel_equal5" runat="server"></select>
        <input type="text" id="txt_value5" runat="server" />
        <select id="sel_option6" runat="server"></select>
        <select id="sel_name6" runat="server"></select>
        <select id="sel_equal6" runat="server"></select>
        <input type="text" id="txt_value6" runat="server" />
        <input type="button" id="btn_search" runat="server" />
        <input type="button" id="btn_cancel" runat="server" />
        <input type="button" id="btn_initsearch" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_opentype" runat="server" />
    </form>
</body>
</html>
