<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommonInvoiceApplication.aspx.cs" Inherits="CalbeRo.Invoice.CommonInvoiceApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CommonInvoiceApplication</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvBillNO" runat="server"></div>
        <div id="dvSettleTime" runat="server"></div>
        <asp:Label ID="labe_FeeKind" runat="server" />
        <div id="dvVessel" runat="server"></div>
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <div id="dvVoyno" runat="server"></div>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <div id="dvFeeName" runat="server"></div>
        <label for="sel_feename">feename</label> <select id="sel_feename" runat="server"></select>
        <div id="dvBSType" runat="server"></div>
        <label for="sel_bstype">bstype</label> <select id="sel_bstype" runat="server"></select>
        <div id="dvFeeType" runat="server"></div>
        <label for="sel_feetype">feetype</label> <select id="sel_feetype" runat="server"></select>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <div id="dvACCDATE" runat="server"></div>
        <div id="mygrid_container_order" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <div id="dvOrderCountName" runat="server"></div>
        <div id="dvOrderCount" runat="server"></div>
        <div id="dvFeeTotalName" runat="server"></div>
        <div id="dvFeeCount" runat="server"></div>
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_detaillist">detaillist</label> <input type="checkbox" id="ck_detaillist" runat="server" />
        <label for="ck_rename">rename</label> <input type="checkbox" id="ck_rename" runat="server" />
        <label for="txt_rename">rename</label> <input type="text" id="txt_rename" runat="server" />
        <label for="ck_custno">custno</label> <input type="checkbox" id="ck_custno" runat="server" />
        <label for="ck_vessel">vessel</label> <input type="checkbox" id="ck_vessel" runat="server" />
        <label for="ck_mblno">mblno</label> <input type="checkbox" id="ck_mblno" runat="server" />
        <label for="ck_etd">etd</label> <input type="checkbox" id="ck_etd" runat="server" />
        <label for="ck_pol">pol</label> <input type="checkbox" id="ck_pol" runat="server" />
        <label for="ck_pod">pod</label> <input type="checkbox" id="ck_pod" runat="server" />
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
        <input type="hidden" id="h_refreshstate" runat="server" />
        <input type="hidden" id="h_totalcache" runat="server" />
        <input type="hidden" id="h_bsnocache" runat="server" />
    </form>
</body>
</html>
