<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxEdit.aspx.cs" Inherits="CalbeRo.box.BoxEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibsave" runat="server" OnClick="ibsave_Click" AlternateText="save" />
        <asp:Label ID="Label1" runat="server" />
        <label for="cntrno">cntrno</label> <asp:TextBox ID="cntrno" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="CntrOwner">CntrOwner</label> <asp:DropDownList ID="CntrOwner" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <label for="Cntype">Cntype</label> <asp:DropDownList ID="Cntype" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="CnSource">CnSource</label> <asp:DropDownList ID="CnSource" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="Buytime">Buytime</label> <asp:TextBox ID="Buytime" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="Rent_begintime">Rent_begintime</label> <asp:TextBox ID="Rent_begintime" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="Rent_endtime">Rent_endtime</label> <asp:TextBox ID="Rent_endtime" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="Status">Status</label> <asp:DropDownList ID="Status" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlPORT">PORT</label> <select id="ddlPORT" runat="server"></select>
        <asp:Label ID="Label2" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="CheckBox1" />
        <asp:HiddenField ID="hfCntrNo" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_port" runat="server" />
    </form>
</body>
</html>
