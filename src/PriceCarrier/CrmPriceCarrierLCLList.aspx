<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierLCLList.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierLCLList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierLCLList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="ddlLOCKFLAG">LOCKFLAG</label> <asp:DropDownList ID="ddlLOCKFLAG" runat="server"><asp:ListItem Value="9" Selected="True">全部</asp:ListItem><asp:ListItem Value="0">未锁定</asp:ListItem><asp:ListItem Value="1">已锁定</asp:ListItem></asp:DropDownList>
        <label for="ddlPODLOAD">PODLOAD</label> <select id="ddlPODLOAD" runat="server"></select>
        <label for="ddlDESTINATION">DESTINATION</label> <select id="ddlDESTINATION" runat="server"></select>
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <label for="ddlLANE">LANE</label> <select id="ddlLANE" runat="server"></select>
        <input type="button" value="Search" onclick="search()" />
        <img id="imgDel" runat="server" alt="Del" onclick="if (Grid.selected('grid').length && confirm('删除选中的运价？')) document.getElementById('btDel').click()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="search()" />
        <div id="divexcel" runat="server"><asp:Button ID="btExcel1" runat="server" UseSubmitBehavior="false" OnClick="btExcel1_Click" Text="Excel1" /></div>
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btLOCKFLAG0" runat="server" href="javascript:lock(0)">解锁选中</a>
        <a id="btLOCKFLAG1" runat="server" href="javascript:lock(1)">锁定选中</a>
        <a id="btLOCKFLAG2" runat="server" href="javascript:lock(2)">锁定全部</a>
        <a id="btLOCKFLAG3" runat="server" href="javascript:lock(3)">解锁全部</a>
        <div id="anylinkmenu2" runat="server"></div>
        <a id="ibIssue0" runat="server" href="javascript:issue(0)">取消发布选中</a>
        <a id="ibIssue1" runat="server" href="javascript:issue(1)">发布选中</a>
        <a id="ibIssue2" runat="server" href="javascript:issue(2)">发布全部</a>
        <a id="ibIssue3" runat="server" href="javascript:issue(3)">取消发布全部</a>
        <label for="import_file">import_file</label> <input type="file" id="import_file" runat="server" />
        <asp:Button ID="btExcel2" runat="server" UseSubmitBehavior="false" OnClick="btExcel2_Click" Text="Excel2" />
        <input type="button" id="btERAR" runat="server" value="ERAR" />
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
        <asp:Button ID="btDel" runat="server" UseSubmitBehavior="false" OnClick="btDel_Click" Text="Del" style="display:none" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function rates(kind) { return "../FeeCodes/CrmPriceCarrierAdapter.aspx?yunjia=" + kind + "&companyid=" + document.getElementById("hdCompanyid").value; }
        Combo.init("CARRIER", rates("webcrmclientadapter"), "hd_comboCARRIER");
        Combo.init("PODLOAD", rates("tcodeloadportadapter"), "hd_comboPODLOAD");
        Combo.init("DESTINATION", rates("destination"), "hd_comboDESTINATION");
        Combo.init("LANE", rates("tcodelanesadapter"), "hd_comboLANE");
        // the search's conditions, as the grid source and the adapter read them
        function filters() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            return "&carrier=" + v("hd_comboCARRIER") + "&podload=" + v("hd_comboPODLOAD") + "&destination=" + v("hd_comboDESTINATION") + "&lane=" + v("hd_comboLANE") + "&lockflag=" + v("ddlLOCKFLAG");
        }
        function search() {
            Grid.load("grid", "CrmPriceCarrierLCLListGridSource.aspx?handle=list&cur_page=1&show_page=100" + filters(), "hid_id");
            // the export's query, for btExcel1
            document.getElementById("hdSQL").value = Grid.text("CrmPriceCarrierLCLListGridSource.aspx?handle=excel&cur_page=1&show_page=30&strsel=1" + filters());
        }
        // lock or unlock (the selected rates, all that the search finds), publish or withdraw them
        function adapter(query) {
            var text = Grid.text("../FeeCodes/CrmPriceCarrierLCLListAdapter.ashx?" + query + filters());
            if (text) alert(text);
            search();
        }
        function lock(kind) { adapter("handle=btSubmit&isLOCKFLAGGID=" + kind + "&hdLOCKFLAGGID=" + Grid.selected("grid").join(",")); }
        function issue(kind) { adapter("handle=btIssue&isISSUE=" + kind + "&hdISSUEGID=" + Grid.selected("grid").join(",")); }
        search();
    </script>
</body>
</html>
