<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRReport.aspx.cs" Inherits="CalbeRo.Shipping.CRReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRReport</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the filters chosen from their adapters (by name), where the page has their empty selects (the code-behind calls initComboX)
        function initComboCLIENTNAME() { Combo.name("CLIENTNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCLIENTNAME"); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server"><asp:ListItem Value="all" Text="全部" /><asp:ListItem Text="海运出口" /><asp:ListItem Text="海运进口" /><asp:ListItem Text="空运出口" /><asp:ListItem Text="空运进口" /><asp:ListItem Text="大宗散货" /><asp:ListItem Text="铁路运输" /></asp:DropDownList>
        <label for="ddlCLIENTNAME">CLIENTNAME</label> <select id="ddlCLIENTNAME" runat="server"></select>
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divSumFee1" runat="server"></div>
        <div id="div6" runat="server"></div>
        <div id="divSumFee2" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divSumFee3" runat="server"></div>
        <input type="hidden" id="hd_comboCLIENTNAME" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" OnClientClick="return excel()" />
        <table id="grid" border="1"><thead><tr><th>BSTYPE</th><th>CUSTOMERNAME</th><th>ACCDATE</th><th>DATE</th><th>RMB</th><th>RMB SS</th><th>RMB WS</th><th>USD</th><th>USD SS</th><th>USD WS</th><th>TOTAL</th><th>TOTAL SS</th><th>TOTAL WS</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the filters as the grid source's hid_sel (the kind of business is the bills' OPLBNAME, VW_SUMCR's bstype)
        function filters() {
            var sel = " and 1=1", name = document.getElementById("hd_comboCLIENTNAME").value, acc = document.getElementById("tbACCDATE").value, type = document.getElementById("ddlBSTYPE").value;
            if (type != "all") sel += " and bstype='" + type.replace(/'/g, "''") + "'";
            if (name != "") sel += " and customername='" + name.replace(/'/g, "''") + "'";
            if (acc != "") sel += " and ACCDATE='" + acc.replace(/'/g, "''") + "'";
            document.getElementById("hid_sel").value = sel;
            return "&hid_sel=" + encodeURIComponent(sel);
        }
        function search() {
            Grid.load("grid", "CRReportGridSource.aspx?handle=list&cur_page=1&show_page=100" + filters());
        }
        // Excel: the list's query, from the grid source's handle=excel, into hdSQL that the export runs
        function excel() {
            document.getElementById("hdSQL").value = Grid.text("CRReportGridSource.aspx?handle=excel" + filters());
            return true;
        }
    </script>
</body>
</html>
