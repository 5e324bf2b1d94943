<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxReport2.aspx.cs" Inherits="CalbeRo.box.BoxReport2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxReport2</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibsave" runat="server" OnClick="ibsave_Click" AlternateText="save" />
        <asp:GridView ID="grid" runat="server" AutoGenerateColumns="true" />
        <asp:Button ID="btsearch" runat="server" Text="btsearch" OnClick="btsearch_Click" />
    </form>
</body>
</html>
