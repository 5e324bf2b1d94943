<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="boxtimeset.aspx.cs" Inherits="CalbeRo.box.boxtimeset" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>boxtimeset</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <label for="deadline1">deadline1</label> <asp:TextBox ID="deadline1" runat="server" />
        <label for="deadline2">deadline2</label> <asp:TextBox ID="deadline2" runat="server" />
        <asp:Literal ID="msg" runat="server" />
    </form>
</body>
</html>
