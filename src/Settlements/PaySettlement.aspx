<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySettlement.aspx.cs" Inherits="CalbeRo.Settlements.PaySettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PaySettlement</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <select id="sel_customer" runat="server"></select>
        <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="input1" runat="server" />
        <input type="text" id="txt_amount1" runat="server" />
        <input type="text" id="txt_amount2" runat="server" />
        <input type="text" id="txt_mblno" runat="server" />
        <input type="text" id="txt_other" runat="server" />
        <input type="button" id="Button1" runat="server" />
        <div id="mygrid_container_paysettlement" runat="server"></div>
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="hdSearch" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" />
    </form>
</body>
</html>
