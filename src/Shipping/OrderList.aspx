<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OrderList.aspx.cs" Inherits="CalbeRo.Shipping.OrderList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OrderList</title>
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
        <div id="divadd" runat="server"></div>
        <div id="divcopyadd" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divfresh" runat="server"></div>
        <div id="mygrid_container_seae" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_openlock" runat="server" />
    </form>
</body>
</html>
