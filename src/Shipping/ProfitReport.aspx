<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProfitReport.aspx.cs" Inherits="CalbeRo.Shipping.ProfitReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ProfitReport</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server" href="javascript:printGain();">Print</a>
        <a id="btprint2" runat="server"></a>
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server"><asp:ListItem Value="all" Text="全部" /><asp:ListItem Text="海运出口" /><asp:ListItem Text="海运进口" /><asp:ListItem Text="空运出口" /><asp:ListItem Text="空运进口" /><asp:ListItem Text="大宗散货" /><asp:ListItem Text="铁路运输" /></asp:DropDownList>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlTradeType">TradeType</label> <select id="ddlTradeType" runat="server"></select>
        <input type="button" id="Button2" runat="server" value="Button2" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="list_subcompany">subcompany</label> <select id="list_subcompany" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <label for="ddlFeeType">FeeType</label> <asp:DropDownList ID="ddlFeeType" runat="server"><asp:ListItem Value="" Text="全部" /><asp:ListItem Value="0" Text="未锁定" /><asp:ListItem Value="1" Text="锁定" /></asp:DropDownList>
        <label for="ddlBSSTATUS">BSSTATUS</label> <asp:DropDownList ID="ddlBSSTATUS" runat="server"><asp:ListItem Value="" Text="全部" /><asp:ListItem Value="0" Text="未锁定" /><asp:ListItem Value="1" Text="锁定" /></asp:DropDownList>
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <label for="ddlBSSOURCE">BSSOURCE</label> <select id="ddlBSSOURCE" runat="server"></select>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hd_comboBSSOURCE" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboSubcompany" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdNAMES2" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboTradeType" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" OnClientClick="return excel('excel')" />
        <asp:ImageButton ID="ibExcel2" runat="server" OnClick="ibExcel2_Click" AlternateText="Excel2" OnClientClick="return excel('excel2')" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_rangeView" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divSumFee1" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divSumFee2" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divSumFee3" runat="server"></div>
        <div id="div4" runat="server"></div>
        <div id="divSumFee4" runat="server"></div>
        <div id="div5" runat="server"></div>
        <div id="divSumFee5" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divSumFee6" runat="server"></div>
        <div id="div7" runat="server"></div>
        <div id="divSumFee7" runat="server"></div>
        <div id="div8" runat="server"></div>
        <div id="divSumFee8" runat="server"></div>
        <div id="div9" runat="server"></div>
        <div id="divSumFee9" runat="server"></div>
        <div id="div10" runat="server"></div>
        <div id="divSumFee10" runat="server"></div>
        <div id="div11" runat="server"></div>
        <div id="divSumCtn" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BSTYPE</th><th>BSSTATUS</th><th>FEESTATUS</th><th>ACCDATE</th><th>CUSTOMERNAME</th><th>MBLNO</th><th>CONTRACTNO</th><th>CUSTNO</th><th>HBLNO</th><th>BSSOURCE</th><th>TRADETYPE</th><th>GOODSNAME</th><th>CARRIER</th><th>VESSEL</th><th>VOYNO</th><th>LANE</th><th>FORWARDER</th><th>ETD</th><th>DEPTNAME</th><th>OP</th><th>SALE</th><th>NETWEIGHT</th><th>KGS</th><th>TEU</th><th>CNTRTOTAL</th><th>RMBDR</th><th>USDDR</th><th>RMBCR</th><th>USDCR</th><th>DRTTL</th><th>CRTTL</th><th>RMBPROFIT</th><th>USDPROFIT</th><th>TTLPROFIT</th><th>PROFITRATE</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // Print: the chosen bill's profit, from the report service (printseaopgain)
        function printGain() {
            var id = Grid.selected("grid")[0];
            if (id) window.open("../Reports/ReportService.aspx?handle=printseaopgain&bsno=" + encodeURIComponent(id)); else alert("Select a bill");
        }
        // the filters chosen from their adapters (by name), where the page has their empty selects
        Combo.name("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCUSTOMERNAME");
        Combo.name("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + encodeURIComponent(document.getElementById("hdUserID").value), "hd_comboSALE");
        Combo.name("VESSEL", "../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL");
        Combo.voyages("hd_comboVOYNO");
        Combo.name("TradeType", "../FeeCodes/TRANTYPEAdapter.aspx", "hd_comboTradeType");
        Combo.name("GOODSNAME", "../FeeCodes/TcoodeGoodsTypeAdapter.aspx", "hd_comboGOODSNAME");
        Combo.name("BSSOURCE", "../FeeCodes/tTCodeSourceAdapter.aspx?userID=" + encodeURIComponent(document.getElementById("hdUserID").value), "hd_comboBSSOURCE");
        // the sub-companies by name (the grid source finds the company by its NAME)
        Combo.ask("../FeeCodes/CompanysAdapter.aspx", "", function (found) {
            var list = document.getElementById("list_subcompany");
            list.options.add(new Option("", ""));
            found.forEach(function (o) { var name = o.text.replace(/^.* \| /, ""); list.options.add(new Option(name, name)); });
        });
        // the filters as the grid source reads them (ddlBSTYPE: the bills' kind, OPLBNAME; ddlFEETYPE and ddlBSSTATUS: 0 open, 1 locked)
        function filters() {
            var v = function (id) { return encodeURIComponent(document.getElementById(id).value); };
            var url = "&hidsel=1&RangeViewId=" + v("hid_rangeView") + "&ddlBSTYPE=" + v("ddlBSTYPE") + "&tradetype=" + v("hd_comboTradeType") + "&subcompany=" + v("list_subcompany")
                + "&goodname=" + v("hd_comboGOODSNAME") + "&ddlFEETYPE=" + v("ddlFeeType") + "&ddlBSSTATUS=" + v("ddlBSSTATUS") + "&bssource=" + v("hd_comboBSSOURCE");
            var names = ["tbETD", "tbETD2", "tbACCDATE", "ddlCUSTOMERNAME", "ddlSALE", "ddlVESSEL", "ddlVOYNO"];
            for (var i = 0; i < names.length; i++) url += "&" + names[i] + "=" + encodeURIComponent((document.getElementById(names[i].replace(/^ddl/, "hd_combo")) || document.getElementById(names[i])).value);
            return url;
        }
        function search() {
            Grid.load("grid", "ProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=100" + filters());
        }
        // Excel (handle=excel: the list) and Excel2 (handle=excel2: the bills' fees): the query into hdSQL that the export runs
        function excel(handle) {
            document.getElementById("hdSQL").value = Grid.text("ProfitReportGridSource.aspx?handle=" + handle + filters());
            return true;
        }
    </script>
</body>
</html>
