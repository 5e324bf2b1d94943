<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePassWord.aspx.cs" Inherits="CalbeRo.Accounts.ChangePassWord" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChangePassWord</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_origpwd">origpwd</label> <input type="password" id="txt_origpwd" runat="server" />
        <div id="dvOrigNotice" runat="server"></div>
        <label for="txt_newpwd">newpwd</label> <input type="password" id="txt_newpwd" runat="server" />
        <div id="dvNewPwd" runat="server"></div>
        <label for="txt_comfirm">comfirm</label> <input type="password" id="txt_comfirm" runat="server" />
        <div id="dvConfirm" runat="server"></div>
        <input type="hidden" id="h_post" runat="server" />
        <input type="button" value="Save" onclick="save()" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function save() {
            document.getElementById("dvConfirm").innerHTML = "";
            document.getElementById("dvOrigNotice").innerHTML = "";
            if (value("txt_newpwd") === "" || value("txt_newpwd") !== value("txt_comfirm")) {
                document.getElementById("dvConfirm").innerHTML = "两次输入的新密码不一致";
                return;
            }
            var req = new XMLHttpRequest();
            req.open("GET", "AccountService.aspx?handle=validatepwd&pwd=" + encodeURIComponent(value("txt_origpwd")), false);
            req.send(null);
            if (req.responseText.replace(/^\s+/, "").charAt(0) !== "1") {
                document.getElementById("dvOrigNotice").innerHTML = "原密码不正确";
                return;
            }
            document.getElementById("h_post").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
