<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Add.aspx.cs" Inherits="CalbeRo.Modules.Add" %>
<%@ Register Assembly="CalbeRo" Namespace="CalbeRoComponent" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Add</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="text" id="txt_name" runat="server" />
        <input type="text" id="txt_description" runat="server" />
        <input type="text" id="txt_linkurl" runat="server" />
        <input type="text" id="txt_icon" runat="server" />
        <input type="text" id="txt_state" runat="server" />
        <input type="text" id="txt_sort" runat="server" />
        <select id="list_parent" runat="server"></select>
        <cc1:ClickOnceButton ID="btn_enter" runat="server" />
        <cc1:ClickOnceButton ID="btn_update" runat="server" />
    </form>
</body>
</html>
