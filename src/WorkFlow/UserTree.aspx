<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserTree.aspx.cs" Inherits="CalbeRo.WorkFlow.UserTree" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserTree</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_auditor">auditor</label> <select id="sel_auditor" runat="server"></select>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
    </form>
</body>
</html>
