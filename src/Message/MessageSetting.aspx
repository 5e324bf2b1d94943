<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MessageSetting.aspx.cs" Inherits="CalbeRo.Message.MessageSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MessageSetting</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="checkbox" id="ck_interval" runat="server" />
        <input type="text" id="txt_interval" runat="server" />
        <input type="checkbox" id="ck_sys" runat="server" />
        <input type="checkbox" id="ck_apply" runat="server" />
        <input type="checkbox" id="ck_audit" runat="server" />
        <input type="button" id="btn_enter" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_interval" runat="server" />
    </form>
</body>
</html>
