<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersChFeeSettlementList.aspx.cs" Inherits="CalbeRo.CW.CwVouchersChFeeSettlementList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersChFeeSettlementList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Button1" />
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_vouno">vouno</label> <input type="text" id="txt_vouno" runat="server" />
        <asp:CheckBox ID="cbISVOUCHERNO" runat="server" Text="ISVOUCHERNO" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="mygrid_container_settlement" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
</body>
</html>
