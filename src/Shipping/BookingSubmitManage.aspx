<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BookingSubmitManage.aspx.cs" Inherits="CalbeRo.Shipping.OwefeeModuleReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BookingSubmitManage</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlMODULETYPE">MODULETYPE</label> <asp:DropDownList ID="ddlMODULETYPE" runat="server" />
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="document.getElementById('ibSelect').click();" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlFEETYPE">FEETYPE</label> <asp:DropDownList ID="ddlFEETYPE" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="CheckBox1" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_FEETYPE" runat="server" />
        <input type="hidden" id="hid_CheckBox1" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
        <asp:ImageButton ID="ibSelect" runat="server" OnClick="ibSelect_Click" AlternateText="Select" />
    </form>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the filters chosen from their adapters (by name), where the page has their empty selects
        Combo.name("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCUSTOMERNAME");
        Combo.name("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + encodeURIComponent(document.getElementById("hdUserID").value), "hd_comboSALE");
        // the condition that the code-behind's Select reads (hid_sel), from the fields filled in
        document.getElementById("form1").onsubmit = function () {
            var sel = "", v = function (id) { return document.getElementById(id).value.replace(/'/g, "''"); };
            if (v("hd_comboCUSTOMERNAME") != "") sel += " and customername='" + v("hd_comboCUSTOMERNAME") + "'";
            if (v("hd_comboSALE") != "") sel += " and SALE='" + v("hd_comboSALE") + "'";
            if (v("tbACCDATE") != "") sel += " and ACCDATE='" + v("tbACCDATE") + "'";
            if (v("tbETD") != "") sel += " and convert(char(10),ETD,20)>='" + v("tbETD") + "'";
            if (v("tbETD2") != "") sel += " and convert(char(10),ETD,20)<='" + v("tbETD2") + "'";
            document.getElementById("hid_sel").value = sel == "" ? " and 1=1" : sel;
        };
    </script>
</body>
</html>
