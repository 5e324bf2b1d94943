<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersAddingInvoice.aspx.cs" Inherits="CalbeRo.CW.CwVouchersAddingInvoice" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersAddingInvoice</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label2" runat="server" />
        <select id="ddlPREPARED" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbVOUDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbRATE" runat="server" />
        <asp:CheckBox ID="cbISRATE" runat="server" />
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboPREPARED" runat="server" />
    </form>
</body>
</html>
