<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitShare.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitShare" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitShare</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvUserTree" runat="server"></div>
        <div id="mygrid_container_user" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_deptid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_checkvalue" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
