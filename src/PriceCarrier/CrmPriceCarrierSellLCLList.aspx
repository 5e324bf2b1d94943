<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierSellLCLList.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierSellLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierSellLCLList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlPODLOAD">PODLOAD</label> <select id="ddlPODLOAD" runat="server"></select>
        <label for="ddlDESTINATION">DESTINATION</label> <select id="ddlDESTINATION" runat="server"></select>
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <label for="ddlLANE">LANE</label> <select id="ddlLANE" runat="server"></select>
        <input type="button" value="Search" onclick="search(1)" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboDESTINATION" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hdCompanyid" runat="server" />
        <input type="hidden" id="hdLOCKFLAGGID" runat="server" />
        <input type="hidden" id="isLOCKFLAGGID" runat="server" />
        <input type="hidden" id="hdISSUEGID" runat="server" />
        <input type="hidden" id="isISSUE" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <asp:Button ID="btExcel1" runat="server" OnClick="btExcel1_Click" Text="Excel1" />
        <label for="import_file">import_file</label> <input type="file" id="import_file" runat="server" />
        <asp:Button ID="btExcel2" runat="server" Text="btExcel2" OnClick="btExcel2_Click" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function rates(kind) { return "../FeeCodes/CrmPriceCarrierAdapter.aspx?yunjia=" + kind + "&companyid=" + document.getElementById("hdCompanyid").value; }
        Combo.init("CARRIER", rates("webcrmclientadapter"), "hd_comboCARRIER");
        Combo.init("PODLOAD", rates("tcodeloadportadapter"), "hd_comboPODLOAD");
        Combo.init("DESTINATION", rates("destination"), "hd_comboDESTINATION");
        Combo.init("LANE", rates("tcodelanesadapter"), "hd_comboLANE");
        function filters() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            return "&carrier=" + v("hd_comboCARRIER") + "&podload=" + v("hd_comboPODLOAD") + "&destination=" + v("hd_comboDESTINATION") + "&lane=" + v("hd_comboLANE");
        }
        // the grid source lists nothing until a search is asked for (strsel)
        function search(sel) {
            Grid.load("grid", "CrmPriceCarrierSellLCLListGridSource.aspx?handle=list&cur_page=1&show_page=100" + (sel ? "&strsel=1" : "") + filters(), "hid_id");
            // the export's query, for btExcel1
            document.getElementById("hdSQL").value = Grid.text("CrmPriceCarrierSellLCLListGridSource.aspx?handle=excel&cur_page=1&show_page=30&strsel=1" + filters());
        }
        search();
    </script>
</body>
</html>
