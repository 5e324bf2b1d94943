<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Settlement.2.aspx.cs" Inherits="CalbeRo.Settlements.CommonSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Settlement.2</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="dvSettleTime" runat="server"></div>
        <div id="Div3" runat="server"></div>
        <div id="dvBSType" runat="server"></div>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="dvFeeType" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"></select>
        <div id="dvVessel" runat="server"></div>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <div id="dvVoyno" runat="server"></div>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <div id="dvFeeName" runat="server"></div>
        <label for="sel_feename">feename</label> <select id="sel_feename" runat="server"></select>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <div id="dvAccDate" runat="server"></div>
        <div id="mygrid_container_order" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_feename" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_sessionid" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
        <input type="hidden" id="h_ordercache" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postsession" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_verifycur" runat="server" />
        <input type="hidden" id="h_totalcache" runat="server" />
        <input type="hidden" id="h_bsnocache" runat="server" />
    </form>
</body>
</html>
