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
        <table id="grid" border="1"><tbody></tbody></table>
        <table id="total" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        Grid.load("grid", "ReportGridSource.aspx?handle=multiplebusiness&cur_page=1&show_page=30", "");
        Grid.load("total", "ReportGridSource.aspx?handle=opseaemultipletotal", "");
    </script>
</body>
</html>
