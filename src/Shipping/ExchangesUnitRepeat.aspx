<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitRepeat.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitRepeat" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitRepeat</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the partner kept: the partners (ParameterSet/ATClientSetGridSource) as the choices; the chosen one's id, code, short name and description into the fields the code-behind reads
        function initComboCUSTOMERNAME() {
            var req = new XMLHttpRequest(), select = document.getElementById("ddlCUSTOMERNAME");
            req.open("GET", "../ParameterSet/ATClientSetGridSource.aspx?read=view&showcount=0", false);
            req.send(null);
            var rows = Grid.parse(req.responseText);
            select.options.add(new Option("", ""));
            for (var i = 0; i < rows.length; i++) select.options.add(new Option(rows[i].data[0] + " " + rows[i].data[1], i));
            select.onchange = function () {
                var row = rows[select.value] || { id: "", data: ["", "", ""] };
                document.getElementById("hdClientID").value = row.id;
                document.getElementById("hdCODENAME").value = row.data[0];
                document.getElementById("hdSHORTNAME").value = row.data[1];
                document.getElementById("hdDESCRIPTION").value = row.data[2];
            };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="btRepeat" runat="server" value="Repeat" onclick="document.getElementById('btnEnter').click();" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="tbCODENAME" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="tbSHORTNAME" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="tbDESCRIPTION" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="lbCODENAME" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="lbSHORTNAME" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="lbDESCRIPTION" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdyCODENAME" runat="server" />
        <input type="hidden" id="hdySHORTNAME" runat="server" />
        <input type="hidden" id="hdyDESCRIPTION" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hdClientID" runat="server" />
        <input type="hidden" id="hdCODENAME" runat="server" />
        <input type="hidden" id="hdSHORTNAME" runat="server" />
        <input type="hidden" id="hdDESCRIPTION" runat="server" />
        <asp:Button ID="btnEnter" runat="server" UseSubmitBehavior="false" OnClick="btnEnter_Click" Text="Enter" />
    </form>
</body>
</html>
