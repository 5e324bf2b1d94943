<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusinessExcel.aspx.cs" Inherits="CalbeRo.box.BoxBusinessExcel" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusinessExcel</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function ports(ids) {
            var req = new XMLHttpRequest();
            req.open("GET", "../ParameterSet/CodeDisportSetGridSource.aspx?handle=list&cur_page=1&show_page=1000", true);
            req.onreadystatechange = function () {
                if (req.readyState !== 4) return;
                var rows = Grid.parse(req.responseText);
                for (var k = 0; k < ids.length; k++) {
                    var list = document.getElementById(ids[k]);
                    for (var i = 0; i < rows.length; i++) list.options.add(new Option(rows[i].data[0], rows[i].id));
                }
            };
            req.send(null);
        }
        function initComboPort() {
            ports(["ddlPORT0", "ddlPORT"]);
            document.getElementById("ddlPORT").onchange = function () { var l = this; document.getElementById("hd_comboPORT").value = l.selectedIndex > 0 ? l.options[l.selectedIndex].text : ""; };
            document.getElementById("ddlPORT0").onchange = function () { var l = this; document.getElementById("hd_comboPORT0").value = l.selectedIndex > 0 ? l.options[l.selectedIndex].text : ""; };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="Vessel">Vessel</label> <asp:DropDownList ID="Vessel" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <label for="Voyage">Voyage</label> <asp:TextBox ID="Voyage" runat="server" />
        <label for="Etd">Etd</label> <asp:TextBox ID="Etd" runat="server" />
        <label for="ddlPORT0">PORT0</label> <select id="ddlPORT0" runat="server"><option value=""></option></select>
        <label for="ReachTime">ReachTime</label> <asp:TextBox ID="ReachTime" runat="server" />
        <label for="ddlPORT">PORT</label> <select id="ddlPORT" runat="server"><option value=""></option></select>
        <label for="file">file</label> <asp:FileUpload ID="file" runat="server" />
        <asp:Button ID="ibexcel" runat="server" OnClick="ibexcel_Click" Text="excel" />
        <input type="hidden" id="hd_comboPORT0" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
