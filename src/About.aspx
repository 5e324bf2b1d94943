<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="About.aspx.cs" Inherits="CalbeRo.About" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>About</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdISAbout" runat="server" />
    </form>
</body>
</html>
