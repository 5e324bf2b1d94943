<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleFeeSearch.aspx.cs" Inherits="CalbeRo.Reports.MultipleFeeSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleFeeSearch</title>
</head>
<body>
    <form id="form1" runat="server">
        <select id="sel_vessel" runat="server"></select>
        <select id="sel_voyno" runat="server"></select>
        <input type="text" id="txt_begin" runat="server" />
        <input type="text" id="txt_end" runat="server" />
        <div id="mygrid_container_feesearch" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
    </form>
</body>
</html>
