<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Message.aspx.cs" Inherits="CalbeRo.Message.Message" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Message</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_message" runat="server"></div>
        <input type="hidden" id="h_message" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_posttype" runat="server" />
        <input type="hidden" id="h_messageid" runat="server" />
    </form>
</body>
</html>
