<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="boxReport3.aspx.cs" Inherits="CalbeRo.box.boxReport3" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>boxReport3</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibsave" runat="server" OnClick="ibsave_Click" AlternateText="save" />
        <asp:GridView ID="grid" runat="server" AutoGenerateColumns="true" />
    </form>
</body>
</html>
