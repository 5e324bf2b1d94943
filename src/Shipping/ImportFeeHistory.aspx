<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFeeHistory.aspx.cs" Inherits="CalbeRo.Shipping.ImportFeeHistory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFeeHistory</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="text" id="txt_no" runat="server" />
        <input type="text" id="txt_begin" runat="server" />
        <input type="text" id="txt_end" runat="server" />
        <input type="checkbox" id="ck_all" runat="server" />
        <input type="checkbox" id="ck_fee" runat="server" />
        <div id="mygrid_container_opseae" runat="server"></div>
        <div id="mygrid_container_recvfee" runat="server"></div>
        <div id="mygrid_container_payfee" runat="server"></div>
        <input type="button" id="btn_import" runat="server" />
        <input type="button" id="btn_cancel" runat="server" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postcachename" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
</body>
</html>
