<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="CalbeRo.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>用户登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdISAbout" runat="server" />
        <table>
            <tr><td>公司代码</td><td><asp:TextBox ID="list_subcompany" runat="server" /></td></tr>
            <tr><td>公司名称</td><td><input type="text" id="lb_subcompany" runat="server" /></td></tr>
            <tr><td>用户名</td><td><asp:TextBox ID="list_CODENAME" runat="server" /></td></tr>
            <tr><td>姓名</td><td><input type="text" id="lb_CODENAME" runat="server" /></td></tr>
            <tr><td>密码</td><td><asp:TextBox ID="tbpassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td colspan="2">
                <asp:CheckBox ID="CheckBox1" runat="server" Text="记住用户" />
                <asp:CheckBox ID="CheckBox2" runat="server" Text="记住密码" AutoPostBack="true" OnCheckedChanged="CheckBox2_CheckedChanged" />
            </td></tr>
            <tr><td colspan="2">
                <asp:LinkButton ID="btLogin" runat="server" Text="登录" OnClick="btLogin_Click" />
                <asp:LinkButton ID="lbLoginEB" runat="server" Text="网上订舱" OnClick="lbLoginEB_Click" />
                <asp:LinkButton ID="lnkTo" runat="server" Text="切换旧版本" OnClick="lnkTo_Click" />
            </td></tr>
        </table>
    </form>
    <script type="text/javascript">
        // the company's name for its code, the user's name for the company and user codes
        function lookup(url, data, target, field) {
            var req = new XMLHttpRequest();
            req.open("POST", url, true);
            req.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            req.onreadystatechange = function () {
                if (req.readyState !== 4 || req.status !== 200) return;
                var rows = JSON.parse(req.responseText);
                document.getElementById(target).value = rows.length && rows[0][field] ? rows[0][field] : "";
            };
            req.send(data);
        }
        document.getElementById("list_subcompany").onchange = function () {
            lookup("Handler/CompanyCodeName.ashx", "ce=" + encodeURIComponent(this.value), "lb_subcompany", "NAME");
        };
        document.getElementById("list_CODENAME").onchange = function () {
            lookup("Handler/UserCodeName.ashx", "ce=" + encodeURIComponent(document.getElementById("list_subcompany").value) + "&ue=" + encodeURIComponent(this.value), "lb_CODENAME", "SHOWNAME");
        };
    </script>
</body>
</html>
