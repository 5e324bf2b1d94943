<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SetUpdateWmsRateFEESCALE.aspx.cs" Inherits="CalbeRo.Temp.SetUpdateWmsRateFEESCALE" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SetUpdateWmsRateFEESCALE</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button1" runat="server" Text="重算仓储计费天数" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" Text="还原型号" OnClick="Button2_Click" />
        <asp:Button ID="Button3" runat="server" Text="总账科目全称" OnClick="Button3_Click" />
        <asp:Button ID="Button4" runat="server" Text="凭证科目全称" OnClick="Button4_Click" />
        <asp:Button ID="Button5" runat="server" Text="生成台账凭证" OnClick="Button5_Click" />
        <asp:Button ID="Button6" runat="server" Text="Button6" OnClick="Button6_Click" />
        <asp:Button ID="Button7" runat="server" Text="Button7" OnClick="Button7_Click" />
    </form>
</body>
</html>
