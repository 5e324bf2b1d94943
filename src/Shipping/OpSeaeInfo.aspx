<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaeInfo.aspx.cs" Inherits="CalbeRo.Shipping.OpSeaeInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaeInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="text" id="Text1" runat="server" />
        <input type="text" id="txt_account" runat="server" />
        <select id="sel_bltype" runat="server"></select>
        <select id="sel_customer" runat="server"></select>
        <select id="sel_codesource" runat="server"></select>
        <select id="Select1" runat="server"></select>
        <select id="sel_dept" runat="server"></select>
        <select id="sel_operator" runat="server"></select>
        <select id="sel_sale" runat="server"></select>
        <select id="sel_doc" runat="server"></select>
        <select id="sel_custservice" runat="server"></select>
        <select id="sel_stlname" runat="server"></select>
        <input type="text" id="txt_stldate" runat="server" />
        <input type="text" id="txt_orderno" runat="server" />
        <input type="text" id="txt_bsno" runat="server" />
        <input type="text" id="txt_mblno" runat="server" />
        <input type="text" id="txt_hblno" runat="server" />
        <select id="sel_custoperator" runat="server"></select>
        <input type="text" id="txt_custopcall" runat="server" />
        <input type="text" id="txt_custopfax" runat="server" />
        <input type="text" id="txt_custopemail" runat="server" />
        <select id="sel_custfinancial" runat="server"></select>
        <input type="text" id="txt_custfinacall" runat="server" />
        <input type="text" id="txt_custfinafax" runat="server" />
        <input type="text" id="txt_custfinaemail" runat="server" />
        <select id="sel_shipper" runat="server"></select>
        <select id="sel_consignee" runat="server"></select>
        <select id="sel_notifyparty" runat="server"></select>
        <div id="mygrid_container_recv" runat="server"></div>
        <select id="sel_yard" runat="server"></select>
        <select id="sel_carrier" runat="server"></select>
        <select id="sel_forwarder" runat="server"></select>
        <select id="sel_customes" runat="server"></select>
        <select id="sel_packingtype" runat="server"></select>
        <select id="sel_warehouse" runat="server"></select>
        <select id="sel_lane" runat="server"></select>
        <select id="sel_trucker" runat="server"></select>
        <select id="Select6" runat="server"></select>
        <input type="text" id="Text2" runat="server" />
        <input type="text" id="Text3" runat="server" />
        <input type="text" id="Text4" runat="server" />
        <select id="Select7" runat="server"></select>
        <input type="text" id="Text5" runat="server" />
        <input type="text" id="Text6" runat="server" />
        <input type="text" id="Text7" runat="server" />
        <select id="Select8" runat="server"></select>
        <select id="Select10" runat="server"></select>
        <input type="text" id="Text8" runat="server" />
        <select id="Select9" runat="server"></select>
        <input type="text" id="Text9" runat="server" />
        <input type="text" id="Text10" runat="server" />
        <select id="Select11" runat="server"></select>
        <input type="text" id="Text11" runat="server" />
        <input type="text" id="Text12" runat="server" />
        <input type="text" id="Text13" runat="server" />
        <select id="Select12" runat="server"></select>
        <input type="text" id="Text14" runat="server" />
        <input type="text" id="Text15" runat="server" />
        <input type="hidden" id="h_opseaeid" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_codesource" runat="server" />
        <input type="hidden" id="h_deptinfo" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_sale" runat="server" />
        <input type="hidden" id="h_doc" runat="server" />
        <input type="hidden" id="h_custservice" runat="server" />
        <input type="hidden" id="h_custoperator" runat="server" />
        <input type="hidden" id="h_custfinancial" runat="server" />
    </form>
</body>
</html>
