<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OweFeeReport.aspx.cs" Inherits="CalbeRo.Shipping.OweFeeReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OweFeeReport</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="ddlFEETYPE">FEETYPE</label> <asp:DropDownList ID="ddlFEETYPE" runat="server"><asp:ListItem Value="0" Text="全部" /><asp:ListItem Value="1" Text="应收" /><asp:ListItem Value="2" Text="应付" /></asp:DropDownList>
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server"><asp:ListItem Value="all" Text="全部" /><asp:ListItem Text="海运出口" /><asp:ListItem Text="海运进口" /><asp:ListItem Text="空运出口" /><asp:ListItem Text="空运进口" /><asp:ListItem Text="大宗散货" /><asp:ListItem Text="铁路运输" /></asp:DropDownList>
        <asp:CheckBox ID="CheckBox1" runat="server" Text="含已结清" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_CheckBox1" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_FEETYPE" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" OnClientClick="return excel()" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="dvGain" runat="server"></div>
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
        <div id="div11" runat="server"></div>
        <div id="divSumFee11" runat="server"></div>
        <div id="div12" runat="server"></div>
        <div id="divSumFee12" runat="server"></div>
        <div id="dvGain2" runat="server"></div>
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
        <input type="button" value="Search" onclick="search()" />
        <table id="grid" border="1"><thead><tr><th></th><th>BSNO</th><th>BSTYPE</th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CONTRACTNO</th><th>ACCDATE</th><th>VESSEL</th><th>VOYNO</th><th>ETD</th><th>PORTDISCHARGE</th><th>SALE</th><th>RMBDR</th><th>RMBDRTTL</th><th>RMBDRKP</th><th>USDDR</th><th>USDDRTTL</th><th>USDDRKP</th><th>RMBBLC</th><th>RMBCR</th><th>RMBCRTTL</th><th>USDCR</th><th>USDCRTTL</th><th>RMBDIFF</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the filters chosen from their adapters (by name), where the page has their empty selects
        Combo.name("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCUSTOMERNAME");
        Combo.name("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + encodeURIComponent(document.getElementById("hdUserID").value), "hd_comboSALE");
        Combo.name("VESSEL", "../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL");
        Combo.voyages("hd_comboVOYNO");
        // the filters as the grid source reads them (ddlBSTYPE: the bills' kind, OPLBNAME; "all" for every kind)
        function filters() {
            var url = "&hidsel=1&ddlFEETYPE=" + document.getElementById("ddlFEETYPE").value
                + "&CheckBox1=" + (document.getElementById("CheckBox1").checked ? "1" : "0") + "&ddlBSTYPE=" + encodeURIComponent(document.getElementById("ddlBSTYPE").value);
            var names = ["tbETD", "tbETD2", "tbACCDATE", "ddlCUSTOMERNAME", "ddlSALE", "ddlVESSEL", "ddlVOYNO"];
            for (var i = 0; i < names.length; i++) url += "&" + names[i] + "=" + encodeURIComponent((document.getElementById(names[i].replace(/^ddl/, "hd_combo")) || document.getElementById(names[i])).value);
            return url;
        }
        function search() {
            Grid.load("grid", "OweFeeReportGridSource.aspx?handle=list&cur_page=1&show_page=100" + filters());
        }
        // Excel: the list's query, from the grid source's handle=excel, into hdSQL that the export runs
        function excel() {
            document.getElementById("hdSQL").value = Grid.text("OweFeeReportGridSource.aspx?handle=excel" + filters());
            return true;
        }
    </script>
</body>
</html>
