<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersAddDo.aspx.cs" Inherits="CalbeRo.CW.CwVouchersAddDo" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersAddDo</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlPREPARED">PREPARED</label> <select id="ddlPREPARED" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbVOUDATE">VOUDATE</label> <asp:TextBox ID="tbVOUDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbRATE">RATE</label> <asp:TextBox ID="tbRATE" runat="server" />
        <asp:CheckBox ID="cbISRATE" runat="server" Text="ISRATE" />
        <div id="mygrid_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdOrdno" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hd_comboPREPARED" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdVOUALLNO" runat="server" />
    </form>
</body>
</html>
