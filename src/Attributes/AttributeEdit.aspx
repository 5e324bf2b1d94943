<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeEdit.aspx.cs" Inherits="CalbeRo.Attributes.AttributeEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvName" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"></select>
        <div id="dvDefaultVal" runat="server"></div>
        <label for="txt_defaultval">defaultval</label> <input type="text" id="txt_defaultval" runat="server" />
        <div id="dvSort" runat="server"></div>
        <label for="txt_sort">sort</label> <input type="text" id="txt_sort" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" Text="enter" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_attrid" runat="server" />
        <input type="hidden" id="h_typeid" runat="server" />
    </form>
</body>
</html>
