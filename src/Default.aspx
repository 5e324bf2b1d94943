<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="CalbeRo._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>主页面</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <asp:Label ID="lbCompanyName" runat="server" /> - <asp:Label ID="lbShowName" runat="server" />
            <a href="Login.aspx">退出</a>
        </div>
        <asp:Literal ID="litMenu" runat="server" />
        <iframe name="main" src="MainPortal.aspx" style="width:100%;height:600px;border:0"></iframe>
    </form>
</body>
</html>
