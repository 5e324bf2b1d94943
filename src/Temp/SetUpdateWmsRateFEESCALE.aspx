<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SetUpdateWmsRateFEESCALE.aspx.cs" Inherits="CalbeRo.Temp.SetUpdateWmsRateFEESCALE" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SetUpdateWmsRateFEESCALE</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button1" runat="server" Text="Button1" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="Button2" OnClick="Button2_Click" />
        <asp:Button ID="Button3" runat="server" Text="Button3" OnClick="Button3_Click" />
        <asp:Button ID="Button4" runat="server" Text="Button4" OnClick="Button4_Click" />
        <asp:Button ID="Button5" runat="server" Text="Button5" OnClick="Button5_Click" />
        <asp:Button ID="Button6" runat="server" Text="Button6" OnClick="Button6_Click" />
        <asp:Button ID="Button7" runat="server" Text="Button7" OnClick="Button7_Click" />
    </form>
</body>
</html>
