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
        <input type="button" id="Button1" runat="server" value="Button1" />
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
        Grid.load("grid", "SaleProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=30&hidsel=1", "hid_id");
        var sql = new XMLHttpRequest(); sql.open("GET", "SaleProfitReportGridSource.aspx?handle=excel&hidsel=1", true); // the export's query, for ibExcel
        sql.onreadystatechange = function () { if (sql.readyState === 4) document.getElementById("hdSQL").value = sql.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); }; sql.send(null);
    </script>
</body>
</html>
