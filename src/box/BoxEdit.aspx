<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxEdit.aspx.cs" Inherits="CalbeRo.box.BoxEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        function initComboPort() {
            var req = new XMLHttpRequest(), list = document.getElementById("ddlPORT"), chosen = document.getElementById("hd_port").value;
            req.open("GET", "../ParameterSet/CodeDisportSetGridSource.aspx?handle=list&cur_page=1&show_page=1000", true);
            req.onreadystatechange = function () {
                if (req.readyState !== 4) return;
                var rows = Grid.parse(req.responseText);
                for (var i = 0; i < rows.length; i++) list.options.add(new Option(rows[i].data[0], rows[i].id, false, rows[i].id === chosen));
            };
            req.send(null);
            list.onchange = function () { document.getElementById("hd_comboPORT").value = list.selectedIndex > 0 ? list.options[list.selectedIndex].text : ""; };
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibsave" runat="server" OnClick="ibsave_Click" AlternateText="save" />
        <asp:Label ID="Label1" runat="server" />
        <label for="cntrno">cntrno</label> <asp:TextBox ID="cntrno" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="CntrOwner">CntrOwner</label> <asp:DropDownList ID="CntrOwner" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <label for="Cntype">Cntype</label> <asp:DropDownList ID="Cntype" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="CnSource">CnSource</label> <asp:DropDownList ID="CnSource" runat="server"><asp:ListItem Value="自有">自有</asp:ListItem><asp:ListItem Value="租赁">租赁</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label7" runat="server" />
        <label for="Buytime">Buytime</label> <asp:TextBox ID="Buytime" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="Rent_begintime">Rent_begintime</label> <asp:TextBox ID="Rent_begintime" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="Rent_endtime">Rent_endtime</label> <asp:TextBox ID="Rent_endtime" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="Status">Status</label> <asp:DropDownList ID="Status" runat="server"><asp:ListItem Value="1">可用</asp:ListItem><asp:ListItem Value="2">已用</asp:ListItem><asp:ListItem Value="3">维修</asp:ListItem><asp:ListItem Value="4">停用</asp:ListItem><asp:ListItem Value="5">退租</asp:ListItem><asp:ListItem Value="6">灭失</asp:ListItem><asp:ListItem Value="7">卖出</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlPORT">PORT</label> <select id="ddlPORT" runat="server"><option value=""></option></select>
        <asp:Label ID="Label2" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="Renumber business" Visible="false" />
        <asp:HiddenField ID="hfCntrNo" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_port" runat="server" />
    </form>
</body>
</html>
