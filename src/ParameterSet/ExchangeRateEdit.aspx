<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangeRateEdit.aspx.cs" Inherits="CalbeRo.ParameterSet.ExchangeRateEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangeRateEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCurrency" runat="server"></div>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <div id="dvRateVal" runat="server"></div>
        <label for="txt_rateval">rateval</label> <input type="text" id="txt_rateval" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"></select>
        <div id="dvCompany" runat="server"></div>
        <label for="txt_company">company</label> <input type="text" id="txt_company" runat="server" />
        <div id="dvBeginTime" runat="server"></div>
        <label for="txt_begintime">begintime</label> <input type="text" id="txt_begintime" runat="server" />
        <div id="dvEndTime" runat="server"></div>
        <label for="txt_endtime">endtime</label> <input type="text" id="txt_endtime" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" Text="enter" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_exchangeid" runat="server" />
        <input type="hidden" id="h_checkcompid" runat="server" />
    </form>
</body>
</html>
