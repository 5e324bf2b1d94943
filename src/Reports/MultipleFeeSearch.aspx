<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleFeeSearch.aspx.cs" Inherits="CalbeRo.Reports.MultipleFeeSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleFeeSearch</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <label for="txt_begin">begin</label> <input type="text" id="txt_begin" runat="server" />
        <label for="txt_end">end</label> <input type="text" id="txt_end" runat="server" />
        <div id="mygrid_container_feesearch" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
    </form>
</body>
</html>
