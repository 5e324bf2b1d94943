<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeDelete.aspx.cs" Inherits="CalbeRo.Shipping.FeeDelete" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeDelete</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_reason">reason</label> <input type="text" id="txt_reason" runat="server" />
        <asp:Button ID="btn_save" runat="server" OnClick="btn_save_Click" Text="save" />
        <asp:Button ID="btn_cancel" runat="server" OnClick="btn_cancel_Click" Text="cancel" />
    </form>
</body>
</html>
