<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ModuleList.aspx.cs" Inherits="CalbeRo.Modules.ModuleList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ModuleList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <label for="txt_url">url</label> <input type="text" id="txt_url" runat="server" />
        <label for="txt_parent">parent</label> <input type="text" id="txt_parent" runat="server" />
        <div id="mygrid_container_module" runat="server"></div>
    </form>
</body>
</html>
