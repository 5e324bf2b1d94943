<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanyTree.aspx.cs" Inherits="CalbeRo.WorkFlow.CompanyTree" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanyTree</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_company">company</label> <select id="sel_company" runat="server"></select>
        <input type="hidden" id="h_companyid" runat="server" />
        <input type="hidden" id="h_companyname" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
    </form>
</body>
</html>
