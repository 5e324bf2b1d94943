<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsDetailList.aspx.cs" Inherits="CalbeRo.WMS.VwWmsDetailList2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsDetailList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_beginetd2">beginetd2</label> <asp:TextBox ID="txt_beginetd2" runat="server" />
        <label for="txt_endetd2">endetd2</label> <asp:TextBox ID="txt_endetd2" runat="server" />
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
    </form>
</body>
</html>
