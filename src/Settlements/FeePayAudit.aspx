<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeePayAudit.aspx.cs" Inherits="CalbeRo.Settlements.FeePayAudit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeePayAudit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server"></a>
        <a id="btprint2" runat="server"></a>
        <label for="ddlBILLSTATUS">BILLSTATUS</label> <asp:DropDownList ID="ddlBILLSTATUS" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_payaudit" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
</body>
</html>
