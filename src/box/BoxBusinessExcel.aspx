<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusinessExcel.aspx.cs" Inherits="CalbeRo.box.BoxBusinessExcel" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusinessExcel</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Label ID="Label4" runat="server" />
        <label for="Vessel">Vessel</label> <asp:DropDownList ID="Vessel" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <label for="Voyage">Voyage</label> <asp:TextBox ID="Voyage" runat="server" />
        <label for="Etd">Etd</label> <asp:TextBox ID="Etd" runat="server" />
        <label for="ddlPORT0">PORT0</label> <select id="ddlPORT0" runat="server"></select>
        <label for="ReachTime">ReachTime</label> <asp:TextBox ID="ReachTime" runat="server" />
        <label for="ddlPORT">PORT</label> <select id="ddlPORT" runat="server"></select>
        <label for="file">file</label> <asp:FileUpload ID="file" runat="server" />
        <asp:Button ID="ibexcel" runat="server" OnClick="ibexcel_Click" Text="excel" />
        <input type="hidden" id="hd_comboPORT0" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
