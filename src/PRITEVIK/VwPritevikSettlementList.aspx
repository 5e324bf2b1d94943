<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwPritevikSettlementList.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwPritevikSettlementList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwPritevikSettlementList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlFEEYEAR">FEEYEAR</label> <asp:DropDownList ID="ddlFEEYEAR" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlFEEMONTH">FEEMONTH</label> <asp:DropDownList ID="ddlFEEMONTH" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbENTERDATE">ENTERDATE</label> <input type="text" id="tbENTERDATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbENTERDATE2">ENTERDATE2</label> <input type="text" id="tbENTERDATE2" runat="server" />
        <input type="button" id="imgAdd" runat="server" value="Search" onclick="search()" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>CUSTOMERNAME</th><th>GOODSNAME</th><th>SL</th><th>ARRATE</th><th>ARFEE</th><th>APRATE</th><th>APFEE</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <div id="div3" runat="server"></div>
        <div id="divPACKT2" runat="server"></div>
        <div id="divPACKV2" runat="server"></div>
        <div id="divjfslt2" runat="server"></div>
        <div id="divjfslv2" runat="server"></div>
        <div id="divFeeT2" runat="server"></div>
        <div id="divFeeV2" runat="server"></div>
        <div id="divKGST2" runat="server"></div>
        <div id="divKGSV2" runat="server"></div>
        <div id="div1" runat="server"></div>
        <div id="divPACKT" runat="server"></div>
        <div id="divPACKV" runat="server"></div>
        <div id="divjfslt" runat="server"></div>
        <div id="divjfslv" runat="server"></div>
        <div id="divFeeT" runat="server"></div>
        <div id="divFeeV" runat="server"></div>
        <div id="divKGST" runat="server"></div>
        <div id="divKGSV" runat="server"></div>
        <div id="div4" runat="server"></div>
        <div id="divPACKTH2" runat="server"></div>
        <div id="divPACKVH2" runat="server"></div>
        <div id="divjfslth2" runat="server"></div>
        <div id="divjfslvh2" runat="server"></div>
        <div id="divFeeTH2" runat="server"></div>
        <div id="divFeeVH2" runat="server"></div>
        <div id="divKGSTH2" runat="server"></div>
        <div id="divKGSVH2" runat="server"></div>
        <div id="div2" runat="server"></div>
        <div id="divPACKTH" runat="server"></div>
        <div id="divPACKVH" runat="server"></div>
        <div id="divjfslth" runat="server"></div>
        <div id="divjfslvh" runat="server"></div>
        <div id="divFeeTH" runat="server"></div>
        <div id="divFeeVH" runat="server"></div>
        <div id="divKGSTH" runat="server"></div>
        <div id="divKGSVH" runat="server"></div>
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" value="CUSTOMERNAME&#9;GOODSNAME&#9;SL&#9;ARRATE&#9;ARFEE&#9;APRATE&#9;APFEE" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
    <script type="text/javascript">
        function search() {
            var sel = " AND 1=1", from = document.getElementById("tbENTERDATE").value.replace(/'/g, "''"), to = document.getElementById("tbENTERDATE2").value.replace(/'/g, "''");
            if (from !== "") sel += " AND ENTERDATE >= '" + from + "'";
            var next = new Date(to.replace(/-/g, "/")); next.setDate(next.getDate() + 1); // the day after the last date, which the condition gives as a plain text
            if (to !== "") sel += " AND ENTERDATE < '" + (isNaN(next) ? to : next.getFullYear() + "-" + ("0" + (next.getMonth() + 1)).slice(-2) + "-" + ("0" + next.getDate()).slice(-2)) + "'";
            var url = "VwPritevikSettlementListGridSource.aspx?cur_page=1&show_page=100&sel=" + encodeURIComponent(sel);
            Grid.load("grid", url + "&handle=list", null);
            var req = new XMLHttpRequest();
            req.open("GET", url + "&handle=excel", true);
            req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById("hdSQL").value = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, ""); };
            req.send(null);
        }
        search();
    </script>
</body>
</html>
