<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxReport1.aspx.cs" Inherits="CalbeRo.box.BoxReport1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxReport1</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sdate">sdate</label> <asp:TextBox ID="sdate" runat="server" />
        <label for="edate">edate</label> <asp:TextBox ID="edate" runat="server" />
        <asp:Button ID="btsearch" runat="server" OnClick="btsearch_Click" Text="search" />
        <asp:ImageButton ID="ibsave" runat="server" OnClick="ibsave_Click" AlternateText="save" />
        <asp:GridView ID="grid" runat="server" AutoGenerateColumns="true" />
    </form>
</body>
</html>
