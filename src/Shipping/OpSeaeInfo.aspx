<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaeInfo.aspx.cs" Inherits="CalbeRo.Shipping.OpSeaeInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaeInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="Text1">Text1</label> <input type="text" id="Text1" runat="server" />
        <label for="txt_account">account</label> <input type="text" id="txt_account" runat="server" />
        <label for="sel_bltype">bltype</label> <select id="sel_bltype" runat="server"></select>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="sel_codesource">codesource</label> <select id="sel_codesource" runat="server"></select>
        <label for="Select1">Select1</label> <select id="Select1" runat="server"></select>
        <label for="sel_dept">dept</label> <select id="sel_dept" runat="server"></select>
        <label for="sel_operator">operator</label> <select id="sel_operator" runat="server"></select>
        <label for="sel_sale">sale</label> <select id="sel_sale" runat="server"></select>
        <label for="sel_doc">doc</label> <select id="sel_doc" runat="server"></select>
        <label for="sel_custservice">custservice</label> <select id="sel_custservice" runat="server"></select>
        <label for="sel_stlname">stlname</label> <select id="sel_stlname" runat="server"></select>
        <label for="txt_stldate">stldate</label> <input type="text" id="txt_stldate" runat="server" />
        <label for="txt_orderno">orderno</label> <input type="text" id="txt_orderno" runat="server" />
        <label for="txt_bsno">bsno</label> <input type="text" id="txt_bsno" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <label for="txt_hblno">hblno</label> <input type="text" id="txt_hblno" runat="server" />
        <label for="sel_custoperator">custoperator</label> <select id="sel_custoperator" runat="server"></select>
        <label for="txt_custopcall">custopcall</label> <input type="text" id="txt_custopcall" runat="server" />
        <label for="txt_custopfax">custopfax</label> <input type="text" id="txt_custopfax" runat="server" />
        <label for="txt_custopemail">custopemail</label> <input type="text" id="txt_custopemail" runat="server" />
        <label for="sel_custfinancial">custfinancial</label> <select id="sel_custfinancial" runat="server"></select>
        <label for="txt_custfinacall">custfinacall</label> <input type="text" id="txt_custfinacall" runat="server" />
        <label for="txt_custfinafax">custfinafax</label> <input type="text" id="txt_custfinafax" runat="server" />
        <label for="txt_custfinaemail">custfinaemail</label> <input type="text" id="txt_custfinaemail" runat="server" />
        <label for="sel_shipper">shipper</label> <select id="sel_shipper" runat="server"></select>
        <label for="sel_consignee">consignee</label> <select id="sel_consignee" runat="server"></select>
        <label for="sel_notifyparty">notifyparty</label> <select id="sel_notifyparty" runat="server"></select>
        <div id="mygrid_container_recv" runat="server"></div>
        <label for="sel_yard">yard</label> <select id="sel_yard" runat="server"></select>
        <label for="sel_carrier">carrier</label> <select id="sel_carrier" runat="server"></select>
        <label for="sel_forwarder">forwarder</label> <select id="sel_forwarder" runat="server"></select>
        <label for="sel_customes">customes</label> <select id="sel_customes" runat="server"></select>
        <label for="sel_packingtype">packingtype</label> <select id="sel_packingtype" runat="server"></select>
        <label for="sel_warehouse">warehouse</label> <select id="sel_warehouse" runat="server"></select>
        <label for="sel_lane">lane</label> <select id="sel_lane" runat="server"></select>
        <label for="sel_trucker">trucker</label> <select id="sel_trucker" runat="server"></select>
        <label for="Select6">Select6</label> <select id="Select6" runat="server"></select>
        <label for="Text2">Text2</label> <input type="text" id="Text2" runat="server" />
        <label for="Text3">Text3</label> <input type="text" id="Text3" runat="server" />
        <label for="Text4">Text4</label> <input type="text" id="Text4" runat="server" />
        <label for="Select7">Select7</label> <select id="Select7" runat="server"></select>
        <label for="Text5">Text5</label> <input type="text" id="Text5" runat="server" />
        <label for="Text6">Text6</label> <input type="text" id="Text6" runat="server" />
        <label for="Text7">Text7</label> <input type="text" id="Text7" runat="server" />
        <label for="Select8">Select8</label> <select id="Select8" runat="server"></select>
        <label for="Select10">Select10</label> <select id="Select10" runat="server"></select>
        <label for="Text8">Text8</label> <input type="text" id="Text8" runat="server" />
        <label for="Select9">Select9</label> <select id="Select9" runat="server"></select>
        <label for="Text9">Text9</label> <input type="text" id="Text9" runat="server" />
        <label for="Text10">Text10</label> <input type="text" id="Text10" runat="server" />
        <label for="Select11">Select11</label> <select id="Select11" runat="server"></select>
        <label for="Text11">Text11</label> <input type="text" id="Text11" runat="server" />
        <label for="Text12">Text12</label> <input type="text" id="Text12" runat="server" />
        <label for="Text13">Text13</label> <input type="text" id="Text13" runat="server" />
        <label for="Select12">Select12</label> <select id="Select12" runat="server"></select>
        <label for="Text14">Text14</label> <input type="text" id="Text14" runat="server" />
        <label for="Text15">Text15</label> <input type="text" id="Text15" runat="server" />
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
