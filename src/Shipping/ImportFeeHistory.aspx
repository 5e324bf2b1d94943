<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFeeHistory.aspx.cs" Inherits="CalbeRo.Shipping.ImportFeeHistory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFeeHistory</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <input type="text" id="txt_no" runat="server" />
        <label for="txt_begin">begin</label> <input type="text" id="txt_begin" runat="server" />
        <label for="txt_end">end</label> <input type="text" id="txt_end" runat="server" />
        <label for="ck_all">all</label> <input type="checkbox" id="ck_all" runat="server" />
        <label for="ck_fee">fee</label> <input type="checkbox" id="ck_fee" runat="server" />
        <div id="mygrid_container_opseae" runat="server"></div>
        <div id="mygrid_container_recvfee" runat="server"></div>
        <div id="mygrid_container_payfee" runat="server"></div>
        <input type="button" id="btn_import" runat="server" value="import" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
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
