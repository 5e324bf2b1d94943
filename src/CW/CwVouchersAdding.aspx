<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersAdding.aspx.cs" Inherits="CalbeRo.CW.CwVouchersAdding" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersAdding</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPREPARED">PREPARED</label> <select id="ddlPREPARED" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbVOUDATE">VOUDATE</label> <asp:TextBox ID="tbVOUDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbRATE">RATE</label> <asp:TextBox ID="tbRATE" runat="server" />
        <asp:CheckBox ID="cbISRATE" runat="server" Text="ISRATE" />
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" Text="Enter" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboPREPARED" runat="server" />
    </form>
</body>
</html>
