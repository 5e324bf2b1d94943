<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySettleApplication.aspx.cs" Inherits="CalbeRo.Settlements.PaySettleApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PaySettleApplication</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server"></a>
        <a id="btprint2" runat="server"></a>
        <label for="ddlBILLSTATUS">BILLSTATUS</label> <asp:DropDownList ID="ddlBILLSTATUS" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <input type="button" id="input1" runat="server" value="input1" />
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="txt_other">other</label> <input type="text" id="txt_other" runat="server" />
        <input type="button" id="input2" runat="server" value="input2" />
        <div id="mygrid_container_application" runat="server"></div>
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
</body>
</html>
