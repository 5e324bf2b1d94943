<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleBussinessReport.aspx.cs" Inherits="CalbeRo.Reports.MultipleBussinessReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleBussinessReport</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_op">op</label> <select id="sel_op" runat="server"></select>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="mygrid_container_report" runat="server"></div>
        <div id="mygrid_container_total" runat="server"></div>
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <span id="count"></span>
        <table id="grid" border="1"><tbody></tbody></table>
        <table id="total" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Combo.plain("customer", "h_customer"); Combo.plain("vessel", "h_vessel"); Combo.plain("voyno", "h_voyno"); Combo.plain("operator", "h_operator");
        // the bills that the conditions find (as the grid source reads its search), how many they are, and the totals by business
        function search() {
            var v = function (id) { return document.getElementById(id).value.replace(/["{}\[\],:]/g, " "); };
            var query = "&search=" + encodeURIComponent('{"no":"' + v("txt_no") + '","btime":"' + v("txt_beginetd") + '","etime":"' + v("txt_endetd") + '","cus":"' + v("h_customer")
                + '","vessel":"' + v("h_vessel") + '","voyno":"' + v("h_voyno") + '","op":"' + v("h_operator") + '"}');
            Grid.load("grid", "ReportGridSource.aspx?handle=multiplebusiness&cur_page=1&show_page=100" + query);
            document.getElementById("count").innerHTML = Grid.text("ReportGridSource.aspx?handle=multiplebusinesspage" + query);
            Grid.load("total", "ReportGridSource.aspx?handle=opseaemultipletotal" + query);
        }
        search();
    </script>
</body>
</html>
