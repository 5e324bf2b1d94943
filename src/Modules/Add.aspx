<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Add.aspx.cs" Inherits="CalbeRo.Modules.Add" %>
<%@ Register Assembly="CalbeRo" Namespace="CalbeRoComponent" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Add</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <label for="txt_linkurl">linkurl</label> <input type="text" id="txt_linkurl" runat="server" />
        <label for="txt_icon">icon</label> <input type="text" id="txt_icon" runat="server" />
        <label for="txt_state">state</label> <input type="text" id="txt_state" runat="server" />
        <label for="txt_sort">sort</label> <input type="text" id="txt_sort" runat="server" />
        <label for="list_parent">parent</label> <select id="list_parent" runat="server"></select>
        <cc1:ClickOnceButton ID="btn_enter" runat="server" Text="Save" />
        <cc1:ClickOnceButton ID="btn_update" runat="server" Text="Update" />
    </form>
</body>
</html>
