<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MessageSetting.aspx.cs" Inherits="CalbeRo.Message.MessageSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MessageSetting</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ck_interval">interval</label> <input type="checkbox" id="ck_interval" runat="server" onclick="document.getElementById('txt_interval').disabled = !this.checked;" />
        <label for="txt_interval">interval</label> <input type="text" id="txt_interval" runat="server" />
        <label for="ck_sys">sys</label> <input type="checkbox" id="ck_sys" runat="server" />
        <label for="ck_apply">apply</label> <input type="checkbox" id="ck_apply" runat="server" />
        <label for="ck_audit">audit</label> <input type="checkbox" id="ck_audit" runat="server" />
        <input type="button" id="btn_enter" runat="server" value="enter" onclick="enter()" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_interval" runat="server" />
    </form>
    <script type="text/javascript">
        // the user's message interval: kept when ticked, dropped when not
        function enter() {
            var req = new XMLHttpRequest(), handle = document.getElementById("ck_interval").checked ? "saveuserset" : "deleteuserset";
            req.open("GET", "SysAnnounceClientGridSource.aspx?handle=" + handle + "&times=" + encodeURIComponent(document.getElementById("txt_interval").value), false);
            req.send(null);
            location.href = location.href;
        }
    </script>
</body>
</html>
