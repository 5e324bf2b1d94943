<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="Div7" runat="server"></div>
        <div id="Div8" runat="server"></div>
        <div id="divexcel" runat="server"></div>
        <button type="button" id="btn_Out" runat="server"></button>
        <label for="ck_jsfee">jsfee</label> <input type="checkbox" id="ck_jsfee" runat="server" />
        <label for="cbISCOLLECTING">ISCOLLECTING</label> <input type="checkbox" id="cbISCOLLECTING" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <input type="button" id="btOldCustFeeDate" runat="server" value="OldCustFeeDate" />
        <input type="button" id="btUpdateGOODSOUTFEE" runat="server" value="UpdateGOODSOUTFEE" />
        <label for="txt_oldcustFeeDate1">oldcustFeeDate1</label> <input type="text" id="txt_oldcustFeeDate1" runat="server" />
        <label for="sel_customer2">customer2</label> <select id="sel_customer2" runat="server"></select>
        <label for="txt_blno2">blno2</label> <input type="text" id="txt_blno2" runat="server" />
        <label for="sel_storage2">storage2</label> <select id="sel_storage2" runat="server"></select>
        <label for="txt_goodsmodel2">goodsmodel2</label> <input type="text" id="txt_goodsmodel2" runat="server" />
        <label for="txt_customno2">customno2</label> <input type="text" id="txt_customno2" runat="server" />
        <label for="txt_bztchno2">bztchno2</label> <input type="text" id="txt_bztchno2" runat="server" />
        <label for="txt_outbsno">outbsno</label> <input type="text" id="txt_outbsno" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="sel_storage">storage</label> <select id="sel_storage" runat="server"></select>
        <label for="txt_storage">storage</label> <input type="text" id="txt_storage" runat="server" />
        <label for="sel_goods">goods</label> <select id="sel_goods" runat="server"></select>
        <label for="txt_goods">goods</label> <input type="text" id="txt_goods" runat="server" />
        <label for="txt_goodsmodel">goodsmodel</label> <input type="text" id="txt_goodsmodel" runat="server" />
        <label for="txt_outdate">outdate</label> <input type="text" id="txt_outdate" runat="server" />
        <label for="txt_oldcustFeeDate">oldcustFeeDate</label> <input type="text" id="txt_oldcustFeeDate" runat="server" />
        <label for="sel_outcustomer">outcustomer</label> <select id="sel_outcustomer" runat="server"></select>
        <label for="ddlARCLIENTWMSOUT">ARCLIENTWMSOUT</label> <select id="ddlARCLIENTWMSOUT" runat="server"></select>
        <label for="ddlARCLIENT">ARCLIENT</label> <select id="ddlARCLIENT" runat="server"></select>
        <label for="ddlTRUCKNAME">TRUCKNAME</label> <select id="ddlTRUCKNAME" runat="server"></select>
        <label for="txt_customno">customno</label> <input type="text" id="txt_customno" runat="server" />
        <label for="txt_inspectionno">inspectionno</label> <input type="text" id="txt_inspectionno" runat="server" />
        <label for="sel_mblnonew">mblnonew</label> <select id="sel_mblnonew" runat="server"></select>
        <label for="txt_remark">remark</label> <input type="text" id="txt_remark" runat="server" />
        <label for="txt_bztchno">bztchno</label> <input type="text" id="txt_bztchno" runat="server" />
        <label for="txt_clientbsno">clientbsno</label> <input type="text" id="txt_clientbsno" runat="server" />
        <label for="txt_validdate">validdate</label> <input type="text" id="txt_validdate" runat="server" />
        <label for="txt_totalno">totalno</label> <input type="text" id="txt_totalno" runat="server" />
        <label for="txt_remark2">remark2</label> <input type="text" id="txt_remark2" runat="server" />
        <div id="mygrid_container_wmsin" runat="server"></div>
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
        <div id="dvGOODSPACKText" runat="server"></div>
        <div id="dvGOODSPACKVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <div id="Div1" runat="server"></div>
        <div id="dvRVal" runat="server"></div>
        <div id="Div5" runat="server"></div>
        <div id="dvPVal" runat="server"></div>
        <div id="divrefresh2" runat="server"></div>
        <div id="mygrid_recv_2" runat="server"></div>
        <div id="divchfee" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <div id="mygrid_container_pay" runat="server"></div>
        <input type="hidden" id="h_post_2" runat="server" />
        <input type="hidden" id="WoContainer" runat="server" />
        <input type="hidden" id="payContainer_3" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="WoDetailContainer" runat="server" />
        <input type="hidden" id="h_Mode" runat="server" />
        <input type="hidden" id="h_Ischange" runat="server" />
        <input type="hidden" id="h_IsSetRate" runat="server" />
        <input type="hidden" id="h_mblnonew" runat="server" />
        <input type="hidden" id="h_newcust" runat="server" />
        <input type="hidden" id="h_outfee" runat="server" />
        <input type="hidden" id="h_outdate" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_outcustomer" runat="server" />
        <input type="hidden" id="h_goods" runat="server" />
        <input type="hidden" id="h_goodsmodel" runat="server" />
        <input type="hidden" id="h_goodspfsl" runat="server" />
        <input type="hidden" id="h_outnum" runat="server" />
        <input type="hidden" id="h_remark" runat="server" />
        <input type="hidden" id="h_storage" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
        <input type="hidden" id="h_truckno" runat="server" />
        <input type="hidden" id="h_packnum" runat="server" />
        <input type="hidden" id="h_customer2" runat="server" />
        <input type="hidden" id="h_blno2" runat="server" />
        <input type="hidden" id="h_storage2" runat="server" />
        <input type="hidden" id="hd_comboTRUCKNAME" runat="server" />
        <input type="hidden" id="hd_comboARCLIENT" runat="server" />
        <input type="hidden" id="hd_comboARCLIENTWMSOUT" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_cachetemplate" runat="server" />
        <input type="hidden" id="h_importtype" runat="server" />
        <input type="hidden" id="h_authority" runat="server" />
        <input type="hidden" id="h_enable" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_payauthority" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cachehistory" runat="server" />
        <input type="hidden" id="h_historytype" runat="server" />
        <input type="hidden" id="h_historycachename" runat="server" />
        <input type="hidden" id="h_historyoptype" runat="server" />
        <input type="hidden" id="h_checked" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="h_wmsoutbsno" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <asp:Button ID="btExcel1" runat="server" Text="Excel" OnClick="btExcel1_Click" />
        <input type="hidden" id="h_isdisabled" runat="server" />
        <input type="hidden" id="h_Handle" runat="server" />
        <input type="hidden" id="h_blno" runat="server" />
        <input type="hidden" id="h_outbsno" runat="server" />
        <input type="hidden" id="h_associatedno" runat="server" />
        <input type="hidden" id="h_opseaibsno" runat="server" />
        <input type="hidden" id="h_isOldCustFeeDate" runat="server" />
        <input type="hidden" id="h_isOldCustFeeDateEnter" runat="server" />
        <input type="hidden" id="h_islock" runat="server" />
        <input type="hidden" id="h_isUpdateSTARTBILLINGDATE" runat="server" />
        <input type="hidden" id="h_outgid" runat="server" />
    </form>
</body>
</html>
