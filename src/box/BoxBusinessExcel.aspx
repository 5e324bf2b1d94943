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
        <asp:DropDownList ID="Vessel" runat="server" />
        <asp:Label ID="lbCLIENTNAME" runat="server" />
        <asp:TextBox ID="Voyage" runat="server" />
        <asp:TextBox ID="Etd" runat="server" />
        <select id="ddlPORT0" runat="server"></select>
        <asp:TextBox ID="ReachTime" runat="server" />
        <select id="ddlPORT" runat="server"></select>
        <asp:FileUpload ID="file" runat="server" />
        <asp:Button ID="ibexcel" runat="server" OnClick="ibexcel_Click" />
        <input type="hidden" id="hd_comboPORT0" runat="server" />
        <input type="hidden" id="hd_comboPORT" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
