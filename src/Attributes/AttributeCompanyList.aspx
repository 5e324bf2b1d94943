<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeCompanyList.aspx.cs" Inherits="CalbeRo.Attributes.AttributeCompanyList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeCompanyList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_attrlist" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_checkvalue" runat="server" />
    </form>
</body>
</html>
