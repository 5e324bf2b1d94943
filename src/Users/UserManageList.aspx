<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserManageList.aspx.cs" Inherits="CalbeRo.Users.UserManageList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserManageList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_user" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
    </form>
</body>
</html>
