<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SaleProfitReport.aspx.cs" Inherits="CalbeRo.CRM.SaleProfitReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SaleProfitReport</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <input type="button" id="btISJHCU" runat="server" value="ISJHCU" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="list_subcompany">subcompany</label> <select id="list_subcompany" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboSubcompany" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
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
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // each choice list: the values of its column in the business view
        function fill(id, field) {
            var select = document.getElementById(id);
            select.options.add(new Option("", ""));
            Combo.options(Grid.text("SaleProfitReportGridSource.aspx?handle=load&type=1&field=" + encodeURIComponent(field))).forEach(function (o) {
                if (o.value !== "") select.options.add(new Option(o.text, o.value));
            });
        }
        fill("ddlCUSTOMERNAME", "委托单位"); fill("ddlSALE", "揽货人"); fill("ddlVESSEL", "船名"); fill("ddlGOODSNAME", "商品名称"); fill("list_subcompany", "分部名称");
        // the businesses, their totals (divSumFee1..10 in getsum's order) and the export's query (for ibExcel)
        function search() {
            var v = function (id) { return escape(document.getElementById(id).value); };
            var query = "&hidsel=1&ddlBSTYPE=" + v("ddlBSTYPE") + "&tbETD=" + v("tbETD") + "&tbETD2=" + v("tbETD2") + "&goodname=" + v("ddlGOODSNAME")
                + "&ddlCUSTOMERNAME=" + v("ddlCUSTOMERNAME") + "&ddlSALE=" + v("ddlSALE") + "&ddlVESSEL=" + v("ddlVESSEL") + "&subcompany=" + v("list_subcompany");
            Grid.load("grid", "SaleProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=100" + query);
            var sums = Grid.text("SaleProfitReportGridSource.aspx?handle=getsum" + query).split("，");
            for (var i = 0; i < 10; i++) document.getElementById("divSumFee" + (i + 1)).innerHTML = sums[i] || "";
            document.getElementById("hdSQL").value = Grid.text("SaleProfitReportGridSource.aspx?handle=excel" + query);
        }
        search();
    </script>
</body>
</html>
