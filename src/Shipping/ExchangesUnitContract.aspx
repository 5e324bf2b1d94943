<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContract.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContract" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContract</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU1" runat="server" />
        <div id="divEnter" runat="server"></div>
        <img id="iDel" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboDept" runat="server" />
        <input type="hidden" id="hd_comboSubcompany" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <input type="text" id="tbCONTRACTNO" runat="server" />
        <input type="text" id="tbCHIEF" runat="server" />
        <input type="text" id="tbSIGNINGDATE" runat="server" />
        <input type="text" id="tbSTARTDATE" runat="server" />
        <input type="text" id="tbCANCELDATE" runat="server" />
        <textarea id="tbREMARK" runat="server"></textarea>
    </form>
</body>
</html>
