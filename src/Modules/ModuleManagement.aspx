<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ModuleManagement.aspx.cs" Inherits="CalbeRo.Modules.ModuleManagement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ModuleManagement</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_module">module</label> <select id="sel_module" runat="server"></select>
        <input type="hidden" id="h_moduleid" runat="server" />
    </form>
</body>
</html>
