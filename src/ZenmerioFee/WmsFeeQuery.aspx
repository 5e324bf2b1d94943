<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsFeeQuery.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsFeeQuery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsFeeQuery</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_outDate">outDate</label> <input type="text" id="txt_outDate" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="txt_customno">customno</label> <input type="text" id="txt_customno" runat="server" />
        <label for="ck_isout">isout</label> <input type="checkbox" id="ck_isout" runat="server" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_outDate" runat="server" />
        <input type="hidden" id="h_blno" runat="server" />
        <input type="hidden" id="h_issearch" runat="server" />
    </form>
</body>
</html>
